/*
 * Drives the /events pre-order page with bUnit and checks the orders the backend stores from it.
 * The shared steps Open, Add, CustomerData and Pay run in that order in the ordering tests,
 * including the bank-gateway test in RedsysEventsTests. StoredOrder or the payment helpers then
 * read the saved order back to compare its event, time and payment. Expected times are built from
 * EventDay, five days after the backend's date, so the checks do not depend on the day the tests
 * run. Each class that alters the seed before rendering gets its own fixture from xUnit.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using PeltaLin.Backend;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Pages;
using PeltaLin.Shared;

namespace PeltaLin.Tests;

/// <summary>
/// Pre-orders for a special event at /events: the seed's "Noche de tapas", five days from today,
/// with a 20 € minimum for delivery, served at 20:30 and 21:00, and at 21:30 for take-away only.
/// </summary>
public class EventsTests : IClassFixture<ShopFactory>
{
    /// <summary>
    /// Full title of the seeded event; Open clicks it to pick the event before choosing any
    /// service.
    /// </summary>
    private const string Tapas = "Noche de tapas con música en directo";
    private readonly ShopFactory _factory;

    public EventsTests(ShopFactory factory)
    {
        _factory = factory;
    }

    /// <summary>
    /// Selects the tapas event and then the given service ("Domicilio" or "Recoger" in these
    /// tests). Every ordering class here starts with it, so a change to the event's title or to
    /// these two steps affects all of them.
    /// </summary>
    internal static IRenderedComponent<Events> Open(ShopPage page, string service)
    {
        var events = page.Render<Events>();
        events.Click(Tapas);
        events.Click(service);
        return events;
    }

    /// <summary>Opens the product, makes the choices and adds it, waiting until the cart has taken it.</summary>
    internal static void Add(IRenderedComponent<Events> events, string item, Action choose = null)
    {
        // Products are matched by the end of their trimmed title, so "Patatas bravas" finds the
        // card whose title ends with those words.
        events.Click("article", a => a.QuerySelector(".article-title").TextContent.Trim().EndsWith(item));
        // The callback runs while the product's detail is open and before it is added, so radio
        // and topping choices land on this line.
        choose?.Invoke();
        events.Click(".add-to-cart", _ => true);
        // Waiting for the add button to vanish and for exactly one badge in the sticky footer
        // keeps the next step from running before the cart has taken the product. Both conditions
        // must hold within ShopPage.Wait, or the assertion fails.
        events.WaitForAssertion(() => Assert.True(events.FindAll(".add-to-cart").Count == 0 && events.FindAll(".sticky-footer .badge").Count == 1), ShopPage.Wait);
    }

    /// <summary>Picks the event's time that ends with the hour and fills the customer form.</summary>
    internal static void CustomerData(IRenderedComponent<Events> events, string hour, params (string Id, string Value)[] fields)
    {
        // The time is chosen by the end of its list entry, e.g. "21:00" picks the entry whose
        // trimmed text ends in 21:00. The form fields are filled by element id only after that.
        events.Click("#choose-service li", li => li.TextContent.Trim().EndsWith(hour));
        foreach (var (id, value) in fields)
            events.Fill(id, value);
    }

    /// <summary>
    /// Clicks the button whose trimmed text equals the label exactly, such as "Pagar en la
    /// entrega".
    /// </summary>
    internal static void Pay(IRenderedComponent<Events> events, string button) => events.Click("button", b => b.TextContent.Trim() == button);

    private static OrderView StoredOrder(ShopPage page, IRenderedComponent<Events> events)
    {
        var navigation = page.Services.GetRequiredService<NavigationManager>();
        // Saving ends with a navigation to /orders/{guid}; until the URI holds "/orders/" there is
        // no guid to look up.
        events.WaitForAssertion(() => Assert.Contains("/orders/", navigation.Uri), ShopPage.Wait);
        // Reads the shared order list under a lock on that list, so it is not walked while other
        // code holding the same lock changes it. Single throws unless exactly one stored order has
        // the guid taken from the last URI segment.
        lock (page.Get<BackendStore>().Orders)
            return page.Get<BackendStore>().Orders.Single(o => o.Order.OrderGuid == navigation.Uri.Split('/').Last()).Order;
    }

    /// <summary>
    /// Midnight of the event's day, the backend's date plus five days; e.g. a backend date of the
    /// 10th gives the 15th, and AddHours(21) then gives 21:00 on the 15th.
    /// </summary>
    internal static DateTime EventDay(ShopPage page) => page.Get<BackendStore>().Now.Date.AddDays(5);

    [Fact]
    public void DeliveryEventOrderPaidOnDeliveryEndsOnTheOrderPageWithTheEventsTime()
    {
        using var page = new ShopPage(_factory);
        var events = Open(page, "Domicilio");
        // Delivery to postal code 28001 with two diners.
        events.Click("28001");
        events.Click("2 comensal");
        Add(events, "Hamburguesa clásica", () =>
        {
            // The expected toppings further down, "Queso" and "Al punto", come from these two
            // choices; Retry wraps each one.
            events.Retry(() => events.FindAll("input[type=radio]")[1].Change(true));
            events.Retry(() => events.FindAll(".topping-plus")[0].Click());
        });
        Add(events, "Pizza barbacoa");
        events.OpenCart();
        events.Click("Siguiente");
        // Delivery offers only 20:30 and 21:00, without 21:30. [^5..] keeps the last five
        // characters of each entry, its HH:mm time.
        Assert.Equal(new[] { "20:30", "21:00" }, events.FindAll("#choose-service li").Select(li => li.TextContent.Trim()[^5..]));
        CustomerData(events, "21:00", ("Name", "Lucía Sanz"), ("Line1", "Calle Sol 3"), ("Town", "Madrid"), ("Mail", "lucia@example.com"), ("Phone", "600123123"));
        Pay(events, "Pagar en la entrega");
        events.Click("Pagar en efectivo");

        var order = StoredOrder(page, events);
        // Event id 1 and 21:00 on the event's day, with IsEvent set.
        Assert.Equal((true, 1, EventDay(page).AddHours(21)), (order.IsEvent, order.ScheduleEventId, order.HourDateTime));
        Assert.Equal((DeliveryMethods.Delivery, PayMethodsEnum.CashPayment, PaymentTypeEnum.Cash, 2), (order.DeliveryMethodSelected, order.PayMethodSelected, order.PaymentTypeEnum, order.NumberDiners));
        // Only the first order line, the burger, is checked for its toppings, in stored order.
        Assert.Equal(new[] { "Queso", "Al punto" }, order.OrderLines.First().Toppings.Select(t => t.Name));
        var orders = page.Render<Orders>(p => p.Add(o => o.OrderGuid, order.OrderGuid));
        // The order page must show the order's own event hour string after "Pedido para ".
        orders.WaitForAssertion(() => Assert.Contains("Pedido para " + order.ScheduleEventHour, orders.Find("main").Text()), ShopPage.Wait);
        Assert.EndsWith("21:00", order.ScheduleEventHour);
    }

    [Fact]
    public void TheEventsMinimumHoldsADeliveryAboveThePostalCodesMinimum()
    {
        using var page = new ShopPage(_factory);
        var events = Open(page, "Domicilio");
        // Postal code 28002 with one diner: the header must show the event's 20 € minimum rather
        // than the postal code's own.
        events.Click("28002");
        events.Click("1 comensal");
        Assert.Contains("Pedido mínimo 20,00 €", events.Find(".title-cards").Text());
        Add(events, "Hamburguesa vegana");
        Add(events, "Patatas bravas");
        events.OpenCart();
        // The first two items fall short of 20 €, so the cart footer shows the minimum instead of
        // the next button.
        Assert.Contains("Pedido mínimo 20,00 €", events.Find("#cart .modal-footer").TextContent);
        // Clicking the minimum notice takes the client back to the products. After a second
        // Patatas bravas the total reaches the minimum and only "Siguiente" remains.
        events.Click("Pedido mínimo 20,00 €");
        Add(events, "Patatas bravas");
        events.OpenCart();
        Assert.Equal("Siguiente", events.Find("#cart .modal-footer").TextContent.Trim());
    }

    [Fact]
    public void TakeAwayEventOrderGoesThroughTheTimeAndTheFormAndKeepsItsEvent()
    {
        using var page = new ShopPage(_factory);
        // Cards are not taken at pickup, so the form offers only "Pagar en la entrega" (no other
        // test of this class pays for a take-away order).
        page.Get<BackendStore>().Seed.Config.DisablePayCreditCardInTakeAway = true;
        var events = Open(page, "Recoger");
        events.Click("3 comensal");
        Add(events, "Croquetas caseras");
        events.OpenCart();
        // The event's 20 € minimum is for delivery only; the shop's 8 € for take-away is not the event's.
        events.Click("Siguiente");
        // Take-away lists three times, including 21:30, which delivery does not offer.
        Assert.Equal(3, events.FindAll("#choose-service li").Count);
        CustomerData(events, "21:30", ("Name", "Íñigo Pérez"), ("Mail", "inigo@example.com"), ("Phone", "611000111"));
        Pay(events, "Pagar en la entrega");

        var order = StoredOrder(page, events);
        // AddHours(21.5) is 21:30 on the event's day.
        Assert.Equal((true, 1, EventDay(page).AddHours(21.5)), (order.IsEvent, order.ScheduleEventId, order.HourDateTime));
        // The name and phone are stored as typed, and paying on delivery stores a cash payment.
        Assert.Equal((DeliveryMethods.TakeAway, "Íñigo Pérez", "611000111", PayMethodsEnum.CashPayment), (order.DeliveryMethodSelected, order.Name, order.Phone, order.PayMethodSelected));
        Assert.EndsWith("21:30", order.ScheduleEventHour);
    }
}

/// <summary>
/// /events for a restaurant that sells under one brand only.
/// </summary>
public class OneBrandEventsTests : IClassFixture<MultiBrandShopFactory>
{
    private readonly MultiBrandShopFactory _factory;

    public OneBrandEventsTests(MultiBrandShopFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public void OneBrandsFamiliesAreShownWithNoBrandToPick()
    {
        using var page = new ShopPage(_factory);
        // Keeps only the first seeded brand: RemoveRange from index 1 drops Count - 1 entries, so
        // three brands leave one. With no brands at all, the count of -1 makes the call throw.
        page.Get<BackendStore>().Seed.Brands.RemoveRange(1, page.Get<BackendStore>().Seed.Brands.Count - 1);
        var events = EventsTests.Open(page, "Recoger");
        events.Click("1 comensal");
        // Items must have rendered before the brand check, or a page that has not loaded would
        // pass it too.
        events.WaitForAssertion(() => Assert.NotEmpty(events.FindAll(".article-title")), ShopPage.Wait);
        Assert.Empty(events.FindAll("#brands"));
    }
}

/// <summary>
/// /events when no event is on pre-sale any longer (the backend state is this class's own).
/// </summary>
public class NoEventTests : IClassFixture<ShopFactory>
{
    private readonly ShopFactory _factory;

    public NoEventTests(ShopFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public void WithNoEventOnSaleThePageSaysSo()
    {
        using var page = new ShopPage(_factory);
        // Setting every seeded event's pre-sale window to zero days takes all of them off sale
        // before the page loads.
        page.Get<BackendStore>().Seed.Events.ForEach(e => e.PreSaleDays = 0);
        var events = page.Render<Events>();
        events.WaitForAssertion(() => Assert.Contains("Actualmente no tenemos ningún evento especial en marcha", events.Markup), ShopPage.Wait);
        // With no event there is also no list of times.
        Assert.Empty(events.FindAll("#choose-service li"));
    }
}

/// <summary>
/// /events with the bank gateway (Redsys-like) for online payments.
/// </summary>
public class RedsysEventsTests : IClassFixture<RedsysShopFactory>
{
    private readonly RedsysShopFactory _factory;

    public RedsysEventsTests(RedsysShopFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public async Task OnlineEventOrderGoesThroughThePagesBankFormWithItsEvent()
    {
        using var page = new ShopPage(_factory);
        var events = EventsTests.Open(page, "Recoger");
        events.Click("1 comensal");
        EventsTests.Add(events, "Pizza barbacoa");
        events.OpenCart();
        events.Click("Siguiente");
        EventsTests.CustomerData(events, "20:30", ("Name", "Carmen Vidal"), ("Mail", "carmen@example.com"), ("Phone", "622333444"));
        // Ticks the last checkbox of the customer form before paying online.
        events.Retry(() => events.FindAll("#customer-data input[type=checkbox]").Last().Change(true));
        EventsTests.Pay(events, "Pagar ahora");

        // The page hands the order to the bank by calling the GoRedsys JavaScript function; the
        // test waits for that call rather than for a redirect.
        events.WaitForAssertion(() => page.JSInterop.VerifyInvoke("GoRedsys"), ShopPage.Wait);
        // The bank form's hidden inputs become the posted fields, keyed by name; a repeated name
        // would make ToDictionary throw.
        var fields = events.Find("#frmRedsys").QuerySelectorAll("input[type=hidden]").ToDictionary(i => i.GetAttribute("name"), i => i.GetAttribute("value"));
        // Posting the same fields to the backend's own gateway route completes the payment within
        // the test.
        var paid = await page.Get<HttpClientHelper>().GetClient().PostAsync("payment-gateway/redsys/pay", new FormUrlEncodedContent(fields));
        // The order key is the path segment after "/OrdersRedsys/", taken after the query string
        // is cut off.
        var order = PaymentTests.Stored(page, PaymentTests.Path(paid).Split('?')[0].Split("/OrdersRedsys/").Last()).Order;
        // AddHours(20.5) is 20:30 on the event's day.
        Assert.Equal((true, 1, EventsTests.EventDay(page).AddHours(20.5)), (order.IsEvent, order.ScheduleEventId, order.HourDateTime));
        Assert.EndsWith("20:30", order.ScheduleEventHour);
    }
}
