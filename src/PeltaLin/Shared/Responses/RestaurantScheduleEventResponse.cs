/*
 * One event's day, its pre-order cut-off, minimum amount and services, with the serving times
 * listed one by one in ScheduleEventDates.
 */
namespace PeltaLin.Shared.Responses;

/// <summary>
/// A special event that takes pre-orders.
/// </summary>
public class RestaurantScheduleEventResponse
{
    public int EventId { get; set; }
    public string EventName { get; set; }
    public DateTime EventDay { get; set; }
    public DateTime EndPreOrderSell { get; set; }
    public decimal MinAmount { get; set; }
    public bool DeliveryAvaliable { get; set; }
    public bool TakeAwayAvaliable { get; set; }
    public List<ScheduleEventDateResponse> ScheduleEventDates { get; set; } = new();
}
