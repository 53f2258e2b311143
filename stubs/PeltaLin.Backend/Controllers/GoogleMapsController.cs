// Stand-in for the Google Maps JavaScript API, which can't be had here: the module that puts a
// small google.maps on the page, its autocomplete suggesting the seed's addresses.
using System.Text.Json;
using Microsoft.AspNetCore.Mvc;

namespace PeltaLin.Backend.Controllers;

public class GoogleMapsController : ControllerBase
{
    private readonly BackendStore _store;

    public GoogleMapsController(BackendStore store)
    {
        _store = store;
    }

    [HttpGet("api/GoogleMaps")]
    public ContentResult Script()
    {
        using var stream = typeof(GoogleMapsController).Assembly.GetManifestResourceStream("GoogleMaps.js");
        var script = new StreamReader(stream).ReadToEnd();
        return Content(script.Replace("/*ADDRESSES*/[]", JsonSerializer.Serialize(_store.Seed.MapAddresses, BackendStore.Json)), "text/javascript");
    }
}
