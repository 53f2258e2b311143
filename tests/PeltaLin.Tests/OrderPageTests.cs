/*
 * Drives the order-status page against a running backend. Each test creates an order through the
 * orders API with the page's own HTTP client, renders the Orders component for the order's guid,
 * and waits for the markup the backend state should produce. One test then moves the order through
 * the backoffice accept and delay calls. The other test creates the order only after the page has
 * already started asking for it.
 */
using System.Net.Http.Json;
using Bunit;
using PeltaLin.Backend;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Pages;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;

namespace PeltaLin.Tests;

/// <summary>
/// xUnit builds one ShopFactory for the whole class, so every test here shares the same backend and
/// its stored orders.
/// </summary>
public class OrderPageTests : IClassFixture<ShopFactory>
{
    private readonly ShopFactory _factory;

    public OrderPageTests(ShopFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public async Task OrderPageShowsTheOrderAndFollowsItsStatus()
    {
        using var page = new ShopPage(_factory);
        var client = page.Get<HttpClientHelper>().GetClient();
        var posted = new OrderView
        {
            DeliveryMethodSelected = DeliveryMethods.Delivery, PayMethodSelected = PayMethodsEnum.CashPayment, Name = "Lucía", Phone = "600000001",
            Mail = "lucia@example.com", HourDateTime = new DateTime(2030, 1, 2, 20, 30, 0), ShippingCosts = 2.5m,
            DeliveryAddress = { Line1 = "Calle Sol 3", PostalCode = "28001", Town = "Madrid" },
            OrderLines = { new OrderLineView { ItemId = 301, Name = "Pizza margarita", Price = 9, Quantity = 2 } }
        };
        // The cash-payment endpoint stores the order and answers with its guid, so no payment step
        // comes before the page can show it.
        var guid = (await (await client.PostAsJsonAsync("orders/InitiateCashpayment", posted)).Content.ReadFromJsonAsync<InitiateCashpaymentResponse>()).orderGuid;

        var orders = page.Render<Orders>(p => p.Add(o => o.OrderGuid, guid));
        orders.WaitForAssertion(() => Assert.Contains("Pedido recibido", orders.Markup));
        var text = orders.Find("main").Text();
        Assert.Contains("Pedido para 2/1/2030 - 20:30", text);
        Assert.Contains("2 x Pizza margarita 18,00 €", text);
        // The two pizzas at 18,00 € plus 2,50 € shipping give 20,50 €. Non-breaking spaces in the
        // formatted amount are turned into plain spaces before the comparison.
        Assert.Contains("Total: 20,50 €", text.Replace("\u00a0", " "));
        // A cash order is not shown as awaiting payment.
        Assert.DoesNotContain("Pendiente de pago", text);

        await client.PostAsync($"backoffice/orders/{guid}/accept", null);
        await client.PostAsync($"backoffice/orders/{guid}/delay", null);
        // The page is expected to pick up the backoffice changes by itself, within ten seconds.
        orders.WaitForAssertion(() => Assert.Contains("Pedido en marcha!", orders.Markup), TimeSpan.FromSeconds(10));
        Assert.Contains("El pedido lleva un poco de retraso", orders.Markup);
        // 20:45 is fifteen minutes after the requested 20:30, and the test expects the page to
        // show it once the order is delayed.
        Assert.Contains("20:45", orders.Markup);
    }

    [Fact]
    public async Task OrderPageWhoseFirstRequestsFailKeepsAskingUntilTheOrderIsThere()
    {
        using var page = new ShopPage(_factory);
        var guid = Guid.NewGuid().ToString();
        var orders = page.Render<Orders>(p => p.Add(o => o.OrderGuid, guid));
        // The page starts asking for a guid that no order has yet, so its first requests fail.
        await Task.Delay(1000);

        var client = page.Get<HttpClientHelper>().GetClient();
        var posted = new OrderView
        {
            DeliveryMethodSelected = DeliveryMethods.TakeAway, Name = "Rosa", Phone = "600000002", Mail = "rosa@example.com",
            OrderLines = { new OrderLineView { ItemId = 301, Name = "Pizza margarita", Price = 9, Quantity = 1 } }
        };
        var stored = (await (await client.PostAsJsonAsync("orders/InitiateCashpayment", posted)).Content.ReadFromJsonAsync<InitiateCashpaymentResponse>()).orderGuid;
        // The stored order is renamed to the page's guid under a lock on the Orders list, so only
        // from here on can the page find it.
        lock (page.Get<BackendStore>().Orders)
            page.Get<BackendStore>().Orders.Single(o => o.Order.OrderGuid == stored).Order.OrderGuid = guid;
        // Passing means the page kept asking after its failed requests.
        orders.WaitForAssertion(() => Assert.Contains("1 x Pizza margarita", orders.Find("main").Text()), TimeSpan.FromSeconds(10));
    }
}
