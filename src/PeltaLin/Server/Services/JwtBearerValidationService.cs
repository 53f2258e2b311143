/*
 * Issues and checks HMAC-SHA256 signed JWTs using the issuer, audience, secret and lifetime read
 * from the Jwt configuration section. The constructor builds the validation parameters once.
 * CreateToken signs with the same secret bytes, so its tokens pass ValidateJWT until they expire.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

namespace PeltaLin.Server.Services;

public class JwtBearerValidationService
{
    private readonly IConfiguration _configuration;
    private readonly TokenValidationParameters _tokenValidationParameters;
    private readonly JwtSecurityTokenHandler _jwtSecurityTokenHandler;
    public JwtBearerValidationService(IConfiguration configuration, JwtSecurityTokenHandler jwtSecurityTokenHandler)
    {
        _configuration = configuration;
        _jwtSecurityTokenHandler = jwtSecurityTokenHandler;

        // The validation key is built from the UTF-8 bytes of the configured secret, the same
        // bytes that CreateToken signs with.
        var key = Encoding.UTF8.GetBytes(_configuration.GetSection("Jwt")?["SecurityKey"]);
        // Zero clock skew rejects a token from the instant it expires, with no grace period.
        _tokenValidationParameters = new TokenValidationParameters()
        {
            ValidateIssuerSigningKey = true,
            ValidateLifetime = true,
            IssuerSigningKey = new SymmetricSecurityKey(key),
            ValidIssuer = _configuration.GetSection("Jwt")?["Issuer"],
            ValidateIssuer = true,
            ValidAudience = _configuration.GetSection("Jwt")?["Audience"],
            ValidateAudience = true,
            ClockSkew = TimeSpan.Zero
        };
    }

    public string? CreateToken(IEnumerable<Claim> claims)
    {
        var signingCredentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_configuration.GetSection("Jwt")?["SecurityKey"])!), SecurityAlgorithms.HmacSha256);
        DateTime expiration;


        // Expiry is the local time plus ExpiryInDays whole days. A missing value converts to 0, so
        // the token expires as it is created.
        expiration = DateTime.Now.AddDays(Convert.ToInt32(_configuration.GetSection("Jwt")?["ExpiryInDays"]));


        var tokenOptions = new JwtSecurityToken(
            issuer: _configuration.GetSection("Jwt")?["Issuer"],
            audience: _configuration.GetSection("Jwt")?["Audience"],
            claims: claims,
            expires: expiration,
            signingCredentials: signingCredentials);
        return _jwtSecurityTokenHandler.WriteToken(tokenOptions);
    }

    public bool ValidateJWT(string token)
    {
        if (token == null)
            return false;
        try
        {
            // Any failure is reported as false: a bad signature, the wrong issuer or audience, an
            // expired token or malformed input. The validated token and its claims are discarded.
            _jwtSecurityTokenHandler.ValidateToken(token, _tokenValidationParameters, out SecurityToken validatedToken);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
