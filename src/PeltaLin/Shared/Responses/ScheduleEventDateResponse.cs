namespace PeltaLin.Shared.Responses;

/// <summary>
/// A time at which an event's orders are served.
/// </summary>
public class ScheduleEventDateResponse
{
    public DateTime EventDate { get; set; }
    public string EventDateName { get; set; }
    public bool DeliveryAvaliable { get; set; }
    public bool TakeAwayAvaliable { get; set; }
}
