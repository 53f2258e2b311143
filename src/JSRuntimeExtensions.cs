/*
 * Wraps the browser's confirm dialog so callers can await the user's yes-or-no answer.
 */
using Microsoft.JSInterop;

namespace PeltaLin.Client;

public static class JSRuntimeExtensions
{
    public static ValueTask<bool> Confirm(
       this IJSRuntime jsRuntime, string message)
    {
        return jsRuntime.InvokeAsync<bool>("confirm", message);
    }

}
