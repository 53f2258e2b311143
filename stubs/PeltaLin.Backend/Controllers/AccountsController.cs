// Stand-in for the shop's sign-in service: the customer accounts of the seed; sign-in,
// registration, forgotten and reset passwords. The reset link is written to the log in place of
// an e-mail.
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using PeltaLin.Server.Services;
using PeltaLin.UserIdentity;

namespace PeltaLin.Backend.Controllers;

[ApiController]
[Route("api/Accounts")]
public class AccountsController : ControllerBase
{
    private readonly BackendStore _store;
    private readonly JwtBearerValidationService _jwt;
    private readonly ILogger<AccountsController> _logger;

    public AccountsController(BackendStore store, JwtBearerValidationService jwt, ILogger<AccountsController> logger)
    {
        _store = store;
        _jwt = jwt;
        _logger = logger;
    }

    private List<SeedUser> Users => _store.Seed.Users;

    /// <summary>
    /// The account of an e-mail, whatever its case. Callers hold the lock on Users.
    /// </summary>
    internal static SeedUser Find(List<SeedUser> users, string email) =>
        users.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// A token with the customer's name and e-mail when the password is theirs.
    /// </summary>
    [HttpPost("Login")]
    public ActionResult<ShopLoginResult> Login(ShopLoginModel model)
    {
        SeedUser user;
        lock (Users)
            user = Find(Users, model.Email);
        if (user == null || user.Password != model.Password)
            return Unauthorized(new ShopLoginResult { Error = "El correo electrónico o la contraseña no son correctos" });
        var token = _jwt.CreateToken(new[] { new Claim(JwtRegisteredClaimNames.UniqueName, user.Name), new Claim(JwtRegisteredClaimNames.Email, user.Email) });
        return new ShopLoginResult { Successful = true, Token = token };
    }

    [HttpPost("Register")]
    public ActionResult<ShopRegisterResult> Register(ShopRegisterModel model)
    {
        if (string.IsNullOrWhiteSpace(model.Name) || string.IsNullOrWhiteSpace(model.Email) || string.IsNullOrEmpty(model.Password))
            return Refused("Introduce tu nombre, tu correo electrónico y una contraseña");
        if (model.Password != model.ConfirmPassword)
            return Refused("Las contraseñas no coinciden");
        lock (Users)
        {
            if (Find(Users, model.Email) != null)
                return Refused("Ya hay una cuenta con ese correo electrónico");
            Users.Add(new SeedUser { Name = model.Name.Trim(), Email = model.Email.Trim(), Password = model.Password });
        }
        return new ShopRegisterResult { Successful = true };
    }

    /// <summary>
    /// Gives the account a new single-use reset token and logs the link that the e-mail would carry.
    /// </summary>
    [HttpPost("ForgotPassword")]
    public ActionResult<ShopRegisterResult> ForgotPassword(ShopForgotPasswordModel model)
    {
        string token;
        lock (Users)
        {
            var user = Find(Users, model.Email);
            if (user == null)
                return Refused("No hay ninguna cuenta con ese correo electrónico");
            user.ResetToken = token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        }
        var link = $"{Request.Scheme}://{Request.Host}/ResetPassword?email={Uri.EscapeDataString(model.Email.Trim())}&token={token}";
        _logger.LogInformation("Password reset link for {Email}: {Link}", model.Email, link);
        return new ShopRegisterResult { Successful = true };
    }

    [HttpPost("ResetPassword")]
    public ActionResult<ShopRegisterResult> ResetPassword(ShopResetPasswordModel model)
    {
        lock (Users)
        {
            var user = Find(Users, model.Email);
            if (user?.ResetToken == null || user.ResetToken != model.Token)
                return Refused("El enlace para cambiar la contraseña no es válido o ya se ha usado");
            user.Password = model.Password;
            user.ResetToken = null;
        }
        return new ShopRegisterResult { Successful = true };
    }

    private BadRequestObjectResult Refused(string error) => BadRequest(new ShopRegisterResult { Error = error });
}
