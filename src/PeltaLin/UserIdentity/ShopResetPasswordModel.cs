using System.ComponentModel.DataAnnotations;

namespace PeltaLin.UserIdentity;

/// <summary>
/// A new password, with the token of the reset link.
/// </summary>
public class ShopResetPasswordModel
{
    [Required]
    public string Email { get; set; }
    [Required]
    public string Token { get; set; }
    [Required]
    public string Password { get; set; }
    [Required, Compare(nameof(Password))]
    public string ConfirmPassword { get; set; }
}
