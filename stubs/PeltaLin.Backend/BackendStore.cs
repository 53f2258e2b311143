// Stand-in for the restaurant platform's backend: its state, kept in memory and seeded from
// seed.json.
using System.Text.Json;
using NodaTime;

namespace PeltaLin.Backend;

public class BackendStore
{
    public Seed Seed { get; }
    public IClock Clock { get; }

    public BackendStore(IClock clock)
    {
        Clock = clock;
        using var stream = typeof(BackendStore).Assembly.GetManifestResourceStream("seed.json");
        Seed = JsonSerializer.Deserialize<Seed>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
    }

    /// <summary>
    /// The current time in the restaurant's time zone.
    /// </summary>
    public DateTime Now => Clock.GetCurrentInstant().InZone(DateTimeZoneProviders.Tzdb[Seed.TimeZone]).LocalDateTime.ToDateTimeUnspecified();
}
