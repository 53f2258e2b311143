// Stand-in for the restaurant platform's backend: the special events that take pre-orders. Their
// orders go through the order endpoints (OrdersController).
using Microsoft.AspNetCore.Mvc;
using PeltaLin.Shared.Responses;

namespace PeltaLin.Backend.Controllers;

[ApiController]
[Route("Restaurant")]
public class EventsController : ControllerBase
{
    private readonly BackendStore _store;

    public EventsController(BackendStore store)
    {
        _store = store;
    }

    /// <summary>
    /// The events still on pre-sale.
    /// </summary>
    [HttpGet("GetScheduleEvents")]
    public List<RestaurantScheduleEventResponse> GetScheduleEvents()
    {
        var now = _store.Now;
        return _store.Seed.Events.Select(e => e.From(now)).Where(e => e.EndPreOrderSell > now).ToList();
    }
}
