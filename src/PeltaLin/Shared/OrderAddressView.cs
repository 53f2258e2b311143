namespace PeltaLin.Shared;

/// <summary>
/// The address an order is delivered to.
/// </summary>
public class OrderAddressView
{
    public string Line1 { get; set; }
    public string Line2 { get; set; }
    public string Town { get; set; }
    public string PostalCode { get; set; }
}
