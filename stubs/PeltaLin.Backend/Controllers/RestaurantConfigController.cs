// Stand-in for the restaurant platform's backend: the restaurant's payment and legal switches.
using Microsoft.AspNetCore.Mvc;

namespace PeltaLin.Backend.Controllers;

[ApiController]
[Route("RestaurantConfig")]
public class RestaurantConfigController : ControllerBase
{
    private readonly BackendStore _store;

    public RestaurantConfigController(BackendStore store)
    {
        _store = store;
    }

    [HttpGet("GetResysEnable")]
    public bool GetResysEnable() => _store.Seed.RedsysEnabled;

    [HttpGet("GetRedsysBizumEnable")]
    public bool GetRedsysBizumEnable() => _store.Seed.RedsysBizumEnabled;

    [HttpGet("GetRedsysApplePayEnable")]
    public bool GetRedsysApplePayEnable() => _store.Seed.RedsysApplePayEnabled;

    [HttpGet("GetShowRestaurantData")]
    public bool GetShowRestaurantData() => _store.Seed.ShowRestaurantData;
}
