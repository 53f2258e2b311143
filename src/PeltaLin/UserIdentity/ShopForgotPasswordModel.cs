namespace PeltaLin.UserIdentity;

/// <summary>
/// A request for a password reset link.
/// </summary>
public class ShopForgotPasswordModel
{
    public string Email { get; set; }
}
