using PeltaLin.Shared;

namespace PeltaLin.Shared.Responses;

/// <summary>
/// A postal code delivered to, with its minimum, shipping and free-from amounts.
/// </summary>
public class PostalCodeConfigurationResponse
{
    public string PostalCode { get; set; }
    public bool IsDisabled { get; set; }
    public string DisabledMessage { get; set; }
    public bool ShowDisabledMessage { get; set; }
    public decimal MinAmount { get; set; }
    public decimal FreeFrom { get; set; }
    public decimal DeliveryCost { get; set; }
    public List<DeliveryConfigurationRule> PostalCodeConfigurationRulesResponse { get; set; }
}
