namespace PeltaLin.UserIdentity;

/// <summary>
/// A new customer account.
/// </summary>
public class ShopRegisterModel
{
    public string Name { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
    public string ConfirmPassword { get; set; }
}
