namespace PeltaLin.Shared;

/// <summary>
/// A line taken by an NxM promotion.
/// </summary>
public class OrderPromotionNxMItemView
{
    public long OrderLineCreationId { get; set; }
}
