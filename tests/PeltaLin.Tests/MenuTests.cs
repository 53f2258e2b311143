/*
 * Renders the menu page with the default seed and with multi-brand turned on, and checks which
 * families, items, prices and details it lists. OpenMenu prepares the time service and waits for
 * the loading skeletons to go, and every test starts from it. In multi-brand mode no family shows
 * until a brand is picked, and changing brand brings the brand list back.
 */
using Bunit;
using Microsoft.AspNetCore.Hosting;
using PeltaLin.Client;
using PeltaLin.Client.Pages;

namespace PeltaLin.Tests;

public class MenuTests : IClassFixture<ShopFactory>
{
    private readonly ShopFactory _factory;

    public MenuTests(ShopFactory factory)
    {
        _factory = factory;
    }

    internal static async Task<IRenderedComponent<Menu>> OpenMenu(ShopPage page)
    {
        // Awaited before rendering, so the page never starts before this time service call has
        // completed.
        await page.Get<RestaurantTimeService>().UpdateIANA();
        var menu = page.Render<Menu>();
        // The page is ready once no .Skeleton placeholder remains; this waits up to 10 seconds.
        menu.WaitForAssertion(() => Assert.Empty(menu.FindAll(".Skeleton")), TimeSpan.FromSeconds(10));
        return menu;
    }

    [Fact]
    public async Task MenuListsTheFamiliesAtBasePriceAndOpensAnItemsDetail()
    {
        using var page = new ShopPage(_factory);
        var menu = await OpenMenu(page);

        // The families, in the order the page shows them.
        Assert.Equal(["Entrantes", "Hamburguesas", "Pizzas", "Bebidas", "Postres"], menu.FindAll(".family-name h2").Select(h => h.TextContent));
        var burger = menu.FindAll("article").Single(a => a.TextContent.Contains("Hamburguesa clásica"));
        // The listed price is the base price, without toppings, in Spanish number format.
        Assert.Equal("9,50 €", burger.QuerySelector(".article-price").TextContent);
        // Five language flags in the selector.
        Assert.Equal(5, menu.FindAll(".translate-selector img").Count);
        Assert.Contains("Envío gratis a partir de 30 €", menu.Find("section.banner").TextContent);

        menu.Click("article", a => a.TextContent.Contains("Hamburguesa clásica"));
        var detail = menu.Find("#article-detail").TextContent;
        // The detail lists allergens and the required meat-doneness choice with its options and
        // extras.
        foreach (var text in new[] { "Gluten", "Huevos", "Punto de la carne", "Obligatorio", "Al punto", "Bacon" })
            Assert.Contains(text, detail);
        // Cancel closes the detail without adding.
        menu.Click("#article-detail button.cancel-add-to-cart", _ => true);
        Assert.Empty(menu.FindAll("#article-detail"));
    }

    [Fact]
    public async Task MenuLeavesOutDisabledHiddenAndTpvOnlyFamiliesAndItems()
    {
        using var page = new ShopPage(_factory);
        var menu = await OpenMenu(page);

        var items = menu.FindAll("h4.article-title").Select(h => h.TextContent).ToList();
        Assert.Contains("Agua", items);
        // Each of these seed items must be left out, while "Agua" stays listed.
        foreach (var hidden in new[] { "Café solo", "Zumo natural", "Botella de vino", "Pincho de tortilla" })
            Assert.DoesNotContain(hidden, items);
        // The "Barra" family is left out as a whole.
        Assert.DoesNotContain("Barra", menu.FindAll(".family-name h2").Select(h => h.TextContent));
    }
}

/// <summary>The program started with <c>Backend:MultiBrand=true</c>.</summary>
public class MultiBrandShopFactory() : SettingShopFactory("Backend:MultiBrand", "true");

public class MenuBrandTests : IClassFixture<MultiBrandShopFactory>
{
    private readonly MultiBrandShopFactory _factory;

    public MenuBrandTests(MultiBrandShopFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public async Task BrandPickerShowsTheChosenBrandsFamiliesUntilItIsChanged()
    {
        using var page = new ShopPage(_factory);
        var menu = await MenuTests.OpenMenu(page);

        // Until a brand is picked, the prompt shows and no family is listed.
        Assert.Equal("Elige una de nuestras marcas", menu.Find("#brandMessage").TextContent);
        Assert.Empty(menu.FindAll(".family-name h2"));

        // Brand images are picked by position: the second shows only burgers and drinks. Retry
        // wraps each click.
        menu.Retry(() => menu.FindAll("article.brand-image")[1].Click());
        menu.WaitForAssertion(() => Assert.Equal(["Hamburguesas", "Bebidas"], menu.FindAll(".family-name h2").Select(h => h.TextContent)), ShopPage.Wait);

        menu.Retry(() => menu.Find("button.change-brand").Click());
        // Changing brand lists all three brands again; the third shows only pizzas and drinks.
        Assert.Equal(3, menu.FindAll("article.brand-image").Count);
        menu.Retry(() => menu.FindAll("article.brand-image")[2].Click());
        menu.WaitForAssertion(() => Assert.Equal(["Pizzas", "Bebidas"], menu.FindAll(".family-name h2").Select(h => h.TextContent)), ShopPage.Wait);
    }
}
