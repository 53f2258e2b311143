namespace PeltaLin.Shared;

/// <summary>
/// A closure of one or more services between two dates.
/// </summary>
public class ScheduleException
{
    public DateTime StratException { get; set; }
    public DateTime EndException { get; set; }
    public bool ClickAndCollectAvaliable { get; set; }
    public bool DeliveryAvaliable { get; set; }
    public bool InLocalAvaliable { get; set; }
}
