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
    [Required(ErrorMessage = "Introduce la nueva contraseña")]
    public string Password { get; set; }
    [Required(ErrorMessage = "Confirma la nueva contraseña"), Compare(nameof(Password), ErrorMessage = "Las contraseñas no coinciden")]
    public string ConfirmPassword { get; set; }
}
