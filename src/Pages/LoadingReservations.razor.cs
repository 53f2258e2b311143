/*
 * Follows the order page's flow for reservations. It renders the shared loading screen and, on the
 * interactive render, sends the checkout session id to the reservation confirmation endpoint, then
 * opens the reservation management page for the id the server returns.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;
using PeltaLin.Shared;
using System.Net.Http.Json;
using PeltaLin.Client.Helper;


namespace PeltaLin.Client.Pages;

[Route("/LoadingReservations/{CHECKOUT_SESSION_ID}")]
public class LoadingReservations : ComponentBase
{
    private HttpClient client;

    [Parameter] public string CHECKOUT_SESSION_ID { get; set; }

    [Inject] NavigationManager NavigationManager { get; set; }
    [Inject] HttpClientHelper HttpClientHelper { get; set; }

    public string reservationGuid { get; set; }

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
        // The path is relative, so it depends on the base address of the client the helper
        // returns. The raw response string becomes the route segment, and a failed status throws
        // before NavigateTo runs.
        reservationGuid = await client.GetStringAsync("api/reservation/ConfirmPay/" + CHECKOUT_SESSION_ID);
        NavigationManager.NavigateTo("/ManageReservation/" + reservationGuid);
    }
}
