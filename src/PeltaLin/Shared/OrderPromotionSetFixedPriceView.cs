namespace PeltaLin.Shared;

/// <summary>
/// A promotion that gave a line a fixed unit price.
/// </summary>
public class OrderPromotionSetFixedPriceView
{
    public int PromotionSetFixedPriceId { get; set; }
    public string Name { get; set; }
    public decimal FixedPrice { get; set; }
    public long OrderLineCreationId { get; set; }
}
