namespace PeltaLin.Shared;

/// <summary>
/// A promotion that set the order's shipping cost.
/// </summary>
public class OrderPromotionSetDeliveryCostView
{
    public int PromotionSetDeliveryCostId { get; set; }
    public string Name { get; set; }
    public decimal DeliveryCost { get; set; }
    public long OrderLineCreationId { get; set; }
}
