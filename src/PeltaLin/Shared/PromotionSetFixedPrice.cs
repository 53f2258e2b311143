/*
 * Holds one fixed-price promotion's settings with no logic of its own, and Item starts as an empty
 * list rather than null. It carries the same flags as the NxM and free-item types, while the
 * delivery-cost type lacks the three per-service flags.
 */
using PeltaLin.Shared.Responses;

namespace PeltaLin.Shared;

/// <summary>
/// A fixed unit price for the items.
/// </summary>
public class PromotionSetFixedPrice
{
    public int Id { get; set; }
    public string Name { get; set; }
    public decimal PromotionPrice { get; set; }
    public List<ItemResponse> Item { get; set; } = new();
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
