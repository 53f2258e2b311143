/*
 * Fetches whole pages over HTTP from the in-memory server and checks the raw HTML. It covers the
 * layout's title, description, theme colour and loading placeholder, the icon stylesheet the host
 * page links with the icon classes the cart buttons use, and the not-found text, which must also
 * sit inside the layout.
 */
namespace PeltaLin.Tests;

public class ShellTests : IClassFixture<ShopFactory>
{
    private readonly ShopFactory _factory;

    public ShellTests(ShopFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public async Task PageIsServedInsideTheLayoutWithTheSeededHeadAndTheme()
    {
        // Razor encodes apostrophes as &#x27;, so they are turned back before looking for the
        // signed-out text.
        var html = (await _factory.CreateClient().GetStringAsync("/TestAuthorization")).Replace("&#x27;", "'");

        Assert.Contains("<title>Casa Pepa - Pide online</title>", html);
        Assert.Contains("Cocina casera a domicilio, para recoger o en el local.", html);
        Assert.Contains("--primary-bg-color: #b3261e;", html);
        Assert.Contains("You're not signed in.", html);
        Assert.Contains("id=\"initLoadingDiv\"", html);
    }

    [Fact]
    public async Task HostPageLinksTheIconStylesheetThatIsServed()
    {
        var client = _factory.CreateClient();
        var html = await client.GetStringAsync("/TestAuthorization");
        const string href = "_content/BootstrapBlazor.FontAwesome/css/font-awesome.min.css";

        Assert.Contains($"<link href=\"{href}\" rel=\"stylesheet\" />", html);
        // The link is only worth checking if the path resolves, so the stylesheet is fetched from
        // the same relative address and must define the minus and plus icons.
        var css = await client.GetStringAsync("/" + href);
        Assert.Contains(".fa-minus", css);
        Assert.Contains(".fa-plus", css);
    }

    [Fact]
    public async Task UnknownAddressShowsTheNotFoundMessageInsideTheLayout()
    {
        var html = await _factory.CreateClient().GetStringAsync("/no-such-page");

        Assert.Contains("Sorry, there's nothing at this address.", html.Replace("&#x27;", "'"));
        Assert.Contains("<title>Casa Pepa - Pide online</title>", html);
    }
}
