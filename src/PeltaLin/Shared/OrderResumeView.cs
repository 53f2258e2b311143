namespace PeltaLin.Shared;

/// <summary>
/// A stored order with the restaurant's data, as the order page shows it.
/// </summary>
public class OrderResumeView
{
    public OrderView order { get; set; }
    public bool HidePrices { get; set; }
    public string RestaurantName { get; set; }
    public string RestaurantAddress { get; set; }
    public string RestaurantPhone { get; set; }
    public string InLocalPendingPaymentMessage { get; set; }
    public string PayCreditInLocalSuccessMessage { get; set; }
    public string PayCashInLocalSuccessMessage { get; set; }
}
