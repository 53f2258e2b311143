// Stand-in for Google's website translator, which can't be had here: serves the script that
// gives a small google.translate to the host page.
using Microsoft.AspNetCore.Mvc;

namespace PeltaLin.Backend.Controllers;

public class GoogleTranslateController : ControllerBase
{
    [HttpGet("translate_a/element.js")]
    public ContentResult Script()
    {
        using var stream = typeof(GoogleTranslateController).Assembly.GetManifestResourceStream("GoogleTranslate.js");
        return Content(new StreamReader(stream).ReadToEnd(), "text/javascript");
    }
}
