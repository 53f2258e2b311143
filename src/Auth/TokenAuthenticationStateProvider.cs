using System.IdentityModel.Tokens.Jwt;
using System.Net.Http.Headers;
using System.Security.Claims;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using PeltaLin.Client.Helper;
using PeltaLin.Server.Services;

namespace PeltaLin.Client.Auth;

/// <summary>
/// The signed-in customer comes from the token kept in the browser's local storage. A token is
/// accepted only when it validates; it is then sent as a bearer header with every backend call.
/// </summary>
public class TokenAuthenticationStateProvider : AuthenticationStateProvider
{
    public const string TokenKey = "authToken";

    private readonly ILocalStorageService _localStorage;
    private readonly JwtBearerValidationService _jwtBearerValidationService;
    private readonly JwtSecurityTokenHandler _jwtSecurityTokenHandler;
    private readonly HttpClientHelper _httpClientHelper;

    public TokenAuthenticationStateProvider(ILocalStorageService localStorage, JwtBearerValidationService jwtBearerValidationService,
        JwtSecurityTokenHandler jwtSecurityTokenHandler, HttpClientHelper httpClientHelper)
    {
        _localStorage = localStorage;
        _jwtBearerValidationService = jwtBearerValidationService;
        _jwtSecurityTokenHandler = jwtSecurityTokenHandler;
        _httpClientHelper = httpClientHelper;
    }

    public override async Task<AuthenticationState> GetAuthenticationStateAsync()
    {
        string token;
        try
        {
            token = await _localStorage.GetItemAsStringAsync(TokenKey);
        }
        catch (InvalidOperationException)
        {
            // Prerendering has no JavaScript, so the user is anonymous until the circuit starts.
            token = null;
        }

        var client = _httpClientHelper.GetClient();
        if (!_jwtBearerValidationService.ValidateJWT(token))
        {
            client.DefaultRequestHeaders.Authorization = null;
            return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity()));
        }

        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        var claims = _jwtSecurityTokenHandler.ReadJwtToken(token).Claims.Select(c =>
            new Claim(JwtSecurityTokenHandler.DefaultInboundClaimTypeMap.TryGetValue(c.Type, out var type) ? type : c.Type, c.Value));
        return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(claims, "jwt")));
    }

    /// <summary>
    /// Called after the stored token changed (sign-in or sign-out).
    /// </summary>
    public void NotifyUserChanged()
    {
        NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
    }
}
