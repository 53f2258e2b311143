/*
 * Handles the return from a Redsys card payment for an order. It reads Ds_SignatureVersion,
 * Ds_MerchantParameters and Ds_Signature from the current URL's query string, posts them as a
 * RedsysRequest to orders/ConfirmPayRedsysInternalCall, and then navigates to the order page for
 * the same OrderGuid. IsLoading is set before the post, so meanwhile the page shows the "Un
 * momento" header and LoadingPage.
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
    [Route("/OrdersRedsys/{OrderGuid}")]
    public class OrdersRedsys : ComponentBase, IDisposable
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

        [Parameter]
        public string OrderGuid { get; set; }
        public OrderResumeView orderResume { get; set; }

        private CancellationTokenSource pollingCancellationToken;
        public bool IsLoading { get; set; }

        /// <summary>
        /// Shared by both render branches so the header looks the same with or without the loading
        /// component.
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
            // Each value is parsed from the query on its own; a missing key leaves that request
            // property at its default.
            if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("Ds_SignatureVersion", out var _version))
            {
                // The StringValues result converts to a string implicitly; a key repeated in the
                // query comes through as its values joined by commas.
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
            // The confirmation is awaited, so the order page opens with the payment recorded.
            await client.PostAsJsonAsync("orders/ConfirmPayRedsysInternalCall", request);
            IsLoading = true;
            // The order page opens at a new history entry for the same OrderGuid that this page
            // received.
            NavigationManager.NavigateTo("/Orders/"+OrderGuid, false, false);
    	}


        /// <summary>
        /// Leads back to the order page, not to the site root.
        /// </summary>
        public void GoIndex()
        {
            NavigationManager.NavigateTo("/Orders/"+OrderGuid, false, false);
        }

        /// <summary>
        /// Cancels and releases the polling source if the field holds one; the null-conditional
        /// calls skip a null field.
        /// </summary>
        public void Dispose()
        {  
            pollingCancellationToken?.Cancel();
            pollingCancellationToken?.Dispose();
            pollingCancellationToken = null;
        }
    }
}
