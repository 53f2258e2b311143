using System.ComponentModel.DataAnnotations;

namespace PeltaLin.UserIdentity;

/// <summary>
/// A customer's sign-in.
/// </summary>
public class ShopLoginModel
{
    [Required]
    public string Email { get; set; }
    [Required]
    public string Password { get; set; }
}
