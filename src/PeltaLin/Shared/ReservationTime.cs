namespace PeltaLin.Shared;

/// <summary>
/// A reservation time of a day, with its deposit and the seats of each area.
/// </summary>
public class ReservationTime
{
    public string Name { get; set; }
    public DateTime HourDateTime { get; set; }
    public decimal ReservationFee { get; set; }
    public int StartingDinersToFee { get; set; }
    public List<ReservationTimeConfig> ReservationTimeConfigList { get; set; }
}
