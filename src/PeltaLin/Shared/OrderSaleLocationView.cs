namespace PeltaLin.Shared;

/// <summary>
/// The table an order is served at.
/// </summary>
public class OrderSaleLocationView
{
    public int IdSaleLocation { get; set; }
    public string Name { get; set; }
    public int? IdSaleCenter { get; set; }
    public string NameSaleCenter { get; set; }
}
