/*
 * Drives the real shop page through bUnit as a guest would, then reads the order the backend
 * stored, so each test checks both what the page showed and what reached the store. The static
 * helpers are the common path: Open picks tomorrow and a service, Add and Added put products in
 * the cart, Pay presses a checkout button, and WaitForStoredOrder follows the navigation to the
 * order page and looks the order up by its guid. Every test builds its own ShopPage but shares the
 * fixture's program, so the backend store and the stopped clock are common to all of them.
 */
using Bunit;
using PeltaLin.Backend;
using PeltaLin.Client;
using Microsoft.Extensions.DependencyInjection;
using Index = PeltaLin.Client.Pages.Index;
using PeltaLin.Shared;

namespace PeltaLin.Tests;

/// <summary>
/// The shop at "/": a guest picks a day and a service, fills the cart and orders, paying later.
/// </summary>
public class ShopTests : IClassFixture<ShopFactory>
{
    private static readonly TimeSpan Wait = ShopPage.Wait;
    private readonly ShopFactory _factory;

    public ShopTests(ShopFactory factory)
    {
        _factory = factory;
    }

    /// <summary>The shop opened at tomorrow, which is open all day, with the given service chosen.</summary>
    internal static IRenderedComponent<Index> Open(ShopPage page, string service)
    {
        var shop = page.Render<Index>();
        shop.WaitForAssertion(() => Assert.Contains("Selecciona día", shop.Markup), Wait);
        // ToString with no culture formats in the thread's current culture, which has to match the
        // day labels the page prints for Click to find one. Tomorrow is used so that no slot is
        // hidden for already lying behind the stopped clock.
        shop.Click(page.Get<RestaurantTimeService>().Now.AddDays(1).ToString("ddd dd/MM"));
        shop.Click(service);
        return shop;
    }

    internal static void Add(IRenderedComponent<Index> shop, string item, int more = 0)
    {
        // The product is matched by the end of its title, and Click takes the last match, so two
        // products whose titles end alike would pick the later one.
        shop.Click("article", a => a.QuerySelector(".article-title").TextContent.Trim().EndsWith(item));
        // Each extra click raises the quantity by one: more = 1 gives two units.
        for (var i = 0; i < more; i++)
            shop.Click(".amount-selector .plus", _ => true);
        Added(shop);
    }

    /// <summary>Adds the open product and waits until the cart has taken it.</summary>
    internal static void Added(IRenderedComponent<Index> shop)
    {
        shop.Click(".add-to-cart", _ => true);
        // The sheet has closed once no add button is left, and a single badge in the sticky footer
        // shows the cart holds something; without this wait the next Add could open a product
        // before the cart has taken the last one.
        shop.WaitForAssertion(() => Assert.True(shop.FindAll(".add-to-cart").Count == 0 && shop.FindAll(".sticky-footer .badge").Count == 1), Wait);
    }





    /// <summary>Submits the checkout form through the button with the given text.</summary>
    internal static void Pay(IRenderedComponent<Index> shop, string button)
    {
        // The whole trimmed text must match, so a button whose text merely contains the given one
        // is not pressed.
        shop.Click("button", b => b.TextContent.Trim() == button);
    }

    internal static OrderView WaitForStoredOrder(ShopPage page, IRenderedComponent<Index> shop)
    {
        var navigation = page.Services.GetRequiredService<Microsoft.AspNetCore.Components.NavigationManager>();
        // The order page's address carries the guid, which is the only link from the page back to
        // the stored order.
        shop.WaitForAssertion(() => Assert.Contains("/orders/", navigation.Uri), Wait);
        // The last path segment is the guid, e.g. /orders/abc gives abc.
        var guid = navigation.Uri.Split('/').Last();
        // The list is read under a lock on itself, and Single throws if the order is missing or
        // stored twice.
        lock (page.Get<BackendStore>().Orders)
            return page.Get<BackendStore>().Orders.Single(o => o.Order.OrderGuid == guid).Order;
    }

    [Fact]
    public void DeliveryByPostalCodeWithToppingsPaidInCashEndsOnTheOrderPage()
    {
        using var page = new ShopPage(_factory);
        var shop = Open(page, "Domicilio");
        // The postal code sets the minimum and shipping the title cards then show; the number of
        // diners is the next step.
        shop.Click("28002");
        shop.Click("2 comensal");
        Assert.Contains("Código postal: 28002 Pedido mínimo 15,00 € - Envío 4", shop.Find(".title-cards").Text());

        shop.Click("article", a => a.TextContent.Contains("Hamburguesa clásica"));
        // Adding before the mandatory option is chosen must be refused with a message instead of
        // adding the product.
        shop.Click(".add-to-cart", _ => true);
        Assert.Contains("Elige una opción para todos los obligatorios.", shop.Markup);
        // The second radio answers the mandatory question, the first topping's plus adds one
        // extra, and the amount selector's plus makes two units, which the button then prices at
        // 23,00 €.
        shop.Retry(() => shop.FindAll("input[type=radio]")[1].Change(true));
        shop.Retry(() => shop.FindAll(".topping-plus")[0].Click());
        shop.Click(".amount-selector .plus", _ => true);
        Assert.Contains("Añadir 23,00 €", shop.Find(".add-to-cart").TextContent);
        Added(shop);

        shop.OpenCart();
        Assert.Contains("Hamburguesa clásica", shop.Find("#cart").TextContent);
        Assert.Contains("1x Envase", shop.Find("#cart").TextContent);
        Assert.Contains("Total", shop.Find("#cart").TextContent);
        // The same total is checked again on the stored order, so the page and the backend must
        // reach the same sum.
        Assert.Contains("25,70 €", shop.Find("#cart .resume-total").TextContent);
        shop.Click("Siguiente");
        shop.Click("20:00");
        shop.Fill("Name", "Marta Ruiz");
        shop.Fill("Line1", "Calle Luna 5");
        shop.Fill("Town", "Madrid");
        shop.Fill("Mail", "marta@example.com");
        shop.Fill("Phone", "600 111 222");
        Pay(shop, "Pagar en la entrega");
        // Paying on delivery asks how; cash is what the stored pay method and payment type are
        // then checked against.
        shop.Click("Pagar en efectivo");

        var order = WaitForStoredOrder(page, shop);
        Assert.Equal(DeliveryMethods.Delivery, order.DeliveryMethodSelected);
        Assert.Equal((PayMethodsEnum.CashPayment, PaymentTypeEnum.Cash), (order.PayMethodSelected, order.PaymentTypeEnum));
        Assert.Equal(("28002", "Marta Ruiz", 2), (order.DeliveryAddress.PostalCode, order.Name, order.NumberDiners));
        // The 20:00 slot chosen above arrives as the hour of HourDateTime.
        Assert.Equal(20, order.HourDateTime.Hour);
        // The chosen option and the added topping are both stored as toppings of the single line,
        // in this order.
        Assert.Equal(new[] { "Queso", "Al punto" }, order.OrderLines.Single().Toppings.Select(t => t.Name));
        Assert.Equal(25.7m, order.GetTotalPriceWithShippingCosts());
    }

    [Fact]
    public void TakeAwayAsSoonAsPossibleWithTheCardTerminal()
    {
        using var page = new ShopPage(_factory);
        var shop = Open(page, "Recoger");
        shop.Click("1 comensal");
        Add(shop, "Patatas bravas", more: 1);
        shop.OpenCart();
        shop.Click("Siguiente");
        shop.Click("21:30");
        // Take-away needs no address, so the customer form must not ask for one; the three fields
        // filled below are all it needs.
        Assert.DoesNotContain("Dirección", shop.Find("#customer-data").TextContent);
        shop.Fill("Name", "Pedro Gil");
        shop.Fill("Mail", "pedro@example.com");
        shop.Fill("Phone", "611222333");
        Pay(shop, "Pagar en la entrega");
        // Card at the door is stored as the DataPhone payment type.
        shop.Click("Pagar con tarjeta");

        var order = WaitForStoredOrder(page, shop);
        Assert.Equal((DeliveryMethods.TakeAway, PaymentTypeEnum.DataPhone), (order.DeliveryMethodSelected, order.PaymentTypeEnum));
        Assert.Equal(11m, order.GetTotalPriceWithShippingCosts());
    }

    [Fact]
    public void AtATableTheOrderGoesStraightToTheLastStepWithTheTablesPrices()
    {
        using var page = new ShopPage(_factory);
        var shop = Open(page, "Tomar en local");
        // At a table the sale location is picked instead of an address, and it is stored with its
        // id, name and sale centre.
        shop.Click("Mesa 2");
        shop.Click("3 comensal");
        Add(shop, "Agua");
        Add(shop, "Cerveza");
        shop.OpenCart();
        shop.Click("Siguiente");
        // Siguiente skips the hour choice and lands straight on the closing step.
        Assert.Contains("TERMINANDO PEDIDO...", shop.Markup);
        // The e-mail is optional here: one typed and cleared again does not stop the order.
        shop.Fill("Mail", "a");
        shop.Fill("Mail", "");
        Pay(shop, "Pagar después");

        var order = WaitForStoredOrder(page, shop);
        Assert.Equal(DeliveryMethods.InLocal, order.DeliveryMethodSelected);
        Assert.Equal((2, "Mesa 2", "Salón"), (order.OrderSaleLocationView.IdSaleLocation, order.OrderSaleLocationView.Name, order.OrderSaleLocationView.NameSaleCenter));
        Assert.Equal(4.5m, order.GetTotalPriceWithShippingCosts());
    }

    [Fact]
    public void CartEditsRecomputePromotionsAndAskBeforeRemovingALine()
    {
        using var page = new ShopPage(_factory);
        var shop = Open(page, "Recoger");
        shop.Click("1 comensal");
        // more: 2 gives three units; at 2,20 € each, as the quantity test below prices them, the
        // 3x2 promotion charges for two of them, 4,40 €.
        Add(shop, "Refresco", more: 2);
        shop.OpenCart();
        Assert.Contains("3x2 en bebidas", shop.Find("#cart").TextContent);
        Assert.Contains("4,40 €", shop.Find("#cart .resume-total").TextContent);

        // The promotion split the line into units, so "-" on one of them asks before removing it.
        shop.Click("#cart [blazor\\:onclick]", e => e.QuerySelector(".fa-minus") != null);
        Assert.Contains("¿Estás seguro de que quieres quitar Refresco?", shop.Markup);
        // Two units remain, which no longer make a 3x2 but still cost 2 × 2,20 = 4,40 €, so the
        // total does not move.
        shop.Click("Sí");
        Assert.DoesNotContain("3x2 en bebidas", shop.Find("#cart").TextContent);
        Assert.Contains("4,40 €", shop.Find("#cart .resume-total").TextContent);
        // Adding one back gives three units and the promotion again, for the same 4,40 €.
        shop.Click("#cart [blazor\\:onclick]", e => e.QuerySelector(".fa-plus") != null);
        Assert.Contains("3x2 en bebidas", shop.Find("#cart").TextContent);
        Assert.Contains("4,40 €", shop.Find("#cart .resume-total").TextContent);
    }

    [Fact]
    public void AQuantityTypedIntoTheProductIsTheOneAdded()
    {
        using var page = new ShopPage(_factory);
        var shop = Open(page, "Recoger");
        shop.Click("1 comensal");
        shop.Click("article", a => a.QuerySelector(".article-title").TextContent.Trim().EndsWith("Refresco"));
        // A typed quantity must count like the plus clicks: 3 × 2,20 € = 6,60 € on the button.
        shop.Retry(() => shop.Find(".amount-selector input").Change("3"));
        Assert.Contains("Añadir 6,60 €", shop.Find(".add-to-cart").TextContent);
        Added(shop);
        shop.OpenCart();
        Assert.Contains("3x2 en bebidas", shop.Find("#cart").TextContent);
    }

    [Fact]
    public async Task CouponsPercentFixedWrongAndEmpty()
    {
        using var page = new ShopPage(_factory);
        var shop = Open(page, "Recoger");
        shop.Click("1 comensal");
        Add(shop, "Pizza barbacoa");
        shop.OpenCart();

        // Each code is checked to the end before the next is typed, as the backend's answer comes later.
        async Task Apply(string code)
        {
            shop.Retry(() => shop.Find("#cart input[type=text]").Change(code));
            // ClickAsync is awaited so the handler, including the backend's check of the coupon,
            // runs to its end; the Click helper returns as soon as the page can be acted on again.
            await shop.FindAll("button").Single(b => b.TextContent.Trim() == "Aplicar Cupón").ClickAsync(new());
        }

        // An empty code and an unknown one must both give the invalid message.
        await Apply("");
        Assert.Contains("El cupón no es válido", shop.Markup);
        await Apply("NOVALE");
        Assert.Contains("El cupón no es válido", shop.Markup);
        await Apply("pepa10");
        // The percent coupon's answer arrives after the click, hence the wait; the invalid message
        // left by the codes before it must then be gone.
        shop.WaitForAssertion(() => Assert.Contains("10 % de descuento aplicado", shop.Markup), Wait);
        Assert.DoesNotContain("El cupón no es válido", shop.Markup);
        Assert.Contains("10,55 €", shop.Find("#cart .resume-total").TextContent);
        // The fixed-amount coupon is applied to the same cart, and the total is read again once
        // its message appears.
        await Apply("MENOS5");
        shop.WaitForAssertion(() => Assert.Contains("5 € de descuento aplicados", shop.Markup), Wait);
        Assert.Contains("6,70 €", shop.Find("#cart .resume-total").TextContent);
    }

    [Fact]
    public void FormValidationAndTheMinimumStopTheOrder()
    {
        using var page = new ShopPage(_factory);
        var shop = Open(page, "Domicilio");
        shop.Click("28001");
        shop.Click("1 comensal");
        Add(shop, "Agua");
        shop.OpenCart();
        // With only the small product the cart is below the postal code's minimum, so the footer
        // shows the minimum in place of the next step; pressing it leaves the cart, as the next
        // Add needs the product list.
        Assert.Contains("Pedido mínimo 10,00 €", shop.Find("#cart .modal-footer").TextContent);
        shop.Click("Pedido mínimo 10,00 €");
        Add(shop, "Pizza margarita");
        shop.OpenCart();
        shop.Click("Siguiente");
        shop.Click("22:00");
        // An invalid mail, a too-short phone and an empty name and street are left together so
        // that every message shows at once.
        shop.Fill("Mail", "no-es-correo");
        shop.Fill("Phone", "12");
        Pay(shop, "Pagar en la entrega");

        var messages = shop.FindAll(".validation-message").Select(m => m.TextContent).ToList();
        Assert.Contains("Introduce tu nombre", messages);
        Assert.Contains("Introduce la calle y el número", messages);
        Assert.Contains("El correo electrónico no es válido", messages);
        Assert.Contains("El número de teléfono no es válido", messages);
        // The store is read under its lock to prove that no order with the invalid mail was sent.
        lock (page.Get<BackendStore>().Orders)
            Assert.DoesNotContain(page.Get<BackendStore>().Orders, o => o.Order.Mail == "no-es-correo");
    }
}

/// <summary>
/// Orders for today at the stopped clock's noon, which ShopTests avoids by always ordering for
/// tomorrow.
/// </summary>
public class ShopAtNoonTests : IClassFixture<ShopFactory>
{
    private readonly ShopFactory _factory;

    public ShopAtNoonTests(ShopFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public void AsSoonAsPossibleTakesTheFirstFreeSlotAfterTheCookingTime()
    {
        using var page = new ShopPage(_factory);
        var shop = page.Render<Index>();
        shop.Click("Hoy lun 07/01");
        shop.Click("Recoger");
        shop.Click("1 comensal");
        ShopTests.Add(shop, "Pizza margarita");
        shop.OpenCart();
        shop.Click("Siguiente");
        // The noon slot is not offered, as the cooking time has not passed by then.
        Assert.DoesNotContain(shop.FindAll("#choose-service li"), li => li.TextContent.Trim() == "12:00");
        shop.Click("lo antes posible");
        shop.Fill("Name", "Eva");
        shop.Fill("Mail", "eva@example.com");
        shop.Fill("Phone", "622333444");
        ShopTests.Pay(shop, "Pagar en la entrega");
        shop.Click("Pagar en efectivo");

        var order = ShopTests.WaitForStoredOrder(page, shop);
        Assert.True(order.IsASAP);
        // The expected time is in the restaurant's local time: the clock stands at noon there, and
        // the first free slot comes half an hour later.
        Assert.Equal(new DateTime(2030, 1, 7, 12, 30, 0), order.HourDateTime);
    }
}
