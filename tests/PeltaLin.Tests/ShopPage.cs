using System.IdentityModel.Tokens.Jwt;
using Blazored.LocalStorage;
using FluentValidation;
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using PeltaLin.Client;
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
    public static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    public IServiceProvider Program { get; }

    public ShopPage(ShopFactory factory)
    {
        // The page waits on the program's own backend; a busy machine answers slower than bUnit's
        // default second.
        DefaultWaitTimeout = Wait;
        Program = factory.Services.CreateScope().ServiceProvider;
        Program.GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext { Request = { Host = new HostString("localhost") } };
        var httpClientHelper = Program.GetRequiredService<HttpClientHelper>();
        // App renders no page before the restaurant's time zone is known.
        Program.GetRequiredService<RestaurantTimeService>().UpdateIANA().GetAwaiter().GetResult();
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
        // Components that look services up through an injected IServiceProvider get bUnit's own
        // container, which does not fall back, so the program's validators are registered here too.
        Services.AddValidatorsFromAssemblyContaining<Program>();
        Services.AddFallbackServiceProvider(Program);
        Renderer.SetRendererInfo(new RendererInfo("Server", isInteractive: true));
    }

    public T Get<T>() => Program.GetRequiredService<T>();
}

/// <summary>
/// Acting on a rendered page as a user would.
/// </summary>
public static class PageActions
{
    /// <summary>
    /// Clicks the innermost element with a click handler whose text is the given one, again if the
    /// page re-rendered in between.
    /// </summary>
    public static void Click<T>(this IRenderedComponent<T> cut, string text) where T : IComponent =>
        Click(cut, "[blazor\\:onclick]", e => e.TextContent.Trim() == text);

    public static void Click<T>(this IRenderedComponent<T> cut, string selector, Func<IElement, bool> match) where T : IComponent
    {
        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll(selector), e => match(e)), ShopPage.Wait);
        Retry(cut, () => cut.FindAll(selector).Last(match).Click());
    }

    public static string Text(this IElement element) => System.Text.RegularExpressions.Regex.Replace(element.TextContent, @"\s+", " ");

    public static void OpenCart<T>(this IRenderedComponent<T> cut) where T : IComponent => Click(cut, ".sticky-footer .button", _ => true);

    public static void Fill<T>(this IRenderedComponent<T> cut, string id, string value) where T : IComponent => Retry(cut, () => cut.Find("#" + id).Change(value));

    /// <summary>Acts on the page, again if it re-rendered between finding the element and acting on it.</summary>
    public static void Retry<T>(this IRenderedComponent<T> cut, Action act) where T : IComponent
    {
        for (var attempt = 0; ; attempt++)
        {
            try
            {
                act();
                cut.WaitForAssertion(() => { }, ShopPage.Wait);
                return;
            }
            catch (Bunit.Rendering.UnknownEventHandlerIdException) when (attempt < 10)
            {
            }
        }
    }
}
