/*
 * The shop's settings in one response: which payments each service accepts, the take-away minimum,
 * the payment key, and the postal codes and tables that can be ordered to.
 */
namespace PeltaLin.Shared.Responses;

/// <summary>
/// The shop's settings: services, payments, postal codes and tables.
/// </summary>
public class RestaurantConfigResponse
{
    public bool HidePrices { get; set; }
    /// <summary>
    /// The in-memory backend sets this to true when its PolygonZones setting is on.
    /// </summary>
    public bool IsPolygonZoneEnabled { get; set; }
    public bool NumberDiners { get; set; }
    public double TakeAwayMinimumOrder { get; set; }
    public bool EnablePayCashInDelivery { get; set; }
    public bool EnablePayCashInTakeAway { get; set; }
    public bool DisablePayCreditCardInDelivery { get; set; }
    public bool DisablePayCreditCardInTakeAway { get; set; }
    public bool DisablePayCreditCardInLocal { get; set; }
    public bool DisablePayCash { get; set; }
    public bool IsDataphoneAvailable { get; set; }
    /// <summary>
    /// The in-memory backend sets this to null when its Gateway setting is None.
    /// </summary>
    public string StripeApiKey { get; set; }
    public int NumCoupon { get; set; }
    public bool IsCollapsedRestaurant { get; set; }
    public bool InLocalShowScanQR { get; set; }
    public string BrandSelectionMessage { get; set; }
    /// <summary>
    /// Both lists start empty rather than null.
    /// </summary>
    public List<PostalCodeConfigurationResponse> PostalCodeConfigurationResponse { get; set; } = new();
    public List<SaleLocationResponse> SaleLocationResponse { get; set; } = new();
}
