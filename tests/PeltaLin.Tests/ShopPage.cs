using System.IdentityModel.Tokens.Jwt;
using Blazored.LocalStorage;
using Bunit;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using PeltaLin.Client.Auth;
using PeltaLin.Client.Helper;
using PeltaLin.Server.Services;

namespace PeltaLin.Tests;

/// <summary>
/// bUnit rendering the program's real pages with the services of a scope of the program's
/// container, as a circuit would have them. Only what lives in the browser (JavaScript and its
/// local storage) comes from bUnit.
/// </summary>
public class ShopPage : BunitContext
{
    public IServiceProvider Program { get; }

    public ShopPage(ShopFactory factory)
    {
        Program = factory.Services.CreateScope().ServiceProvider;
        Program.GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext { Request = { Host = new HostString("localhost") } };
        var httpClientHelper = Program.GetRequiredService<HttpClientHelper>();
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddBlazoredLocalStorage();
        Services.AddAuthorizationCore();
        Services.AddScoped<AuthenticationStateProvider>(sp => new TokenAuthenticationStateProvider(sp.GetRequiredService<ILocalStorageService>(),
            Program.GetRequiredService<JwtBearerValidationService>(), Program.GetRequiredService<JwtSecurityTokenHandler>(), httpClientHelper));
        Services.AddCascadingAuthenticationState();
        Services.AddFallbackServiceProvider(Program);
    }

    public T Get<T>() => Program.GetRequiredService<T>();
}
