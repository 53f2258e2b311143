namespace PeltaLin.Shared.Responses;

/// <summary>
/// The answer to an order or reservation paid later.
/// </summary>
public class InitiateCashpaymentResponse
{
    public bool HasErrors { get; set; }
    public string orderGuid { get; set; }
}
