namespace PeltaLin.Shared;

/// <summary>
/// How the order reaches the guest. The numbers are those of the shop links (/dm/0, /dm/1, /dm/2).
/// </summary>
public enum DeliveryMethods
{
    Delivery = 0,
    TakeAway = 1,
    InLocal = 2
}
