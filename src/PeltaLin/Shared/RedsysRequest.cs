namespace PeltaLin.Shared;

/// <summary>
/// The form that sends the guest to the bank's payment gateway, and the parameters it sends back.
/// </summary>
public class RedsysRequest
{
    public string ConnectionUrl { get; set; }
    public string Ds_SignatureVersion { get; set; }
    public string Ds_MerchantParameters { get; set; }
    public string Ds_Signature { get; set; }
}
