namespace PeltaLin.Shared;

/// <summary>
/// One line of an order: an item, its toppings and how many.
/// </summary>
public class OrderLineView
{
    public int ItemId { get; set; }
    public string Name { get; set; }
    public int FamilyId { get; set; }
    public decimal Price { get; set; }
    public int Quantity { get; set; }
    public List<OrderLineToppingView> Toppings { get; set; } = new();
    public decimal Discount { get; set; }
    public bool PromotionApplied { get; set; }
    public long OrderLineCreationId { get; set; }
    // A free line that a free-from-X promotion added, not one the customer ordered.
    public bool AddedByPromotion { get; set; }

    /// <summary>
    /// The item's price plus its toppings, times the quantity, before the line's discount.
    /// </summary>
    public decimal GetTotalPriceWithoutDiscount()
    {
        return (Price + Toppings.Sum(s => s.GetToppingLineTotal())) * Quantity;
    }

    public decimal GetTotalPrice()
    {
        return GetTotalPriceWithoutDiscount() - Discount;
    }

    public string GetFormattedTotalPrice()
    {
        return GetTotalPrice().ToStringWithCurrency();
    }

    public string GetFormattedTotalPriceWithoutDiscount()
    {
        return GetTotalPriceWithoutDiscount().ToStringWithCurrency();
    }
}
