using NodaTime;
using PeltaLin.Client.Helper;

namespace PeltaLin.Client;

/// <summary>
/// The current time in the restaurant's time zone. The zone's IANA id is read once from the
/// backend; until then the service is not ready.
/// </summary>
public class RestaurantTimeService
{
    private readonly HttpClientHelper _httpClientHelper;
    private readonly IClock _clock;
    private DateTimeZone _zone;

    public RestaurantTimeService(HttpClientHelper httpClientHelper, IClock clock)
    {
        _httpClientHelper = httpClientHelper;
        _clock = clock;
    }

    public bool IsReady => _zone != null;

    public DateTime Now => _clock.GetCurrentInstant().InZone(_zone).LocalDateTime.ToDateTimeUnspecified();

    public async Task UpdateIANA()
    {
        if (IsReady)
            return;
        var iana = await _httpClientHelper.GetClient().GetStringAsync("Restaurant/GetIANA");
        _zone = DateTimeZoneProviders.Tzdb[iana.Trim()];
    }
}
