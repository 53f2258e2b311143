/*
 * Holds the Index page's injected services and its UI state: menu families, restaurant
 * configuration, schedules, social links, the selected item, order lines, clients and banners. The
 * schedule region loads the weekly schedule and next week's exceptions over HTTP, then opens a
 * modal through JavaScript interop. The search bar region switches a state string between empty
 * and "active".
 */
using Blazored.LocalStorage;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using PeltaLin.Client.Helper;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.View;
using System.Net.Http.Json;
using PeltaLin.UserIdentity;
using System.Web;
using Microsoft.AspNetCore.WebUtilities;

namespace PeltaLin.Client.Pages
{
    public partial class Index
    {
        #region Inject

        /// <summary>
        /// Blazor fills each [Inject] property before the component initializes, so default! only
        /// silences nullable warnings and never stays null at runtime.
        /// </summary>
        [Inject] private ILocalStorageService _LocalStorageService { get; set; } = default!;
        [Inject] private RestaurantTimeService _restaurantTimeService { get; set; } = default!;
        [Inject] private IJSRuntime JS { get; set; } = default!;
        [Inject] private OrderState OrderState { get; set; } = default!;
        [Inject] private NavigationManager NavigationManager { get; set; } = default!;
        [Inject] private HttpClientHelper HttpClientHelper { get; set; } = default!;
        #endregion

        private RedsysRequest redsysRequest = new RedsysRequest();
        private List<FamilyResponse> families = new();
        private List<MenuDayFamilyResponse> menuDayFamilies = new();
        private List<FamilyResponse> allFamilies = new();
        private RestaurantConfigResponse restaurantConfigResponse = new();
        private List<RestaurantScheduleDayConfigResponse> restaurantScheduleList = new List<RestaurantScheduleDayConfigResponse>();
        public string CustomCloseMessage = "";
        public string PhoneSearch { get; set; } = "";
        private List<SettingDaysOfWeekView> fullSchedule = new List<SettingDaysOfWeekView>();
        private List<ScheduleException> nextWeekExceptions = new List<ScheduleException>();
        private SocialMediaUrlsView socialMediaUrls = new SocialMediaUrlsView();
        private ItemResponse selectedItem = new ItemResponse();
        private OrderLineView orderLineViewToDelete = new OrderLineView();
        public List<OrderLineToppingView> selectedOrderLineTopping = new List<OrderLineToppingView>();
        public bool ToppingManagerValid = true;
        private List<ClientView> clientViews = new();
        private RestaurantConfigView RestaurantConfigView = new();
        private RestaurantsMetaDataView restaurantsMetaDataView = new();
        private List<BannerConfigView> bannerConfig = new();
        private string searchBarState = "";


        #region Schedule
        /// <summary>
        /// Both requests finish, one after the other, before ShowSchedule flips, so the modal opens
        /// with its data loaded. If either request throws, the exception propagates and the modal
        /// stays closed.
        /// </summary>
        private async System.Threading.Tasks.Task GoToSchedule()
        {
            fullSchedule = await client.GetFromJsonAsync<List<SettingDaysOfWeekView>>("Restaurant/GetSchedules");

            nextWeekExceptions = await client.GetFromJsonAsync<List<ScheduleException>>("Restaurant/GetNextWeekExceptions");


            ShowSchedule = true;

            await JS.InvokeVoidAsync("showModal");
        }
        /// <summary>
        /// This undoes GoToSchedule in the same two steps: it clears the flag, then calls the
        /// JavaScript hideModal.
        /// </summary>
        private async System.Threading.Tasks.Task CloseSchedule()
        {
            ShowSchedule = false;
            await JS.InvokeVoidAsync("hideModal");
        }
        #endregion 

        #region SearchBar
        /// <summary>
        /// The state changes only from empty to "active"; calling this again while active changes
        /// nothing.
        /// </summary>
        private async Task OKSearchBar()
        {
            if (searchBarState == "")
            {
                searchBarState = "active";
            }
        }
        /// <summary>
        /// Clearing searchInput as well as the state means the bar reopens with no text left from
        /// the last search.
        /// </summary>
        private async Task CloseSearchBar()
        {
            searchBarState = "";
            searchInput = "";
        }
        #endregion
    }
}
