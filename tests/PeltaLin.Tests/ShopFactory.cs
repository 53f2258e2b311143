using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace PeltaLin.Tests;

/// <summary>
/// The program as Program.cs joins it; the only change is that the backend client reaches the
/// in-memory test server.
/// </summary>
public class ShopFactory : WebApplicationFactory<Program>
{
    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.ConfigureServices(services =>
            services.AddHttpClient("TemplateClient").ConfigurePrimaryHttpMessageHandler(() => Server.CreateHandler()));
    }
}

/// <summary>
/// The program started with one setting of the backend stand-in.
/// </summary>
public abstract class SettingShopFactory(string key, string value) : ShopFactory
{
    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        base.ConfigureWebHost(builder);
        builder.UseSetting(key, value);
    }
}
