namespace PeltaLin.Shared;

/// <summary>
/// A time slot of a day.
/// </summary>
public class AvaliableTime
{
    public string Hour { get; set; }
    public DateTime HourDateTime { get; set; }
    public bool IsOccupied { get; set; }
}
