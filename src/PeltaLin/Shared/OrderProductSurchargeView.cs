namespace PeltaLin.Shared;

/// <summary>
/// A surcharge charged on an order, such as "3x Envase".
/// </summary>
public class OrderProductSurchargeView
{
    public string Name { get; set; }
    public decimal BasePrice { get; set; }
}
