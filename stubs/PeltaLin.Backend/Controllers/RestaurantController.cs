// Stand-in for the restaurant platform's backend: the restaurant's own data, menu and schedule.
using Microsoft.AspNetCore.Mvc;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;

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

    private Seed Seed => _store.Seed;

    [HttpGet("GetIANA")]
    public ContentResult GetIANA() => Content(Seed.TimeZone, "text/plain");

    [HttpGet("GetMetaData")]
    public IActionResult GetMetaData() => Ok(Seed.MetaData);

    [HttpGet("GetRestaurantOptions")]
    public IActionResult GetRestaurantOptions() => Ok(Seed.Options);

    [HttpGet("GetRestaurantConfig")]
    public IActionResult GetRestaurantConfig() => Ok(Seed.Config);

    [HttpGet("GetRestaurantName")]
    public ContentResult GetRestaurantName() => Content(Seed.RestaurantName, "text/plain");

    [HttpGet("GetBrands")]
    public IActionResult GetBrands() => Ok(Seed.Brands);

    [HttpGet("GetSocialMedia")]
    public IActionResult GetSocialMedia() => Ok(Seed.SocialMedia);

    [HttpGet("GetFiscalInformation")]
    public IActionResult GetFiscalInformation() => Ok(Seed.FiscalInfo);

    [HttpGet("GetMenu")]
    public IActionResult GetMenu() => Ok(new Response<FamilyResponse> { Results = Seed.Families });

    /// <summary>
    /// The day menus of the week of the date, one family list per weekday.
    /// </summary>
    [HttpGet("GetMenuWeek/{date}")]
    public IActionResult GetMenuWeek(DateTime date) => Ok(new Response<MenuDayFamilyResponse> { Results = Seed.MenuDayFamilies });

    [HttpGet("GetSchedule")]
    public IActionResult GetSchedule() => Ok(_store.GetSchedule());

    [HttpGet("GetScheduleExceptionCustomCloseMessage")]
    public ContentResult GetScheduleExceptionCustomCloseMessage() => Content(Seed.CustomCloseMessage ?? "", "text/plain");

    [HttpGet("GetSchedules")]
    public IActionResult GetSchedules() => Ok(Seed.WeeklySchedule);

    /// <summary>
    /// The closures that touch the next seven days.
    /// </summary>
    [HttpGet("GetNextWeekExceptions")]
    public IActionResult GetNextWeekExceptions()
    {
        var today = _store.Now.Date;
        return Ok(Seed.Closures.Where(c => c.DaysFromToday < 7 && c.DaysFromToday + c.Days > 0).Select(c => new ScheduleException
        {
            StratException = today.AddDays(c.DaysFromToday),
            EndException = today.AddDays(c.DaysFromToday + c.Days).AddMinutes(-1),
            ClickAndCollectAvaliable = c.ClickAndCollectAvaliable,
            DeliveryAvaliable = c.DeliveryAvaliable,
            InLocalAvaliable = c.InLocalAvaliable
        }));
    }
}
