using PeltaLin.Shared.Responses;

namespace PeltaLin.Shared;

/// <summary>
/// A surcharge charged once for every started group of NumberProducts of its items.
/// </summary>
public class ProductSurchargeView
{
    public string Name { get; set; }
    public decimal BasePrice { get; set; }
    public int NumberProducts { get; set; }
    public List<ItemResponse> ItemsInProductSurcharge { get; set; } = new();
    public bool DeliveryAvaliable { get; set; }
    public bool InLocalAvaliable { get; set; }
    public bool TakeAwayAvaliable { get; set; }
}
