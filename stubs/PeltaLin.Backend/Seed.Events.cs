// Stand-in for the restaurant platform's backend: the special events that take pre-orders.
using System.Globalization;
using PeltaLin.Shared.Responses;

namespace PeltaLin.Backend;

public partial class Seed
{
    public List<SeedEvent> Events { get; set; } = new();
}

/// <summary>
/// An event on the day DaysFromToday from today, on pre-sale until the start of the day PreSaleDays
/// from today, served at its times ("HH:mm").
/// </summary>
public class SeedEvent
{
    private static readonly CultureInfo Spanish = CultureInfo.GetCultureInfo("es-ES");

    public int EventId { get; set; }
    public string EventName { get; set; }
    public int DaysFromToday { get; set; }
    public int PreSaleDays { get; set; }
    public decimal MinAmount { get; set; }
    public bool DeliveryAvaliable { get; set; }
    public bool TakeAwayAvaliable { get; set; }
    public List<SeedEventTime> Times { get; set; } = new();

    public RestaurantScheduleEventResponse From(DateTime today)
    {
        var day = today.Date.AddDays(DaysFromToday);
        return new RestaurantScheduleEventResponse
        {
            EventId = EventId,
            EventName = EventName,
            EventDay = day,
            EndPreOrderSell = today.Date.AddDays(PreSaleDays),
            MinAmount = MinAmount,
            DeliveryAvaliable = DeliveryAvaliable,
            TakeAwayAvaliable = TakeAwayAvaliable,
            ScheduleEventDates = Times.Select(t =>
            {
                var date = day + TimeSpan.Parse(t.Time, CultureInfo.InvariantCulture);
                return new ScheduleEventDateResponse
                {
                    EventDate = date,
                    EventDateName = date.ToString("dddd d 'de' MMMM, HH:mm", Spanish),
                    DeliveryAvaliable = t.DeliveryAvaliable,
                    TakeAwayAvaliable = t.TakeAwayAvaliable
                };
            }).ToList()
        };
    }
}

public class SeedEventTime
{
    public string Time { get; set; }
    public bool DeliveryAvaliable { get; set; }
    public bool TakeAwayAvaliable { get; set; }
}
