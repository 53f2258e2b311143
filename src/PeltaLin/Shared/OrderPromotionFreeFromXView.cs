namespace PeltaLin.Shared;

/// <summary>
/// A promotion that gave an item free once the order reached an amount.
/// </summary>
public class OrderPromotionFreeFromXView
{
    public int PromotionFreeFromXId { get; set; }
    public string Name { get; set; }
    public long OrderLineCreationId { get; set; }
}
