/*
 * Runs the shop with the backend in zone mode, where a delivery address is chosen from the map's
 * suggestions and must fall inside a polygon zone whose terms then apply. The map's JavaScript is
 * answered through bUnit: Page resolves containsLocation with a point-in-polygon test on the last
 * polygon the page sent, and Pick hands a seeded address to the autocomplete component as a place
 * object. The tests go from a picked address to the stored order and cover addresses without a
 * number or outside every zone, company links, saved addresses and the drawing of the zones.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using PeltaLin.Backend;
using PeltaLin.Client.Pages;
using PeltaLin.Client.Pages.Components;
using PeltaLin.Shared;
using PeltaLin.Shared.ShopClient;
using PeltaLin.UserIdentity;
using Index = PeltaLin.Client.Pages.Index;

namespace PeltaLin.Tests;

/// <summary>The program with the backend started in zone mode (Backend:PolygonZones=true).</summary>
public class ZoneShopFactory() : SettingShopFactory("Backend:PolygonZones", "true");

/// <summary>
/// Delivery by zones: the guest picks an address from the map's suggestions and the shop takes the
/// terms of the zone it falls in.
/// </summary>
public class ZoneTests : IClassFixture<ZoneShopFactory>
{
    private readonly ZoneShopFactory _factory;

    public ZoneTests(ZoneShopFactory factory)
    {
        _factory = factory;
    }

    /// <summary>
    /// A page whose browser answers containsLocation as the map would: whether the point lies in
    /// the polygon that createNewPolygon was last given.
    /// </summary>
    private ShopPage Page()
    {
        var page = new ShopPage(_factory);
        // The module's calls are recorded, so the polygon the page last passed to createNewPolygon
        // can be read back when containsLocation is asked.
        var polygons = page.JSInterop.SetupModule("./Pages/Components/GoogleMapAutocomplete.razor.js");
        // The lambda is this setup's matcher: calls for which it returns true get the result true,
        // and in loose mode the others get false, so the setup as a whole answers whether the
        // point is inside.
        page.JSInterop.Setup<bool>("google.maps.geometry.poly.containsLocation", invocation =>
        {
            var point = JsonSerializer.SerializeToElement(invocation.Arguments[0]);
            // The polygon arrives as a JSON string of rings, each a list of points.
            var paths = JsonSerializer.Deserialize<List<List<LatLng>>>((string)polygons.Invocations["createNewPolygon"].Last().Arguments[0]);
            var (lat, lng) = (point.GetProperty("lat").GetDecimal(), point.GetProperty("lng").GetDecimal());
            var inside = false;
            // Even-odd ray casting: the edge from j to i toggles the result when it straddles the
            // point's latitude and the point lies west of where the edge crosses that latitude,
            // and straddling rules out a zero divisor. Example: for the square with corners at 0
            // and 2 on both axes, the point (1, 1) crosses only the edge at longitude 2, one
            // toggle, inside; the point (1, 3) crosses none, outside. Rings are counted together,
            // so a point in two overlapping rings comes out outside.
            foreach (var p in paths)
                for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
                    if ((p[i].Lat > lat) != (p[j].Lat > lat) && lng < (p[j].Lng - p[i].Lng) * (lat - p[i].Lat) / (p[j].Lat - p[i].Lat) + p[i].Lng)
                        inside = !inside;
            return inside;
        }).SetResult(true);
        return page;
    }

    /// <summary>Picks a seeded address from the suggestions, as the map module hands it on.</summary>
    private static void Pick(ShopPage page, IRenderedComponent<IComponent> shop, string address)
    {
        // For an address with no number the interpolation leaves a trailing space that Trim
        // removes, so the route alone matches it; Single needs exactly one seeded match.
        var a = page.Get<BackendStore>().Seed.MapAddresses.Single(a => $"{a.Route} {a.StreetNumber}".Trim() == address);
        // Only fields that are present become components, so an address with no number reaches the
        // page without a street_number entry.
        var components = new[] { (a.Route, "route"), (a.StreetNumber, "street_number"), (a.Locality, "locality"), (a.PostalCode, "postal_code") }
            .Where(c => c.Item1 != null).Select(c => (JsonNode)new JsonObject { ["long_name"] = c.Item1, ["types"] = new JsonArray(c.Item2) });
        var place = new JsonObject
        {
            ["address_components"] = new JsonArray(components.ToArray()),
            ["geometry"] = new JsonObject { ["location"] = new JsonObject { ["lat"] = a.Lat, ["lng"] = a.Lng } }
        };
        var input = shop.WaitForComponent<GoogleMapAutocomplete>();
        // The callback runs on the renderer's dispatcher, as a call from the module would, and is
        // waited on so the page has taken the place before the test moves on.
        shop.InvokeAsync(() => input.Instance.OnPlaceChangedCallback(place)).GetAwaiter().GetResult();
    }

    [Fact]
    public void OrderToAMapAddressInsideAZoneEndsOnTheOrderPageWithThatZonesShipping()
    {
        using var page = Page();
        var shop = ShopTests.Open(page, "Domicilio");
        Pick(page, shop, "Calle de Narváez 15");
        shop.Click("Siguiente");
        shop.Click("1 comensal");
        // The zone the picked point falls in sets the minimum and shipping shown here and later
        // stored with the order.
        Assert.Contains("Calle de Narváez, 15, 28009 Pedido mínimo 15,00 € - Envío 4", shop.Find(".title-cards").Text());
        ShopTests.Add(shop, "Hamburguesa vegana");
        ShopTests.Add(shop, "Ensalada mixta");
        shop.OpenCart();
        shop.Click("Siguiente");
        shop.Click("21:00");
        shop.Fill("Name", "Lucía Prado");
        shop.Fill("Mail", "lucia@example.com");
        shop.Fill("Phone", "600123456");
        ShopTests.Pay(shop, "Pagar en la entrega");
        shop.Click("Pagar en efectivo");

        var order = ShopTests.WaitForStoredOrder(page, shop);
        // Zone id and shipping come from the zone the point fell in, not from a postal code as in
        // the shop without zones.
        Assert.Equal((3, 4m), (order.PolygonZoneId, order.ShippingCosts));
        Assert.Equal(("Calle de Narváez, 15", "28009", "Madrid"), (order.DeliveryAddress.Line1, order.DeliveryAddress.PostalCode, order.DeliveryAddress.Town));
    }

    [Fact]
    public void TheAddressMustHaveANumberAndFallInAZoneAndTheHighestPriorityZoneWins()
    {
        using var page = Page();
        var shop = ShopTests.Open(page, "Domicilio");
        // A route without a number is refused before any zone check.
        Pick(page, shop, "Calle de Toledo");
        shop.WaitForAssertion(() => Assert.Contains("Introduzca el número", shop.Find("#address-autocomplete").TextContent), ShopPage.Wait);
        Pick(page, shop, "Calle de Bravo Murillo 200");
        // An address outside every zone is refused, and the next step is not offered.
        shop.WaitForAssertion(() => Assert.Contains("Dirección fuera de la zona", shop.Find("#address-autocomplete").TextContent), ShopPage.Wait);
        Assert.DoesNotContain("Siguiente", shop.Find("#address-autocomplete").TextContent);

        // Calle Mayor lies in Centro only; Calle de Alcalá 20 in Centro and in Sol, which has the higher priority.
        Pick(page, shop, "Calle Mayor 12");
        shop.Click("Siguiente");
        shop.Click("1 comensal");
        Assert.Contains("Pedido mínimo 12,00 € - Envío 3", shop.Find(".title-cards").Text());
        // The delivery-method card goes back to the service choice so that a second address can be
        // picked.
        shop.Click(".title-card-deliverymethod span", _ => true);
        shop.Click("Domicilio");
        Pick(page, shop, "Calle de Alcalá 20");
        shop.Click("Siguiente");
        shop.Click("1 comensal");
        // The higher-priority zone's terms include its free-shipping threshold, which the first
        // zone's card did not show.
        Assert.Contains("Calle de Alcalá, 20, 28014 Pedido mínimo 8,00 € - Envío 1,5 - GRATIS desde 20,00 €", shop.Find(".title-cards").Text());
    }

    [Fact]
    public void CompanyLinkDeliversToTheCompanyWithItsZonesAmounts()
    {
        using var page = Page();
        // A company link passes the company's guid; its address and zone come from the seed, so
        // the page asks for no address.
        var shop = page.Render<Index>(p => p.Add(i => i.BusinessDataGuid, "c1a7e2b4-3d5f-4a6b-8c9d-0e1f2a3b4c5d"));
        shop.WaitForAssertion(() => Assert.Contains("Calle Luna 20, 28002 Pedido mínimo 12,00 € - Envío 3", shop.Find(".title-cards").Text()), ShopPage.Wait);
        Assert.Empty(shop.FindAll("#address-autocomplete"));
        ShopTests.Add(shop, "Hamburguesa vegana");
        ShopTests.Add(shop, "Ensalada mixta");
        shop.OpenCart();
        shop.Click("Siguiente");
        // The last offered slot is taken so the test does not rely on a particular hour.
        shop.Click(shop.FindAll("#choose-service li").Last().TextContent.Trim());
        shop.Fill("Name", "Jaime");
        shop.Fill("Mail", "jaime@example.com");
        shop.Fill("Phone", "655000111");
        ShopTests.Pay(shop, "Pagar en la entrega");
        shop.Click("Pagar en efectivo");

        var order = ShopTests.WaitForStoredOrder(page, shop);
        Assert.Equal((1, 3m, "Calle Luna 20"), (order.PolygonZoneId, order.ShippingCosts, order.DeliveryAddress.Line1));
        Assert.Equal(1, order.OrderBusinessDataView.BusinessDataId);
    }

    [Fact]
    public void CompanyLinkWithoutCoordinatesAsksForTheAddress()
    {
        using var page = Page();
        var guid = Guid.NewGuid().ToString();
        // The added company has no coordinates, and its fresh guid keeps it apart from the others
        // in the seed, which all tests on this fixture share.
        page.Get<BackendStore>().Seed.BusinessData.Add(new SeedBusinessData { Guid = guid, Id = 2, Name = "Sin Mapa S.L.", Line1 = "Calle Luna 22", PostalCode = "28002", Town = "Madrid" });
        var shop = page.Render<Index>(p => p.Add(i => i.BusinessDataGuid, guid));
        // Without a point no zone can contain the address, so the page asks for one and reports it
        // as outside.
        shop.WaitForAssertion(() => Assert.Contains("Dirección fuera de la zona", shop.Find("#address-autocomplete").TextContent), ShopPage.Wait);
    }

    [Fact]
    public async Task AnAddressSavedThroughTheMapIsOfferedAtCheckoutWithItsZone()
    {
        var client = _factory.CreateClient();
        // A fresh mail on each run, since the fixture's backend keeps its users between tests.
        var email = $"{Guid.NewGuid():N}@example.com";
        await client.PostAsJsonAsync("api/Accounts/Register", new ShopRegisterModel { Name = "Luis", Email = email, Password = "secreta1", ConfirmPassword = "secreta1" });
        var login = await client.PostAsJsonAsync("api/Accounts/Login", new ShopLoginModel { Email = email, Password = "secreta1" });
        var token = (await login.Content.ReadFromJsonAsync<ShopLoginResult>()).Token;
        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
        // This first address is saved through the API without coordinates.
        await client.PostAsJsonAsync("api/ClientAddress", new ClientAddress { AddressAlia = "Casa", Line1 = "Calle Sol, 8", Town = "Madrid", PostalCode = "28001", ContactName = "Luis", Phone = "600999888" });
        using var page = Page();
        // The token the page reads from local storage signs it in as the same user.
        page.JSInterop.Setup<string>("localStorage.getItem", "authToken").SetResult(token);

        // Rendering through AuthorizeRouteView applies the page's authorization, which rendering
        // the page on its own would skip.
        var addresses = page.Render<AuthorizeRouteView>(p => p.Add(r => r.RouteData, new RouteData(typeof(MyAddress), new Dictionary<string, object>())));
        addresses.WaitForAssertion(() => Assert.Contains("Calle Sol, 8", addresses.Markup), ShopPage.Wait);
        addresses.Click("AÑADIR DIRECCIÓN");
        Pick(page, addresses, "Calle de Bravo Murillo 200");
        addresses.WaitForAssertion(() => Assert.Contains("Dirección fuera de la zona", addresses.Markup), ShopPage.Wait);
        Pick(page, addresses, "Calle de Alcalá 60");
        addresses.Click("Siguiente");
        // Inputs are found by their position in the new-address form, so the first, sixth and
        // seventh are the ones given the alias, contact name and phone.
        foreach (var (index, value) in new[] { (0, "Trabajo"), (5, "Luis"), (6, "611222333") })
            addresses.Retry(() => addresses.FindAll("#new-address input")[index].Change(value));
        addresses.Find("form").Submit();
        var user = page.Get<BackendStore>().Seed.Users.Single(u => u.Email == email);
        // The seeded user object is read directly, so the wait ends once the backend has added the
        // second address to it.
        addresses.WaitForAssertion(() => Assert.Equal(2, user.Addresses.Count), ShopPage.Wait);
        // The coordinates come from the picked place, so an address saved through the map keeps
        // its point.
        Assert.Equal(("Calle de Alcalá, 60", 40.419m), (user.Addresses[1].Line1, user.Addresses[1].Coordinates.Lat));

        // Only addresses with a point are offered in zone mode.
        var shop = ShopTests.Open(page, "Domicilio");
        shop.WaitForAssertion(() => Assert.Contains("Trabajo", shop.Find("#address-autocomplete").TextContent), ShopPage.Wait);
        Assert.DoesNotContain("Casa", shop.Find("#address-autocomplete").TextContent);
        shop.Click("Trabajo");
        shop.Click("1 comensal");
        Assert.Contains("Calle de Alcalá, 60, 28014 Pedido mínimo 8,00 € - Envío 1,5", shop.Find(".title-cards").Text());
    }

    [Fact]
    public void PolygonInfoDrawsTheSeededZonesWithTheirTerms()
    {
        using var page = Page();
        var map = page.JSInterop.SetupModule("./Pages/Components/GooglePolygonMaps.razor.js");
        page.Render<GooglePolygonMaps>();

        // The page draws after its first render and does not render again.
        Assert.True(SpinWait.SpinUntil(() => map.Invocations["addPolygonArray"].Count == 3, ShopPage.Wait));
        // The first argument of initPolygonMap is the map's box, given by its south-west and
        // north-east corners.
        var box = JsonSerializer.SerializeToElement(map.Invocations["initPolygonMap"].Single().Arguments[0]);
        Assert.Equal((40.405m, -3.725m, 40.425m, -3.672m), (box.GetProperty("swLat").GetDecimal(), box.GetProperty("swLng").GetDecimal(), box.GetProperty("neLat").GetDecimal(), box.GetProperty("neLng").GetDecimal()));
        var labels = map.Invocations["addPolygonArray"].Select(i => (string)i.Arguments[2]).ToList();
        // Each label starts with "Name: X,", so the part before the first comma with the prefix
        // cut off is the name, e.g. "Name: Sol, …" gives Sol; the decimal commas in the amounts
        // come after it.
        Assert.Equal(new[] { "Retiro", "Centro", "Sol" }, labels.Select(l => l.Split(',')[0]["Name: ".Length..]));
        Assert.Equal("Name: Sol, DeliveryCost:1,5, FreeFrom:20, MinAmount: 8, Warning: Reparto en bici, Priority: 2", labels[2]);
        // The second argument is the zone's rings as JSON, here beginning with the first point of
        // the third zone drawn.
        Assert.StartsWith("[[{\"Lat\":40.414,\"Lng\":-3.702}", (string)map.Invocations["addPolygonArray"][2].Arguments[1]);
    }
}
