/*
 * Runs the take-away checkout through the shop page under each gateway setting: the card gateway,
 * the bank gateway, and no gateway. For the card gateway, the tests call its pay and cancel
 * endpoints in place of the customer. The bank gateway receives a signed hidden form, which the
 * test posts itself. The static helpers here are shared with the other classes: Checkout fills the
 * cart and the customer form, and Invoked waits for the JavaScript call that hands over to a
 * gateway. Path and Stored read a redirect's target and the backend's copy of an order. Each
 * factory class gives its test class a factory instance of its own.
 */
using System.Net;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using PeltaLin.Backend;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Pages;
using PeltaLin.Shared;
using Index = PeltaLin.Client.Pages.Index;

namespace PeltaLin.Tests;

/// <summary>
/// Paying an order online at the gateway stand-ins and coming back.
/// </summary>
public class PaymentTests : IClassFixture<ShopFactory>
{
    private readonly ShopFactory _factory;

    public PaymentTests(ShopFactory factory)
    {
        _factory = factory;
    }

    /// <summary>A take-away order up to the customer form, submitted with the given button.</summary>
    internal static IRenderedComponent<Index> Checkout(ShopPage page, string button, Action<IRenderedComponent<Index>> beforePaying = null, int refrescos = 0)
    {
        // Builds a take-away order for one diner with one Pizza barbacoa, the 21:00 slot and fixed
        // contact data.
        var shop = ShopTests.Open(page, "Recoger");
        shop.Click("1 comensal");
        ShopTests.Add(shop, "Pizza barbacoa");
        // Refresco is added only when refrescos is above zero, with more set one below it.
        if (refrescos > 0)
            ShopTests.Add(shop, "Refresco", more: refrescos - 1);
        shop.OpenCart();
        shop.Click("Siguiente");
        shop.Click("21:00");
        shop.Fill("Name", "Nuria");
        shop.Fill("Mail", "nuria@example.com");
        shop.Fill("Phone", "633444555");
        // The hook runs after the form is filled and before the pay button is pressed; the bank
        // gateway test uses it to tick a checkbox.
        beforePaying?.Invoke(shop);
        ShopTests.Pay(shop, button);
        return shop;
    }

    /// <summary>The page's call of a global JavaScript function, once it came.</summary>
    internal static JSRuntimeInvocation Invoked(ShopPage page, IRenderedComponent<Index> shop, string function)
    {
        // VerifyInvoke throws until the page has made the call, so the assertion is retried for up
        // to ShopPage.Wait. The second call then returns the invocation.
        shop.WaitForAssertion(() => page.JSInterop.VerifyInvoke(function), ShopPage.Wait);
        return page.JSInterop.VerifyInvoke(function);
    }

    /// <summary>
    /// Location must be an absolute URI here, as PathAndQuery is only available on absolute ones.
    /// </summary>
    internal static string Path(HttpResponseMessage redirect) => redirect.Headers.Location.PathAndQuery;

    internal static StoredOrder Stored(ShopPage page, string guid)
    {
        // Orders is read under its own lock. Single throws unless exactly one stored order has the
        // guid.
        lock (page.Get<BackendStore>().Orders)
            return page.Get<BackendStore>().Orders.Single(o => o.Order.OrderGuid == guid);
    }

    [Fact]
    public async Task CardPaymentComesBackThroughTheLoadingPageToThePaidOrder()
    {
        using var page = new ShopPage(_factory);
        var shop = Checkout(page, "Pagar ahora tarjeta");
        // Instead of leaving the page itself, the page passes the checkout session id and the
        // publishable key to striperedirect.
        var redirect = Invoked(page, shop, "striperedirect");
        var session = (string)redirect.Arguments[0];
        Assert.Equal("pk_test_standin", redirect.Arguments[1]);

        var client = page.Get<HttpClientHelper>().GetClient();
        // Paying at the gateway answers with a redirect to the loading page for the same session.
        var paid = await client.PostAsync($"payment-gateway/checkout/{session}/pay", null);
        Assert.Equal("/LoadingOrders/" + session, Path(paid));
        var loading = page.Render<LoadingOrders>(p => p.Add(l => l.CHECKOUT_SESSION_ID, session));

        var navigation = page.Services.GetRequiredService<NavigationManager>();
        // The loading page resolves the session to its order and navigates to /orders/ followed by
        // the guid, which is read from whatever follows that segment.
        loading.WaitForAssertion(() => Assert.Contains("/orders/", navigation.Uri), ShopPage.Wait);
        var guid = navigation.Uri.Split("/orders/").Last();
        Assert.True(Stored(page, guid).Order.PaidOut);
        // ConfirmPay maps a paid session to its order guid, and it answers 404 for a session it
        // doesn't know.
        Assert.Equal(guid, await client.GetStringAsync("orders/ConfirmPay/" + session));
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("orders/ConfirmPay/cs_unknown")).StatusCode);
    }

    [Fact]
    public async Task CancelledPaymentOffersTheUnfinishedOrderBack()
    {
        using var page = new ShopPage(_factory);
        // The 3x2 keeps each Refresco on a line of its own, which the recovered cart merges again.
        var shop = Checkout(page, "Pagar ahora tarjeta", refrescos: 3);
        var session = (string)Invoked(page, shop, "striperedirect").Arguments[0];
        var cancelled = await page.Get<HttpClientHelper>().GetClient().PostAsync($"payment-gateway/checkout/{session}/cancel", null);
        // Cancelling at the gateway redirects to /cancelpaycustomer/ followed by the guid. The
        // order is stored but not paid.
        var guid = Path(cancelled).Split("/cancelpaycustomer/").Last();
        Assert.False(Stored(page, guid).Order.PaidOut);

        var cancelPage = page.Render<CancelPayCustomer>(p => p.Add(c => c.OrderGuid, guid));
        cancelPage.Click("Reintentar");
        // Reintentar sends the customer to /cancelpay/ with the same guid. That cart is then
        // opened on a second page through cancelpaycartId.
        Assert.EndsWith("/cancelpay/" + guid, page.Services.GetRequiredService<NavigationManager>().Uri);

        // A second ShopPage on the same factory stands for the customer's new visit.
        using var page2 = new ShopPage(_factory);
        shop = page2.Render<Index>(p => p.Add(i => i.cancelpaycartId, guid));
        // The day button's text is the date in ddd dd/MM format, here for the day after the
        // restaurant's current day.
        shop.Click(page2.Get<PeltaLin.Client.RestaurantTimeService>().Now.AddDays(1).ToString("ddd dd/MM"));
        shop.Click("Recoger");
        // Day and service are chosen first, then the test waits for the offer to recover the
        // unfinished order.
        shop.WaitForAssertion(() => Assert.Contains("Tienes un pedido sin terminar", shop.Markup), ShopPage.Wait);
        shop.Click("Recuperar pedido");
        shop.WaitForAssertion(() => Assert.DoesNotContain("Tienes un pedido sin terminar", shop.Markup), ShopPage.Wait);
        shop.Click("1 comensal");
        shop.OpenCart();
        Assert.Contains("Pizza barbacoa", shop.Find("#cart").TextContent);
        Assert.Equal(3, shop.FindAll("#cart .resume-item").Count(l => l.TextContent.Contains("Refresco")));
        Assert.Contains("16,10 €", shop.Find("#cart .resume-total").TextContent);
    }
}

/// <summary>
/// The program started with the bank gateway (Redsys-like), Bizum and Apple Pay.
/// </summary>
public class RedsysShopFactory() : SettingShopFactory("Backend:Gateway", "Redsys");

/// <summary>
/// Runs on its own factory, whose backend is started with the bank gateway.
/// </summary>
public class RedsysPaymentTests : IClassFixture<RedsysShopFactory>
{
    private readonly RedsysShopFactory _factory;

    public RedsysPaymentTests(RedsysShopFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public async Task BizumThroughTheBankGatewayComesBackToThePaidOrder()
    {
        using var page = new ShopPage(_factory);
        // Through s.Retry, the last checkbox of the customer form is ticked before the BIZUM
        // button is pressed.
        var shop = PaymentTests.Checkout(page, "Pagar ahora BIZUM",
            s => s.Retry(() => s.FindAll("#customer-data input[type=checkbox]").Last().Change(true)));
        PaymentTests.Invoked(page, shop, "GoRedsys");
        var form = shop.Find("#frmRedsys");
        // GoRedsys goes with a hidden form. Its hidden fields, keyed by name, are what the bank
        // gateway receives.
        var fields = form.QuerySelectorAll("input[type=hidden]").ToDictionary(i => i.GetAttribute("name"), i => i.GetAttribute("value"));
        Assert.EndsWith("/payment-gateway/redsys", form.GetAttribute("action"));

        // Posting those fields stands for the customer's browser, and the answer redirects back to
        // the shop.
        var paid = await page.Get<HttpClientHelper>().GetClient().PostAsync("payment-gateway/redsys/pay", new FormUrlEncodedContent(fields));
        var navigation = page.Services.GetRequiredService<NavigationManager>();
        navigation.NavigateTo(Path(paid));
        // The guid is the last path segment before any query string.
        var guid = Path(paid).Split('?')[0].Split('/').Last();
        var back = page.Render<OrdersRedsys>(p => p.Add(o => o.OrderGuid, guid));

        // The page rendered for the return is expected to move on to /Orders/ followed by the
        // guid.
        back.WaitForAssertion(() => Assert.EndsWith("/Orders/" + guid, navigation.Uri), ShopPage.Wait);
        var order = PaymentTests.Stored(page, guid).Order;
        Assert.True(order.PaidOut);
        // Bizum is stored as a pay-now card method with the bank gateway's Bizum payment type.
        Assert.Equal((PayMethodsEnum.PayNowWithCard, PaymentTypeEnum.RedsysBizum), (order.PayMethodSelected, order.PaymentTypeEnum));

        // The same fields with a changed signature are refused with 400.
        fields["Ds_Signature"] = "forged";
        Assert.Equal(HttpStatusCode.BadRequest, (await page.Get<HttpClientHelper>().GetClient().PostAsync("payment-gateway/redsys/pay", new FormUrlEncodedContent(fields))).StatusCode);
    }

    /// <summary>
    /// Forwards to PaymentTests.Path, so both classes read redirects the same way.
    /// </summary>
    private static string Path(HttpResponseMessage redirect) => PaymentTests.Path(redirect);
}

/// <summary>
/// The program started for a restaurant with no online gateway.
/// </summary>
public class NoGatewayShopFactory() : SettingShopFactory("Backend:Gateway", "None");

/// <summary>
/// Runs on a backend started with Backend:Gateway set to None.
/// </summary>
public class RefusedPaymentTests : IClassFixture<NoGatewayShopFactory>
{
    private readonly NoGatewayShopFactory _factory;

    public RefusedPaymentTests(NoGatewayShopFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public void RefusedPaymentSaysSoAndOffersToPayLater()
    {
        using var page = new ShopPage(_factory);
        var shop = PaymentTests.Checkout(page, "Pagar ahora tarjeta");
        // With no gateway, paying by card doesn't complete: the page says so and no order is
        // stored.
        shop.WaitForAssertion(() => Assert.Contains("Tu pedido no se ha completado", shop.Markup), ShopPage.Wait);
        Assert.Empty(page.Get<BackendStore>().Orders);

        // Pay later, then pay in cash, and the order is stored as a cash payment.
        shop.Click("Pagar después");
        shop.Click("Pagar en efectivo");
        var order = ShopTests.WaitForStoredOrder(page, shop);
        Assert.Equal((PayMethodsEnum.CashPayment, PaymentTypeEnum.Cash), (order.PayMethodSelected, order.PaymentTypeEnum));
    }
}
