/*
 * Renders the public website pages with bUnit and checks the contact details, delivery zones,
 * weekly schedule and the three buttons that lead to ordering, booking and the menu. The second
 * test first fills the component state store with the backend's own answers, so the SEO page can
 * show its data from that state, as it would after prerendering.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Pages;

namespace PeltaLin.Tests;

public class WebsiteTests : IClassFixture<ShopFactory>
{
    private readonly ShopFactory _factory;

    public WebsiteTests(ShopFactory factory)
    {
        _factory = factory;
    }

    [Theory]
    [InlineData(typeof(Web), "Lunes")]
    [InlineData(typeof(SEOIndex), "Domingo")]
    public void WebsitePageShowsContactZonesHoursAndButtonsToOrderBookAndSeeTheMenu(Type pageType, string firstDay)
    {
        using var page = new ShopPage(_factory);
        // The page type comes from the theory data, so it is opened through a render fragment
        // instead of the generic Render<T>.
        var web = page.Render(b => { b.OpenComponent(0, pageType); b.CloseComponent(); });
        // Waiting for the phone gives the backend time to answer before the checks below, which do
        // not wait.
        web.WaitForAssertion(() => Assert.Contains("910 000 000", web.Markup), TimeSpan.FromSeconds(10));

        var info = web.Find(".website-info").TextContent;
        Assert.Contains("Teléfono de contacto: 910 000 000", info);
        Assert.Contains("Dirección del local: Calle Mayor 12, 28001, Madrid, (Madrid, España)", info);
        Assert.Contains("28001, 28002, 28003", info);
        // The first .schedule-day element is skipped, leaving the seven days; which day comes
        // first is what differs between the two pages.
        var days = web.FindAll(".schedule-day").Select(d => d.TextContent).Skip(1).ToList();
        Assert.Equal(7, days.Count);
        Assert.Equal(firstDay, days[0]);
        Assert.Equal(7, web.FindAll(".schedule-hour span").Count(s => s.TextContent == "00:00 - 23:59"));

        var navigation = page.Services.GetRequiredService<NavigationManager>();
        foreach (var (button, address) in new[] { ("Hacer un pedido", "/"), ("Reservar mesa", "/reservation"), ("Ver menú", "/menu") })
        {
            web.Click(".title-card", c => c.TextContent.Trim() == button);
            Assert.Equal("http://localhost" + address, navigation.Uri);
        }
    }

    [Fact]
    public async Task SeoPageShowsItsPrerenderedDataWhileItsMetadataIsAskedFor()
    {
        using var page = new ShopPage(_factory);
        var client = page.Get<HttpClientHelper>().GetClient();
        var persisted = new Dictionary<string, byte[]>
        {
            ["rConfig"] = await client.GetByteArrayAsync("Restaurant/GetRestaurantOptions"),
            ["restaurant"] = await client.GetByteArrayAsync("Restaurant/GetWebsiteRestaurantInfo"),
            ["rConfigResponse"] = await client.GetByteArrayAsync("Restaurant/GetRestaurantConfig"),
            ["rSchedule"] = await client.GetByteArrayAsync("Restaurant/GetWebsitePlatformSchedules"),
            ["social"] = await client.GetByteArrayAsync("Restaurant/GetSocialMedia")
        };
        // The keys must be the ones the SEO page takes its state from, and each value is the body
        // the backend returns for that data.
        await page.Services.GetRequiredService<ComponentStatePersistenceManager>().RestoreStateAsync(new PersistedState(persisted));

        var seo = page.Render<SEOIndex>();
        // This is found without waiting, so the info must come from the restored state in the
        // first render and not from a later backend call.
        Assert.Contains("Teléfono de contacto: 910 000 000", seo.Find(".website-info").TextContent);
    }
}

/// <summary>What the prerendering pass left for the interactive one.</summary>
internal class PersistedState(IDictionary<string, byte[]> state) : IPersistentComponentStateStore
{
    public Task<IDictionary<string, byte[]>> GetPersistedStateAsync() => Task.FromResult(state);

    /// <summary>
    /// Nothing written back is needed here, so it is dropped.
    /// </summary>
    public Task PersistStateAsync(IReadOnlyDictionary<string, byte[]> state) => Task.CompletedTask;
}
