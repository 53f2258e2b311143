/*
 * Tests the shop's customer accounts from end to end: sign-in, password reset, the customer's
 * orders and addresses pages, and checkout filled in from the account. Each test registers its own
 * customer through the HTTP API of the shared ShopFactory host, then renders client pages in a
 * ShopPage. Signing in is simulated by making localStorage.getItem("authToken") return the
 * customer's token. The tests check the rendered markup, and they also read BackendStore's live
 * lists of users and orders to confirm what the backend stored.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Claims;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using PeltaLin.Backend;
using PeltaLin.Client.Areas.Accounts.Pages;
using PeltaLin.Client.Pages;
using PeltaLin.Server.Services;
using PeltaLin.Shared;
using PeltaLin.Shared.ShopClient;
using PeltaLin.UserIdentity;

namespace PeltaLin.Tests;

/// <summary>
/// xUnit creates one ShopFactory for the whole class, so users and orders pile up in one backend
/// across tests; this is why each test works only with customers it creates itself.
/// </summary>
public class AccountsTests : IClassFixture<ShopFactory>
{
    private readonly ShopFactory _factory;

    public AccountsTests(ShopFactory factory)
    {
        _factory = factory;
    }

    /// <summary>
    /// A new customer of their own, so the tests do not depend on each other's data.
    /// </summary>
    private async Task<(string Email, string Token)> NewCustomer(string name)
    {
        var client = _factory.CreateClient();
        // A fresh guid gives an address that no earlier registration in the shared backend has
        // taken, so Register creates a new account.
        var email = $"{Guid.NewGuid():N}@example.com";
        await client.PostAsJsonAsync("api/Accounts/Register", new ShopRegisterModel { Name = name, Email = email, Password = "secreta1", ConfirmPassword = "secreta1" });
        var login = await client.PostAsJsonAsync("api/Accounts/Login", new ShopLoginModel { Email = email, Password = "secreta1" });
        // The login answer's token is what later calls send as a bearer token and what SignIn puts
        // in stubbed local storage.
        return (email, (await login.Content.ReadFromJsonAsync<ShopLoginResult>()).Token);
    }

    /// <summary>
    /// Makes the page act as a browser that already holds this token under authToken, with no login
    /// form involved.
    /// </summary>
    private static void SignIn(ShopPage page, string token) =>
        page.JSInterop.Setup<string>("localStorage.getItem", "authToken").SetResult(token);

    /// <summary>
    /// A page behind the router's authorization, as App renders it.
    /// </summary>
    private static IRenderedComponent<AuthorizeRouteView> RenderRoute<T>(ShopPage page) =>
        page.Render<AuthorizeRouteView>(p => p.Add(r => r.RouteData, new RouteData(typeof(T), new Dictionary<string, object>())));

    [Fact]
    public async Task SignInRefusesAWrongPasswordThenGreetsTheCustomerByName()
    {
        var (email, _) = await NewCustomer("Marta Ruiz");
        using var page = new ShopPage(_factory);
        var navigation = page.Services.GetRequiredService<NavigationManager>();
        navigation.NavigateTo("/login");
        var login = page.Render<Login>();

        login.Find("input[type=email]").Change(email);
        login.Find("input[type=password]").Change("mala");
        login.Find("form").Submit();
        login.WaitForAssertion(() => Assert.Contains("El correo electrónico o la contraseña no son correctos", login.Markup), ShopPage.Wait);
        // No setItem call yet means the refused attempt stored no token.
        Assert.Empty(page.JSInterop.Invocations["localStorage.setItem"]);

        login.Find("input[type=password]").Change("secreta1");
        login.Find("form").Submit();
        login.WaitForAssertion(() => Assert.Equal("http://localhost/", navigation.Uri), ShopPage.Wait);
        // Exactly one setItem call over both attempts, from the successful one; argument 0 is the
        // key and argument 1 is the token.
        var stored = page.JSInterop.Invocations["localStorage.setItem"].Single().Arguments;
        Assert.Equal("authToken", stored[0]);

        // A second page that has only the stored token shows that the name in the greeting comes
        // from that token.
        using var signedIn = new ShopPage(_factory);
        SignIn(signedIn, (string)stored[1]);
        var greeting = signedIn.Render<TestAuthorization>();
        greeting.WaitForAssertion(() => Assert.Contains("Hello, Marta Ruiz!", greeting.Markup), ShopPage.Wait);
    }

    [Fact]
    public async Task MyOrdersListsOnlyTheCustomersOwnOrdersNewestFirst()
    {
        var (_, token) = await NewCustomer("Pablo Gil");
        var (_, other) = await NewCustomer("Eva Sanz");
        // The tuples run in creation order: Croquetas, then Paella for the other customer, then
        // Tortilla, which is the newest.
        foreach (var (owner, name) in new[] { (token, "Croquetas"), (other, "Paella"), (token, "Tortilla") })
        {
            var client = _factory.CreateClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", owner);
            // Each order is posted with its owner's bearer token, so the backend links the order
            // to that customer.
            var order = new OrderView { DeliveryMethodSelected = DeliveryMethods.TakeAway, Name = "Cliente" };
            order.OrderLines.Add(new OrderLineView { ItemId = 1, Name = name, Price = 6.5m, Quantity = 2 });
            (await client.PostAsJsonAsync("orders/InitiateCashpayment", order)).EnsureSuccessStatusCode();
        }
        using var page = new ShopPage(_factory);
        SignIn(page, token);

        var route = RenderRoute<MyOrders>(page);
        // Two collapsible headers means only this customer's two orders are listed, and Eva's
        // Paella is left out.
        route.WaitForAssertion(() => Assert.Equal(2, route.FindAll("button.collapse-parent").Count), ShopPage.Wait);
        // The first header shows 6.5 × 2 = 13.00, formatted as "13,00 €".
        Assert.Contains("13,00 €", route.Find("button.collapse-parent").TextContent);
        var bodies = route.FindAll(".collapse-body");
        // The Tortilla order, posted last, comes first, which confirms newest-first order.
        Assert.Contains("Tortilla", bodies[0].TextContent);
        Assert.Contains("Croquetas", bodies[1].TextContent);
        Assert.DoesNotContain("Paella", route.Markup);
        // The link in the first body must point at the stored Tortilla order's guid; Last picks
        // the latest such order in the shared store.
        var newest = page.Get<BackendStore>().Orders.Last(o => o.Order.OrderLines[0].Name == "Tortilla").Order;
        Assert.Equal("/Orders/" + newest.OrderGuid, bodies[0].QuerySelector("a").GetAttribute("href"));
    }

    [Fact]
    public async Task CheckoutOffersTheSavedAddressesAndFillsAndLocksTheCustomersData()
    {
        var (email, token) = await NewCustomer("Rosa Pardo");
        var client = _factory.CreateClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        // Saving an address through the API under the alias "Mi casa" is what makes checkout offer
        // it for delivery.
        await client.PostAsJsonAsync("api/ClientAddress", new ClientAddress { AddressAlia = "Mi casa", Line1 = "Calle Sol, 8", Line2 = "1º", Town = "Madrid", PostalCode = "28001", ContactName = "Rosa Pardo", Phone = "600999888" });
        using var page = new ShopPage(_factory);
        SignIn(page, token);

        var shop = ShopTests.Open(page, "Domicilio");
        shop.Click("Mi casa");
        shop.Click("2 comensal");
        ShopTests.Add(shop, "Pizza margarita");
        ShopTests.Add(shop, "Patatas bravas");
        shop.OpenCart();
        shop.Click("Siguiente");
        shop.Click("20:00");
        // Every customer field must be filled from the account and the saved address, and disabled
        // so the customer can't edit it.
        foreach (var (id, value) in new[] { ("Name", "Rosa Pardo"), ("Line1", "Calle Sol, 8"), ("Mail", email), ("Phone", "600999888") })
        {
            Assert.Equal(value, shop.Find("#" + id).GetAttribute("value"));
            Assert.True(shop.Find("#" + id).HasAttribute("disabled"));
        }
        ShopTests.Pay(shop, "Pagar en la entrega");
        shop.Click("Pagar en efectivo");

        // The stored order must carry the saved address's lines, its postal code and the account's
        // e-mail.
        var order = ShopTests.WaitForStoredOrder(page, shop);
        Assert.Equal(("Calle Sol, 8", "1º", "28001", email), (order.DeliveryAddress.Line1, order.DeliveryAddress.Line2, order.DeliveryAddress.PostalCode, order.Mail));
        // The lock keeps this read from overlapping the host adding orders to the shared list
        // while Single enumerates it.
        lock (page.Get<BackendStore>().Orders)
            Assert.Equal(email, page.Get<BackendStore>().Orders.Single(o => o.Order == order).Owner);
    }

    [Fact]
    public async Task MyAddressAddsWithItsValidationEditsAndDeletesTheCustomersAddresses()
    {
        var (email, token) = await NewCustomer("Irene Pons");
        var client = _factory.CreateClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        await client.PostAsJsonAsync("api/ClientAddress", new ClientAddress { AddressAlia = "Oficina", Line1 = "Gran Vía, 1", Town = "Madrid", PostalCode = "28001", ContactName = "Irene", Phone = "600000000" });
        using var page = new ShopPage(_factory);
        SignIn(page, token);
        // This is the live SeedUser in the store, so its Addresses show each change the backend
        // makes without another request.
        var user = page.Get<BackendStore>().Seed.Users.Single(u => u.Email == email);

        var route = RenderRoute<MyAddress>(page);
        route.WaitForAssertion(() => Assert.Contains("Gran Vía, 1", route.Markup), ShopPage.Wait);
        // Text that this customer never saved must not appear, since the page lists only the
        // signed-in customer's addresses.
        Assert.DoesNotContain("Calle de Alcalá", route.Markup);
        // Retry waits until the asynchronously loaded buttons exist; the last button opens the
        // empty new-address form.
        route.Retry(() => route.FindAll("main button").Last().Click());
        // Submitting the empty form must show the required-field messages for the alias and the
        // postal code.
        route.Find("form").Submit();
        Assert.Contains("Introduce un nombre para la dirección", route.Markup);
        Assert.Contains("Introduce el código postal", route.Markup);

        void Field(int index, string value) => route.Retry(() => route.FindAll("#new-address input")[index].Change(value));
        Field(0, "Casa");
        Field(1, "Calle Mayor, 3");
        Field(3, "Madrid");
        Field(4, "Irene Pons");
        Field(5, "12");
        // The postal code is picked from a select rather than typed.
        route.Find("#new-address select").Change("28002");
        route.Find("form").Submit();
        // "12" is refused as a phone number, while "600 123 456" with spaces is accepted.
        Assert.Contains("El número de teléfono no es válido", route.Markup);
        Field(5, "600 123 456");
        route.Find("form").Submit();
        // Two h4 headings means the new address was saved and listed beside the first.
        route.WaitForAssertion(() => Assert.Equal(2, route.FindAll("h4").Count), ShopPage.Wait);
        var saved = user.Addresses[1];
        Assert.Equal(("Calle Mayor, 3", "28002"), (saved.Line1, saved.PostalCode));

        // With two addresses, the transparent buttons pair up per address: 0 and 2 edit the first
        // and second, 1 and 3 delete them.
        route.Retry(() => route.FindAll("button.transparent")[2].Click());
        Field(2, "2º A");
        route.Find("form").Submit();
        route.WaitForAssertion(() => Assert.Contains("2º A", route.Find("main").TextContent), ShopPage.Wait);
        // The same Id after the edit shows the address was updated in place, not replaced by a new
        // one.
        Assert.Equal(("2º A", saved.Id), (user.Addresses[1].Line2, user.Addresses[1].Id));

        route.Retry(() => route.FindAll("button.transparent")[3].Click());
        route.WaitForAssertion(() => Assert.Single(route.FindAll("h4")), ShopPage.Wait);
        Assert.Equal("Gran Vía, 1", Assert.Single(user.Addresses).Line1);

        // An edit that the backend refuses (the address is gone meanwhile) keeps the dialog and the edits.
        route.Retry(() => route.FindAll("button.transparent")[0].Click());
        Field(2, "3º B");
        // Emptying the list under the Users lock removes the address on the backend side, so the
        // coming edit is refused.
        lock (page.Get<BackendStore>().Seed.Users)
            user.Addresses.Clear();
        await route.Find("form").SubmitAsync();
        // The refused request reaches the renderer as an unhandled HttpRequestException.
        Assert.IsType<HttpRequestException>(await page.Renderer.UnhandledException.WaitAsync(ShopPage.Wait));
        Assert.Equal("3º B", route.FindAll("#new-address input")[2].GetAttribute("value"));
    }

    [Fact]
    public async Task ForgottenPasswordIsResetThroughTheLinkAndAWrongOrMissingTokenOrConfirmationIsRefused()
    {
        var (email, _) = await NewCustomer("Jorge Vela");
        using var page = new ShopPage(_factory);
        var login = page.Render<Login>();
        login.Find("input[type=email]").Change(email);
        // With the e-mail filled in, the link button asks for a reset link instead of signing in.
        login.Find("button.link-button").Click();
        login.WaitForAssertion(() => Assert.Contains("Te hemos enviado un enlace para cambiar la contraseña", login.Markup), ShopPage.Wait);
        // The token is read straight from the store in place of the e-mailed link.
        var token = page.Get<BackendStore>().Seed.Users.Single(u => u.Email == email).ResetToken;

        // Opens /ResetPassword with the query; a null password only renders the page, without
        // submitting the form.
        async Task<IRenderedComponent<ResetPassword>> Reset(string query, string password, string confirmation)
        {
            page.Services.GetRequiredService<NavigationManager>().NavigateTo("/ResetPassword?" + query);
            var reset = page.Render<ResetPassword>();
            if (password != null)
            {
                reset.FindAll("input[type=password]")[0].Change(password);
                reset.FindAll("input[type=password]")[1].Change(confirmation);
                await reset.Find("form").SubmitAsync();
            }
            return reset;
        }

        // The e-mail is escaped because it goes into a query string; the token is used as stored.
        var link = $"email={Uri.EscapeDataString(email)}&token={token}";
        // A link without a token is refused before any form is shown.
        Assert.Contains("Acceso denegado", (await Reset($"email={email}", null, null)).Markup);
        Assert.Contains("Las contraseñas no coinciden", (await Reset(link, "otra1234", "otra1235")).Markup);
        Assert.Contains("El enlace para cambiar la contraseña no es válido", (await Reset($"email={email}&token=ABC", "nueva123", "nueva123")).Markup);

        // Only a valid link with matching passwords leads to /login, and the new password then
        // signs in.
        await Reset(link, "nueva123", "nueva123");
        Assert.Equal("http://localhost/login", page.Services.GetRequiredService<NavigationManager>().Uri);
        var signIn = await _factory.CreateClient().PostAsJsonAsync("api/Accounts/Login", new ShopLoginModel { Email = email, Password = "nueva123" });
        Assert.True((await signIn.Content.ReadFromJsonAsync<ShopLoginResult>()).Successful);
    }

    [Fact]
    public async Task VisitorOrATokenFromAnotherKeyGetsNoPrivatePage()
    {
        using var visitor = new ShopPage(_factory);
        Assert.Contains("Not authorized", RenderRoute<MyOrders>(visitor).Markup);
        Assert.Contains("Not authorized", RenderRoute<MyAddress>(visitor).Markup);

        // These settings sign tokens with a key other than the shop's, so the token below is a
        // well-formed but forged one.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["Jwt:SecurityKey"] = "another-signing-key-long-enough-for-hs256",
            ["Jwt:Issuer"] = "https://127.0.0.1:5001",
            ["Jwt:Audience"] = "https://127.0.0.1:5001",
            ["Jwt:ExpiryInDays"] = "1",
        }).Build();
        var forged = new JwtBearerValidationService(configuration, new JwtSecurityTokenHandler())
            .CreateToken(new[] { new Claim(JwtRegisteredClaimNames.UniqueName, "Ana García"), new Claim(JwtRegisteredClaimNames.Email, "ana@example.com") });
        using var page = new ShopPage(_factory);
        SignIn(page, forged);
        var greeting = page.Render<TestAuthorization>();
        // The markup HTML-encodes the apostrophe, so it is decoded before the text is compared.
        greeting.WaitForAssertion(() => Assert.Contains("You're not signed in.", greeting.Markup.Replace("&#x27;", "'")), ShopPage.Wait);

        var client = _factory.CreateClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", forged);
        // The server API must refuse the forged token as well, not only the client pages.
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("api/ClientAddress")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("orders/MyOrders")).StatusCode);
    }
}
