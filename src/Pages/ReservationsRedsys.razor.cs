/*
 * Handles the return from a Redsys card payment for a reservation. It copies the
 * Ds_SignatureVersion, Ds_MerchantParameters and Ds_Signature query values into a RedsysRequest
 * and posts it to api/reservation/ConfirmPayRedsysInternalCall. It then sends the browser to the
 * reservation management page for the same ReservationGuid. IsLoading is set first, so until then
 * the page shows the "Un momento" header and LoadingPage.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using PeltaLin.Shared;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Shared;
using Blazored.LocalStorage;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Web;
using System.Text.Json;
using System.Security.Cryptography;
using Microsoft.AspNetCore.WebUtilities;
namespace PeltaLin.Client.Pages
{
    [Route("/ReservationsRedsys/{ReservationGuid}")]
    public class ReservationsRedsys : ComponentBase, IDisposable
    {
        [Inject] ILocalStorageService _LocalStorageService { get; set; }
        [Inject] IJSRuntime JsRuntime { get; set; }
        [Inject] PersistentComponentState ApplicationState { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; } 
        [Inject] HttpClientHelper HttpClientHelper { get; set; }

        public string version = "";
        private string MerchantParameters = "";
        private string signatureRecibida = "";
        System.Net.Http.HttpClient client;

        /// <summary>
        /// Bound from the route and used only to build the management page path after the post.
        /// </summary>
        [Parameter]
        public string ReservationGuid { get; set; }

        private CancellationTokenSource pollingCancellationToken;
        public bool IsLoading { get; set; }

        /// <summary>
        /// Used by both render branches so the header is identical whether or not LoadingPage
        /// follows it.
        /// </summary>
        private const string HeaderMarkup = "<header class=\"relative-header\"><div class=\"header-container\"><div class=\"brand\"><a class=\"brand-logo\"></a>\r\n                <span class=\"brand-name\">Un momento</span></div></div></header>";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (IsLoading)
            {
                builder.AddMarkupContent(0, HeaderMarkup);
                builder.OpenComponent<LoadingPage>(1);
                builder.CloseComponent();
                return;
            }
            builder.AddMarkupContent(2, HeaderMarkup);
        }

        protected override async Task OnInitializedAsync()
    	{
            IsLoading = true;
            RedsysRequest request = new RedsysRequest();
            client = HttpClientHelper.GetClient();
            var uri = NavigationManager.ToAbsoluteUri(NavigationManager.Uri);
            // Each query key is looked up separately; any key that is absent leaves the matching
            // request property unset.
            if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("Ds_SignatureVersion", out var _version))
            {
                // The StringValues value converts to a string implicitly; repeated keys arrive
                // joined by commas.
                request.Ds_SignatureVersion = _version;
            }
            if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("Ds_MerchantParameters", out var _Ds_MerchantParameters))
            {
                request.Ds_MerchantParameters = _Ds_MerchantParameters;
            }
            if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("Ds_Signature", out var _Ds_Signature))
            {
                request.Ds_Signature = _Ds_Signature;
            }
            // This post is awaited, so navigation only happens after
            // the server has replied. That happens whatever status code comes back, because the
            // response is not checked. If the post throws, the page does not navigate.
            await client.PostAsJsonAsync("api/reservation/ConfirmPayRedsysInternalCall", request);
            IsLoading = true;
            // The management page opens at a new history entry, keyed by the same ReservationGuid
            // this page received.
            NavigationManager.NavigateTo("/ManageReservation/"+ReservationGuid, false, false);
    	}


        /// <summary>
        /// Goes to the reservation management page rather than the site root.
        /// </summary>
        public void GoIndex()
        {
            NavigationManager.NavigateTo("/ManageReservation/"+ReservationGuid, false, false);
        }

        /// <summary>
        /// Cancels and releases any polling source held in the field; a null field is skipped by
        /// the null-conditional calls.
        /// </summary>
        public void Dispose()
        {  
            pollingCancellationToken?.Cancel();
            pollingCancellationToken?.Dispose();
            pollingCancellationToken = null;
        }
    }
}
