namespace PeltaLin.UserIdentity;

/// <summary>
/// The answer to an account request.
/// </summary>
public class ShopRegisterResult
{
    public bool Successful { get; set; }
    public string Error { get; set; }
}
