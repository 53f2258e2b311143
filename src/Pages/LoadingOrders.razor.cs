/*
 * Shows the shared loading screen while it confirms a checkout. Once the circuit is interactive,
 * it sends the checkout session id from the route to the order confirmation endpoint and navigates
 * to the order page named by the returned string.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;
using PeltaLin.Shared;
using System.Net.Http.Json;
using PeltaLin.Client.Helper;


namespace PeltaLin.Client.Pages;

[Route("/LoadingOrders/{CHECKOUT_SESSION_ID}")]
public class LoadingOrders : ComponentBase
{
    private HttpClient client;

    [Parameter] public string CHECKOUT_SESSION_ID { get; set; }

    [Inject] NavigationManager NavigationManager { get; set; }
    [Inject] HttpClientHelper HttpClientHelper { get; set; }

    public string orderGuid { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PeltaLin.Client.Shared.LoadingPage>(0);
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Confirmed once the circuit is interactive; a failure while prerendering would answer the
        // page with an error instead of the loading screen.
        if (!RendererInfo.IsInteractive)
            return;
        client = HttpClientHelper.GetClient();
        // The response body is used unparsed as the next route segment. A non-success status makes
        // GetStringAsync throw, so navigation never happens.
        orderGuid = await client.GetStringAsync("orders/ConfirmPay/" + CHECKOUT_SESSION_ID);
        NavigationManager.NavigateTo("/orders/" + orderGuid);
    }
}
