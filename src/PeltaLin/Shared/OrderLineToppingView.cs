namespace PeltaLin.Shared;

/// <summary>
/// A topping chosen for one unit of an order line.
/// </summary>
public class OrderLineToppingView
{
    public int ToppingId { get; set; }
    public string Name { get; set; }
    public decimal Price { get; set; }
    public int Quantity { get; set; }
    public int OrderLineToppingOrder { get; set; }

    public decimal GetToppingLineTotal()
    {
        return Price * Quantity;
    }
}
