/*
 * Holds one free-item promotion's settings with no logic of its own. Unlike the item lists of the
 * other promotion types, Item is a single product and may be null. Besides IsOnlyOnce and
 * IsNotAcumulable, it carries three per-service and seven per-weekday availability flags.
 */
using PeltaLin.Shared.Responses;

namespace PeltaLin.Shared;

/// <summary>
/// One unit of the item free once the order reaches X.
/// </summary>
public class PromotionFreeFromX
{
    public int Id { get; set; }
    public string Name { get; set; }
    public decimal X { get; set; }
    public ItemResponse Item { get; set; }
    public bool IsOnlyOnce { get; set; }
    public bool IsNotAcumulable { get; set; }
    public bool DeliveryAvaliable { get; set; }
    public bool InLocalAvaliable { get; set; }
    public bool TakeAwayAvaliable { get; set; }
    public bool MondayAvaliable { get; set; }
    public bool TuesdayAvaliable { get; set; }
    public bool WednesdayAvaliable { get; set; }
    public bool ThursdayAvaliable { get; set; }
    public bool FridayAvaliable { get; set; }
    public bool SaturdayAvaliable { get; set; }
    public bool SundayAvaliable { get; set; }
}
