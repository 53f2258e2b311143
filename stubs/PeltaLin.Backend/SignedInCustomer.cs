// Stand-in for the restaurant platform's backend: who is calling.
using Microsoft.AspNetCore.Http;
using PeltaLin.Server.Services;

namespace PeltaLin.Backend;

public static class SignedInCustomer
{
    /// <summary>
    /// The e-mail of the customer whose bearer token came with the call, if it is valid.
    /// </summary>
    public static string SignedInEmail(this HttpRequest request, JwtBearerValidationService jwt)
    {
        var header = request.Headers.Authorization.ToString();
        var token = header.StartsWith("Bearer ") ? header["Bearer ".Length..] : null;
        if (!jwt.ValidateJWT(token))
            return null;
        return new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler().ReadJwtToken(token).Claims.FirstOrDefault(c => c.Type == "email")?.Value;
    }
}
