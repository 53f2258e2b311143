/*
 * The sign-in form's two fields, each required, with Spanish messages that are shown to the
 * customer.
 */
using System.ComponentModel.DataAnnotations;

namespace PeltaLin.UserIdentity;

/// <summary>
/// A customer's sign-in.
/// </summary>
public class ShopLoginModel
{
    /// <summary>
    /// Required rejects null, empty and whitespace-only values.
    /// </summary>
    [Required(ErrorMessage = "Introduce tu correo electrónico")]
    public string Email { get; set; }
    [Required(ErrorMessage = "Introduce tu contraseña")]
    public string Password { get; set; }
}
