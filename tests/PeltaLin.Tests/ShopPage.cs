using System.IdentityModel.Tokens.Jwt;
using Blazored.LocalStorage;
using Bunit;
using FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using PeltaLin.Client.Auth;
using PeltaLin.Client.Helper;
using PeltaLin.Server.Services;
using TaltaZa.Client.Areas.Accounts;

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
        // bUnit's own placeholders would otherwise stand in for the program's authorization.
        Services.AddSingleton(Program.GetRequiredService<IAuthorizationService>());
        Services.AddSingleton(Program.GetRequiredService<IAuthorizationPolicyProvider>());
        Services.AddScoped<AuthenticationStateProvider>(sp => new TokenAuthenticationStateProvider(sp.GetRequiredService<ILocalStorageService>(),
            Program.GetRequiredService<JwtBearerValidationService>(), Program.GetRequiredService<JwtSecurityTokenHandler>(), httpClientHelper));
        Services.AddCascadingAuthenticationState();
        Services.AddScoped<IAuthService>(sp => new AuthService(httpClientHelper, sp.GetRequiredService<ILocalStorageService>(),
            sp.GetRequiredService<AuthenticationStateProvider>()));
        // Components that look services up through IServiceProvider (the form validator) see only
        // bUnit's container, so the program's validators are registered there as Program.cs does.
        Services.AddValidatorsFromAssemblyContaining<global::Program>();
        Services.AddFallbackServiceProvider(Program);
    }

    public T Get<T>() => Program.GetRequiredService<T>();
}
