using PeltaLin.Shared;

namespace PeltaLin.Shared.Responses;

/// <summary>
/// The answer to an online payment: a checkout session or a bank gateway form.
/// </summary>
public class InitiatepaymentResponse
{
    public bool HasErrors { get; set; }
    public string SessionId { get; set; }
    public RedsysRequest RedsysRequest { get; set; }
}
