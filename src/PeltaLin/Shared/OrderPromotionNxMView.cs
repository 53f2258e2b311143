namespace PeltaLin.Shared;

/// <summary>
/// An NxM promotion applied to an order, with the lines it took.
/// </summary>
public class OrderPromotionNxMView
{
    public int PromotionNxMId { get; set; }
    public string Name { get; set; }
    public decimal Discount { get; set; }
    public List<OrderPromotionNxMItemView> OrderPromotionNxMItem { get; set; } = new();
}
