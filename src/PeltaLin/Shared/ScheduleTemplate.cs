namespace PeltaLin.Shared;

/// <summary>
/// Opening hours of a weekday, with the services they offer.
/// </summary>
public class ScheduleTemplate
{
    public int StartTimeHour { get; set; }
    public int StartTimeMinutes { get; set; }
    public int EndTimeHour { get; set; }
    public int EndTimeMinutes { get; set; }
    public bool ClickAndCollectAvaliable { get; set; }
    public bool DeliveryAvaliable { get; set; }
    public bool InLocalAvaliable { get; set; }
}
