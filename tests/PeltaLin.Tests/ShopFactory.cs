using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace PeltaLin.Tests;

/// <summary>
/// The program as Program.cs joins it; the only changes are that the backend client reaches the
/// in-memory test server and that the restaurant's clock is stopped at noon on a Monday, so what
/// is open today does not hang on the time the tests run.
/// </summary>
public class ShopFactory : WebApplicationFactory<Program>
{
    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.ConfigureServices(services =>
        {
            services.AddHttpClient("TemplateClient").ConfigurePrimaryHttpMessageHandler(() => Server.CreateHandler());
            services.AddSingleton<NodaTime.IClock>(new NodaTime.Testing.FakeClock(NodaTime.Instant.FromUtc(2030, 1, 7, 11, 0)));
        });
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
