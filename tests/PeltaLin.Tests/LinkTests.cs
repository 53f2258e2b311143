/*
 * Opens the shop's Index page with the parameters of its entry links (table QR, service, company
 * and staff links) and checks what each one preselects or stores. Each case uses a fresh ShopPage,
 * so a parameter set on one render does not carry into the next. The ordering cases reuse
 * ShopTests' helpers to add products, pay and read the stored order back. KitchenClosedTests then
 * runs the same page against a program started with the kitchen closed.
 */
using System.Net.Http.Json;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using PeltaLin.Backend;
using PeltaLin.Client.Helper;
using PeltaLin.Shared;
using Index = PeltaLin.Client.Pages.Index;

namespace PeltaLin.Tests;

/// <summary>
/// The links into the shop, staff orders for a customer.
/// </summary>
public class LinkTests : IClassFixture<ShopFactory>
{
    /// <summary>
    /// Company and restaurant keys passed as link parameters; the tests expect both to match seeded
    /// entries.
    /// </summary>
    private const string Company = "c1a7e2b4-3d5f-4a6b-8c9d-0e1f2a3b4c5d";
    private const string Restaurant = "7f3c2a9e-5b1d-4c8e-9a6f-2d4b8e1c0f35";
    private readonly ShopFactory _factory;

    public LinkTests(ShopFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public void TableQrLinkWithAProductSetsTheTableLocksTheServiceAndOpensTheProduct()
    {
        using var page = new ShopPage(_factory);
        // Table 2 and item 402, as a table's QR link passes them.
        var shop = page.Render<Index>(p => p.Add(i => i.saleLocationId, "2").Add(i => i.itemId, "402"));

        shop.WaitForAssertion(() => Assert.Contains("Mesa 2", shop.Find(".title-cards").TextContent), ShopPage.Wait);
        // The product's detail opens at once, its add button showing the price.
        Assert.Contains("Añadir 2,20 €", shop.Markup);
        ShopTests.Added(shop);
        // With the table set, clicking the header's service name does not open the service
        // chooser, and the order stays in-local.
        shop.Click(".title-card-deliverymethod span", _ => true);
        Assert.DoesNotContain("Elige un servicio", shop.Markup);
        Assert.Equal(DeliveryMethods.InLocal, page.Get<PeltaLin.Client.OrderState>().Order.DeliveryMethodSelected);
    }

    [Fact]
    public void ServiceLinksPreselectTakeAwayOrTheTableOrHideTheTable()
    {
        using var page = new ShopPage(_factory);
        // deliverymethods "1" preselects take-away once a day is picked, "2" asks for a table, and
        // a DisableSaleLocation value drops the in-local service.
        var takeAway = page.Render<Index>(p => p.Add(i => i.deliverymethods, "1"));
        // Tomorrow's day button, labelled with the restaurant clock's date in the "ddd dd/MM"
        // format the page shows.
        takeAway.Click(page.Get<PeltaLin.Client.RestaurantTimeService>().Now.AddDays(1).ToString("ddd dd/MM"));
        takeAway.WaitForAssertion(() => Assert.Contains("Recoger", takeAway.Find(".title-cards").TextContent), ShopPage.Wait);

        using var page2 = new ShopPage(_factory);
        var table = page2.Render<Index>(p => p.Add(i => i.deliverymethods, "2"));
        table.WaitForAssertion(() => Assert.Contains("Selecciona mesa", table.Markup), ShopPage.Wait);

        using var page3 = new ShopPage(_factory);
        var noTable = page3.Render<Index>(p => p.Add(i => i.DisableSaleLocation, "x"));
        noTable.Click(page3.Get<PeltaLin.Client.RestaurantTimeService>().Now.AddDays(1).ToString("ddd dd/MM"));
        Assert.Contains("Recoger", noTable.Find("#choose-service").TextContent);
        Assert.DoesNotContain("Tomar en local", noTable.Markup);
    }

    [Fact]
    public void UnknownTableOrCompanyFallsBackToTheDayList()
    {
        // An unknown table id and an unknown company key are tried in turn, each on its own page,
        // and both must fall back to choosing a day.
        foreach (var link in new Action<ComponentParameterCollectionBuilder<Index>>[] { p => p.Add(i => i.saleLocationId, "99"), p => p.Add(i => i.BusinessDataGuid, "unknown") })
        {
            using var page = new ShopPage(_factory);
            var shop = page.Render<Index>(link);
            shop.WaitForAssertion(() => Assert.Contains("Selecciona día", shop.Markup), ShopPage.Wait);
        }
    }

    [Fact]
    public void CompanyLinkDeliversToTheCompanyWithItsPostalCodesAmounts()
    {
        using var page = new ShopPage(_factory);
        var shop = page.Render<Index>(p => p.Add(i => i.BusinessDataGuid, Company));
        // The company's address and postal code fill the header, and the postal code's minimum and
        // shipping text apply to the delivery.
        shop.WaitForAssertion(() => Assert.Contains("Calle Luna 20, 28002", shop.Find(".title-cards").Text()), ShopPage.Wait);
        Assert.Contains("Pedido mínimo 15,00 € - Envío 4", shop.Find(".title-cards").Text());
        ShopTests.Add(shop, "Pizza barbacoa", more: 1);
        shop.OpenCart();
        shop.Click("Siguiente");
        // The last offered time is picked, whatever it is.
        shop.Click(shop.FindAll("#choose-service li").Last().TextContent.Trim());
        // The address line is locked to the company's address.
        Assert.True(shop.Find("#Line1").HasAttribute("disabled"));
        shop.Fill("Name", "Jaime");
        shop.Fill("Mail", "jaime@example.com");
        shop.Fill("Phone", "655000111");
        ShopTests.Pay(shop, "Pagar en la entrega");
        shop.Click("Pagar en efectivo");

        var order = ShopTests.WaitForStoredOrder(page, shop);
        Assert.Equal(("Calle Luna 20", "28002"), (order.DeliveryAddress.Line1, order.DeliveryAddress.PostalCode));
        // The order records the company's business data id and its delivery note for the mail.
        Assert.Equal((1, "Entrega en recepción, de 13:00 a 14:00"), (order.OrderBusinessDataView.BusinessDataId, order.OrderBusinessDataView.MailMessage));
        Assert.Equal(1m, order.ShippingCosts);
    }

    [Fact]
    public async Task StaffFindACustomerByPhoneAndSaveTheirOrder()
    {
        using var page = new ShopPage(_factory);
        var client = page.Get<HttpClientHelper>().GetClient();
        // A cash order made straight through the API creates the customer, with the phone written
        // with spaces.
        await client.PostAsJsonAsync("orders/InitiateCashpayment", new OrderView
        {
            DeliveryMethodSelected = DeliveryMethods.TakeAway, Name = "Rosa Vidal", Mail = "rosa@example.com", Phone = "699 123 456",
            OrderLines = { new OrderLineView { ItemId = 301, Name = "Pizza margarita", Price = 9, Quantity = 1 } }
        });
        // Looking the phone up with a random restaurant key finds nobody.
        Assert.Empty(await client.GetFromJsonAsync<List<ClientView>>($"Client/GetByPhone/699123456/{Guid.NewGuid()}"));

        // The restaurant key opens the staff customer search instead of the day list.
        var shop = page.Render<Index>(p => p.Add(i => i.RestaurantGuid, Restaurant));
        shop.WaitForAssertion(() => Assert.Contains("BUSCAR CLIENTE", shop.Markup), ShopPage.Wait);
        shop.Retry(() => shop.Find("#Phone").Change("600000000"));
        shop.Click("Buscar");
        shop.WaitForAssertion(() => Assert.Contains("CLIENTE NO ENCONTRADO", shop.Markup), ShopPage.Wait);
        // The search matches the phone typed without spaces against the one stored with spaces.
        shop.Retry(() => shop.Find("#Phone").Change("699123456"));
        shop.Click("Buscar");
        shop.WaitForAssertion(() => Assert.Contains("Rosa Vidal", shop.Markup), ShopPage.Wait);
        shop.Click("article", a => a.TextContent.Contains("Rosa Vidal"));
        // Staff then order for the found customer as a customer would: tomorrow, take-away, one
        // diner and 21:00, saving the order instead of paying for it.
        shop.Click(page.Get<PeltaLin.Client.RestaurantTimeService>().Now.AddDays(1).ToString("ddd dd/MM"));
        shop.Click("Recoger");
        shop.Click("1 comensal");
        ShopTests.Add(shop, "Pizza barbacoa");
        shop.OpenCart();
        shop.Click("Siguiente");
        shop.Click("21:00");
        ShopTests.Pay(shop, "Guardar pedido");
        shop.Click("Pagar en efectivo");

        var order = ShopTests.WaitForStoredOrder(page, shop);
        // The saved order carries the found customer's stored data, with the phone in its spaced
        // form as first given.
        Assert.Equal(("Rosa Vidal", "rosa@example.com", "699 123 456"), (order.Name, order.Mail, order.Phone));
        Assert.Equal(PayMethodsEnum.CashPayment, order.PayMethodSelected);
    }
}

/// <summary>
/// The program started with the kitchen closed.
/// </summary>
public class KitchenClosedFactory() : SettingShopFactory("Backend:KitchenClosed", "true");

public class KitchenClosedTests : IClassFixture<KitchenClosedFactory>
{
    private readonly KitchenClosedFactory _factory;

    public KitchenClosedTests(KitchenClosedFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public void ClosedKitchenShowsItsMessageTheUsualWeekAndTheMenu()
    {
        using var page = new ShopPage(_factory);
        var shop = page.Render<Index>();
        // With the kitchen closed, the page opens on its closing message.
        shop.WaitForAssertion(() => Assert.Contains("Hoy no abrimos: ¡te esperamos pronto!", shop.Markup), ShopPage.Wait);

        shop.Click("Ver horario");
        shop.WaitForAssertion(() => Assert.Contains("Horario habitual", shop.Markup), ShopPage.Wait);
        // The schedule is read from the last active modal.
        var schedule = shop.FindAll(".modal.active").Last().Text();
        Assert.Contains("PEDIDOS CERRADOS", schedule);
        // The usual week is still listed while orders are closed, e.g. Monday for all three
        // services all day.
        Assert.Contains("Lunes · Recoger en local · A domicilio · Pedido en mesa 00:00 - 23:59", schedule);

        shop.Click(".close-button", _ => true);
        shop.Click("Ver carta");
        // "Ver carta" leads to the /menu page.
        Assert.EndsWith("/menu", page.Services.GetRequiredService<NavigationManager>().Uri);
    }
}
