/*
 * Blazor code-behind that loads two server flags at startup and fetches fiscal information only
 * when either flag is true; the parent supplies a Close callback.
 */
using Microsoft.AspNetCore.Components;
using PeltaLin.Client.Helper;
using PeltaLin.Shared;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace PeltaLin.Client.Shared
{
    public partial class PrivatePolicy
    { 
        public bool IsRedsys;
        public bool ShowRestaurantData;

        [Parameter]
        public EventCallback Close { get; set; }
        /// <summary>
        /// Starts empty so the markup has an object before or without the fiscal request.
        /// </summary>
        public FiscalInfoView fiscalInfo = new FiscalInfoView();

        [Inject]
        private HttpClientHelper HttpClientHelper { get; set; }
        private HttpClient http { get; set; }

        protected override async Task OnInitializedAsync()
        {
            http = HttpClientHelper.GetClient();
            // A failed request throws, ending initialization before the later calls.
            IsRedsys = await http.GetFromJsonAsync<bool>("RestaurantConfig/GetResysEnable");
            ShowRestaurantData = await http.GetFromJsonAsync<bool>("RestaurantConfig/GetShowRestaurantData");


            // With both flags false, no fiscal request is made and the empty view stays.
            if (IsRedsys || ShowRestaurantData)
            {
                var response = await http.GetFromJsonAsync<FiscalInfoView>("Restaurant/GetFiscalInformation");
                // A JSON null body keeps an empty view, as the markup reads its fields.
                fiscalInfo = response ?? new FiscalInfoView();
            }
        }
    }
}
