/*
 * Checks that a token from JwtBearerValidationService validates only under the same signing key,
 * issuer and audience, and only before it expires. Each instance is built from an in-memory
 * configuration, so each refused case is a token from a service that differs from the default in
 * exactly one setting.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Microsoft.Extensions.Configuration;
using PeltaLin.Server.Services;

namespace PeltaLin.Tests;

public class JwtBearerValidationServiceTests
{
    /// <summary>
    /// Every argument has a default, so a caller overrides one Jwt setting and keeps the rest;
    /// values are strings, as configuration stores them.
    /// </summary>
    private static JwtBearerValidationService Service(string key = "a-signing-key-long-enough-for-hs256-ñandú", string issuer = "shop",
        string audience = "customers", string expiryInDays = "1")
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["Jwt:SecurityKey"] = key,
            ["Jwt:Issuer"] = issuer,
            ["Jwt:Audience"] = audience,
            ["Jwt:ExpiryInDays"] = expiryInDays,
        }).Build();
        return new JwtBearerValidationService(configuration, new JwtSecurityTokenHandler());
    }

    private static readonly Claim[] Claims = { new(ClaimTypes.Email, "ana@example.com") };

    [Fact]
    public void CreatedTokenValidatesEvenWithANonAsciiKey()
    {
        var service = Service();
        // The default key holds non-ASCII letters, and a token must still survive creation and
        // validation with it.
        Assert.True(service.ValidateJWT(service.CreateToken(Claims)));
    }

    [Fact]
    public void TokenFromAnotherKeyIssuerOrAudienceOrExpiredIsRefused()
    {
        var service = Service();
        Assert.False(service.ValidateJWT(Service(key: "another-signing-key-long-enough-for-hs256").CreateToken(Claims)));
        Assert.False(service.ValidateJWT(Service(issuer: "other").CreateToken(Claims)));
        Assert.False(service.ValidateJWT(Service(audience: "other").CreateToken(Claims)));
        // An expiry of -1 days sets the token's end a day before its creation, so it is already
        // expired.
        Assert.False(service.ValidateJWT(Service(expiryInDays: "-1").CreateToken(Claims)));
        // Null and text that is not a token both return false instead of throwing.
        Assert.False(service.ValidateJWT(null));
        Assert.False(service.ValidateJWT("not a token"));
    }
}
