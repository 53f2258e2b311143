// Stand-in for the restaurant platform's backend: its state, kept in memory and seeded from
// seed.json. Settings under "Backend" change the seed at start (see README.md).
using System.Text.Json;
using Microsoft.Extensions.Configuration;
using NodaTime;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;

namespace PeltaLin.Backend;

public class BackendStore
{
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public Seed Seed { get; }
    public IClock Clock { get; }
    public List<StoredOrder> Orders { get; } = new();
    public List<StoredReservation> Reservations { get; } = new();
    /// <summary>The payment gateways' sessions.</summary>
    public Payments Payments { get; } = new();

    public BackendStore(IClock clock, IConfiguration configuration)
    {
        Clock = clock;
        using var stream = typeof(BackendStore).Assembly.GetManifestResourceStream("seed.json");
        Seed = JsonSerializer.Deserialize<Seed>(stream, Json);
        if (configuration.GetValue<bool>("Backend:KitchenClosed"))
            Seed.Closures.Add(new SeedClosure { Days = Seed.DaysAhead });
        if (configuration.GetValue<bool>("Backend:MultiBrand"))
            Seed.SellUnderBrands();
        if (string.Equals(configuration.GetValue<string>("Backend:Gateway"), "Redsys", StringComparison.OrdinalIgnoreCase))
            Seed.RedsysEnabled = Seed.RedsysBizumEnabled = Seed.RedsysApplePayEnabled = true;
        if (string.Equals(configuration.GetValue<string>("Backend:Gateway"), "None", StringComparison.OrdinalIgnoreCase))
            Seed.Config.StripeApiKey = null;
    }

    /// <summary>
    /// The current time in the restaurant's time zone.
    /// </summary>
    public DateTime Now => Clock.GetCurrentInstant().InZone(DateTimeZoneProviders.Tzdb[Seed.TimeZone]).LocalDateTime.ToDateTimeUnspecified();

    /// <summary>
    /// The days that can be ordered for, from today on, built from the usual week less the
    /// closures. A service is available on a day only while it has a time slot still to come.
    /// </summary>
    public List<RestaurantScheduleDayConfigResponse> GetSchedule()
    {
        var now = Now;
        var days = new List<RestaurantScheduleDayConfigResponse>();
        for (var i = 0; i < Seed.DaysAhead; i++)
        {
            var date = now.Date.AddDays(i);
            var week = Seed.WeeklySchedule.First(w => w.Weekday == (int)date.DayOfWeek);
            var closure = Seed.Closures.FirstOrDefault(c => date >= now.Date.AddDays(c.DaysFromToday) && date < now.Date.AddDays(c.DaysFromToday + c.Days));
            var templates = week.IsOpen ? week.ScheduleTemplates : new();
            var day = new RestaurantScheduleDayConfigResponse
            {
                DateOfDay = date,
                DeliveryTime = Seed.DeliveryTime,
                CookingTime = Seed.CookingTime,
                DeliveryAvailablesHours = Slots(date, now.AddMinutes(Seed.DeliveryTime + Seed.CookingTime), templates.Where(t => t.DeliveryAvaliable && (closure?.DeliveryAvaliable ?? true)), DeliveryMethods.Delivery),
                TakeAwayAvailablesHours = Slots(date, now.AddMinutes(Seed.CookingTime), templates.Where(t => t.ClickAndCollectAvaliable && (closure?.ClickAndCollectAvaliable ?? true)), DeliveryMethods.TakeAway),
                InLocalAvaliable = templates.Any(t => t.InLocalAvaliable && (closure?.InLocalAvaliable ?? true) && date.AddHours(t.EndTimeHour).AddMinutes(t.EndTimeMinutes) > now),
            };
            day.DeliveryAvaliable = day.DeliveryAvailablesHours.Any(s => !s.IsOccupied);
            day.TakeAwayAvaliable = day.TakeAwayAvailablesHours.Any(s => !s.IsOccupied);
            day.IsOpen = day.DeliveryAvaliable || day.TakeAwayAvaliable || day.InLocalAvaliable;
            day.IsDeliveryCurrentlyOpen = i == 0 && day.DeliveryAvaliable && IsWithin(templates.Where(t => t.DeliveryAvaliable), now);
            day.IsTakeAwayCurrentlyOpen = i == 0 && day.TakeAwayAvaliable && IsWithin(templates.Where(t => t.ClickAndCollectAvaliable), now);
            day.IsASAPAvailable = Seed.AsapAvailable && day.IsDeliveryCurrentlyOpen;
            day.IsASAPAvailableTakeAway = Seed.AsapAvailable && day.IsTakeAwayCurrentlyOpen;
            days.Add(day);
        }
        return days;
    }

    private static bool IsWithin(IEnumerable<ScheduleTemplate> templates, DateTime now) =>
        templates.Any(t => now.TimeOfDay >= new TimeSpan(t.StartTimeHour, t.StartTimeMinutes, 0) && now.TimeOfDay < new TimeSpan(t.EndTimeHour, t.EndTimeMinutes, 0));

    /// <summary>
    /// The slots of a day's opening hours that can still be served, those after the earliest
    /// time given; a slot is occupied once it holds as many
    /// open orders of that service as it can take.
    /// </summary>
    private List<AvaliableTime> Slots(DateTime date, DateTime earliest, IEnumerable<ScheduleTemplate> templates, DeliveryMethods method)
    {
        var slots = new List<AvaliableTime>();
        foreach (var template in templates.OrderBy(t => t.StartTimeHour).ThenBy(t => t.StartTimeMinutes))
        {
            var end = date.AddHours(template.EndTimeHour).AddMinutes(template.EndTimeMinutes);
            for (var slot = date.AddHours(template.StartTimeHour).AddMinutes(template.StartTimeMinutes); slot < end; slot = slot.AddMinutes(Seed.SlotMinutes))
            {
                if (slot <= earliest)
                    continue;
                int taken;
                lock (Orders)
                    taken = Orders.Count(o => !o.Order.IsCancel && !o.AwaitingPayment && o.Order.DeliveryMethodSelected == method && o.Order.HourDateTime == slot);
                slots.Add(new AvaliableTime { Hour = slot.ToString("HH:mm"), HourDateTime = slot, IsOccupied = Seed.SlotCapacity > 0 && taken >= Seed.SlotCapacity });
            }
        }
        return slots;
    }
}

/// <summary>
/// An order as the backend keeps it: the order and the signed-in customer who placed it.
/// </summary>
public class StoredOrder
{
    public OrderView Order { get; set; }
    public string Owner { get; set; }
    /// <summary>An order paid online whose payment has not come back yet.</summary>
    public bool AwaitingPayment { get; set; }
}

/// <summary>
/// A reservation as the backend keeps it, under its guid. One with a deposit waits for its
/// payment before it is shown or holds seats.
/// </summary>
public class StoredReservation
{
    public string Guid { get; set; }
    public ReservationView Reservation { get; set; }
    public bool AwaitingPayment { get; set; }
}
