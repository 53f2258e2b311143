// Stand-in for the restaurant platform's backend: the restaurant's theme.
using Microsoft.AspNetCore.Mvc;

namespace PeltaLin.Backend.Controllers;

[ApiController]
[Route("Theme")]
public class ThemeController : ControllerBase
{
    private readonly BackendStore _store;

    public ThemeController(BackendStore store)
    {
        _store = store;
    }

    [HttpGet("GetThemeFile")]
    public ContentResult GetThemeFile() => Content(_store.Seed.ThemeCss, "text/css");
}
