namespace PeltaLin.Shared;

/// <summary>
/// A shipping discount for orders above InitAmount, of a postal code or a delivery zone.
/// </summary>
public class DeliveryConfigurationRule
{
    public decimal InitAmount { get; set; }
    public decimal Discount { get; set; }
}
