/*
 * Renders the shop footer with the social links the backend returns, then opens each legal text
 * from it. The dialogs are opened one at a time, each closed through .close-button before the
 * next, and the texts checked are those of the seeded restaurant.
 */
using Bunit;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Shared;
using PeltaLin.Shared.View;
using System.Net.Http.Json;

namespace PeltaLin.Tests;

public class FooterTests : IClassFixture<ShopFactory>
{
    private readonly ShopFactory _factory;

    public FooterTests(ShopFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public async Task FooterLinksTheSocialPagesAndOpensTheRestaurantsLegalTexts()
    {
        using var page = new ShopPage(_factory);
        // The links come from the backend's Restaurant/GetSocialMedia route, so the footer shows
        // the seeded values.
        var social = await page.Get<HttpClientHelper>().GetClient().GetFromJsonAsync<SocialMediaUrlsView>("Restaurant/GetSocialMedia");
        var footer = page.Render<FooterSection>(p => p.Add(f => f.socialMediaUrlsView, social));

        Assert.Equal("https://instagram.example/casapepa", footer.Find("a.instagram").GetAttribute("href"));
        // No twitter link is rendered for the seed's social data.
        Assert.Empty(footer.FindAll("a.twitter"));

        footer.Click("span", s => s.TextContent == "Términos y condiciones");
        footer.WaitForAssertion(() => Assert.Contains("Casa Pepa Restauración S.L.", footer.Markup));
        footer.Click(".close-button", _ => true);
        // Closing removes the dialog's text from the markup, not only from view.
        Assert.DoesNotContain("Casa Pepa Restauración S.L.", footer.Markup);

        footer.Click("span", s => s.TextContent == "Política de privacidad");
        footer.WaitForAssertion(() => Assert.Contains("B12345678", footer.Markup));
        footer.Click(".close-button", _ => true);

        footer.Click("span", s => s.TextContent == "Política de cookies");
        // The cookie text is checked at once, without waiting.
        Assert.Contains("¿QUÉ SON LAS COOKIES?", footer.Markup);
    }
}
