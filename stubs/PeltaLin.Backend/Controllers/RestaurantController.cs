// Stand-in for the restaurant platform's backend: the restaurant's own data.
using Microsoft.AspNetCore.Mvc;

namespace PeltaLin.Backend.Controllers;

[ApiController]
[Route("Restaurant")]
public class RestaurantController : ControllerBase
{
    private readonly BackendStore _store;

    public RestaurantController(BackendStore store)
    {
        _store = store;
    }

    [HttpGet("GetIANA")]
    public ContentResult GetIANA() => Content(_store.Seed.TimeZone, "text/plain");

    [HttpGet("GetMetaData")]
    public IActionResult GetMetaData() => Ok(_store.Seed.MetaData);
}
