namespace PeltaLin.UserIdentity;

/// <summary>
/// The answer to a sign-in.
/// </summary>
public class ShopLoginResult
{
    public bool Successful { get; set; }
    public string Error { get; set; }
    public string Token { get; set; }
}
