// Stand-in for the restaurant platform's backend: what the website page and the digital menu read.
using Microsoft.AspNetCore.Mvc;

namespace PeltaLin.Backend.Controllers;

[ApiController]
[Route("Restaurant")]
public class WebsiteController : ControllerBase
{
    private readonly BackendStore _store;

    public WebsiteController(BackendStore store)
    {
        _store = store;
    }

    private Seed Seed => _store.Seed;

    [HttpGet("GetIsAdvancedPlan")]
    public bool GetIsAdvancedPlan() => Seed.IsAdvancedPlan;

    [HttpGet("GetShowTranslateSelector")]
    public bool GetShowTranslateSelector() => Seed.ShowTranslateSelector;

    [HttpGet("GetBrandSelectionMessage")]
    public ContentResult GetBrandSelectionMessage() => Content(Seed.Config.BrandSelectionMessage ?? "", "text/plain");

    [HttpGet("GetWebsiteRestaurantInfo")]
    public IActionResult GetWebsiteRestaurantInfo() => Ok(Seed.WebsiteRestaurantInfo);

    [HttpGet("GetWebsitePlatformSchedules")]
    public IActionResult GetWebsitePlatformSchedules() => Ok(Seed.WeeklySchedule);
}
