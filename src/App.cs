/*
 * Root Blazor component that renders nothing while the restaurant time service reports not ready,
 * and otherwise renders authentication-aware routing with MainLayout for both matched and
 * unmatched addresses. Each parameter pass awaits UpdateIANA on the time service and then requests
 * a re-render, so BuildRenderTree checks IsReady again. After the first render it calls a page
 * JavaScript function to remove the initial loading element.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using PeltaLin.Client.Helper;

namespace PeltaLin.Client;

public class App : ComponentBase
{
    [Inject]
    private HttpClientHelper _HttpClientHelper { get; set; }

    [Inject]
    private RestaurantTimeService _restaurantTimeService { get; set; }

    [Inject]
    private NavigationManager Nav { get; set; }

    [Inject]
    private IJSRuntime _jsRuntime { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // While IsReady is false the tree stays empty; the StateHasChanged in OnParametersSetAsync
        // gives it another chance to show the router.
        if (_restaurantTimeService.IsReady)
        {
            RenderFragment router = BuildRouter;
            builder.OpenComponent<CascadingAuthenticationState>(0);
            builder.AddAttribute(1, "ChildContent", router);
            builder.CloseComponent();
        }
    }

    private void BuildRouter(RenderTreeBuilder builder)
    {
        // Matched routes go through AuthorizeRouteView, so page authorization attributes apply,
        // and they are wrapped in MainLayout.
        RenderFragment<RouteData> found = routeData => foundBuilder =>
        {
            foundBuilder.OpenComponent<AuthorizeRouteView>(0);
            foundBuilder.AddAttribute(1, "RouteData", routeData);
            foundBuilder.AddAttribute(2, "DefaultLayout", typeof(PeltaLin.Client.Shared.MainLayout));
            foundBuilder.CloseComponent();
        };

        RenderFragment notFoundMessage = messageBuilder =>
        {
            messageBuilder.AddMarkupContent(0, "<p>Sorry, there's nothing at this address.</p>");
        };

        // Unmatched addresses still get MainLayout through LayoutView, with a fixed message as
        // content.
        RenderFragment notFound = notFoundBuilder =>
        {
            notFoundBuilder.OpenComponent<LayoutView>(0);
            notFoundBuilder.AddAttribute(1, "Layout", typeof(PeltaLin.Client.Shared.MainLayout));
            notFoundBuilder.AddAttribute(2, "ChildContent", notFoundMessage);
            notFoundBuilder.CloseComponent();
        };

        builder.OpenComponent<Router>(0);
        builder.AddAttribute(1, "AppAssembly", typeof(App).Assembly);
        builder.AddAttribute(2, "PreferExactMatches", true);
        builder.AddAttribute(3, "Found", found);
        builder.AddAttribute(4, "NotFound", notFound);
        builder.CloseComponent();
    }

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();
        await _restaurantTimeService.UpdateIANA();
        // The re-render is requested only after UpdateIANA finishes, so the next render sees the
        // service's updated state.
        StateHasChanged();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // This runs only once. The first render can be the empty one, so the loading element may
        // go before the router appears. A missing JavaScript function makes the awaited call throw
        // here.
        if (firstRender)
            await _jsRuntime.InvokeVoidAsync("removeInitLoadingDiv");
    }
}
