/*
 * Sets up the order page when it loads. It fetches the signed-in user, restaurant options and
 * configuration, brands, schedule, menu, promotions, surcharges, polygon zones and payment flags,
 * storing much of it in the shared OrderState. Once interactive, it reads the route parameters to
 * choose how ordering starts. A QR table, in-table mode, a restaurant guid or a company link each
 * preset part of the order; otherwise the day selection dialog opens. SetDay records the day and
 * then either applies a preset delivery method or opens the configuration dialog.
 * SetDeliveryMethod clears the ticket, asks for whatever that method needs and shows the families,
 * and SetBrand changes the brand whose families are shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;
using PeltaLin.Client.Helper;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.ShopClient;
using PeltaLin.Shared.View;
using System.Net.Http;
using System.Net.Http.Json;

namespace PeltaLin.Client.Pages
{
    public partial class Index
    {
        /// <summary>
        /// Route values arrive as strings and are compared or parsed in OnInitializedAsync and
        /// SetDay. For the ones read here, a null or empty value skips the branch that uses it.
        /// </summary>
        [Parameter] public string cancelpaycartId { get; set; }
        [Parameter] public string deliverymethods { get; set; }
        [Parameter] public string saleLocationId { get; set; }
        [Parameter] public string itemId { get; set; }
        [Parameter] public string RestaurantGuid { get; set; }
        [Parameter] public string DisableSaleLocation { get; set; }
        [Parameter] public string BusinessDataGuid { get; set; }
        public bool IsCalculating { get; set; }
        /// <summary>
        /// Set at the start of OnInitializedAsync and cleared once every server request has
        /// returned.
        /// </summary>
        public bool IsLoading { get; set; }
        public bool IsProcessing { get; set; }

        /// <summary>
        /// Awaited once in OnInitializedAsync to get the current user.
        /// </summary>
        [CascadingParameter]
        private Task<AuthenticationState> authenticationStateTask { get; set; }

        protected override async Task OnInitializedAsync()
        {
            this.IsLoading = true;
            client = this.HttpClientHelper.GetClient();
            user = (await authenticationStateTask)?.User;
            if (user.Identity.IsAuthenticated)
            {
                _userEmail = user.FindFirst(e => e.Type == ClaimTypes.Email)?.Value;
                // When the email claim exists, it fills the email field and the field is locked.
                _disableEmailInput = _userEmail != null;
                // Saved addresses are only requested for authenticated users.
                _clientAddresses = await client.GetFromJsonAsync<List<ClientAddress>>("api/ClientAddress");
            }

            RestaurantConfigView = await client.GetFromJsonAsync<RestaurantConfigView>("Restaurant/GetRestaurantOptions");
            // A restaurant guid keeps the page in use even when both online and in-table ordering
            // are disabled.
            if (!RestaurantConfigView.IsOrderSystemEnable && !RestaurantConfigView.IsInLocalOrdersEnable && string.IsNullOrEmpty(RestaurantGuid)) 
            {
                GoToMenu();
            }

            restaurantConfigResponse = await client.GetFromJsonAsync<RestaurantConfigResponse>("Restaurant/GetRestaurantConfig");

            var brands = await client.GetFromJsonAsync<List<BrandResponse>>("Restaurant/GetBrands");
            // Brands with no families and no day-menu families are dropped. Multibrand mode
            // needs more than one brand to remain after that.
            this.OrderState.brands = brands.Where(w => w.Families.Count() > 0 || w.MenuDayFamilies.Count() > 0).ToList();
            if (this.OrderState.brands.Count() > 1)
            {
                IsMultibrand = true;
            }

            restaurantScheduleList = await client.GetFromJsonAsync<List<RestaurantScheduleDayConfigResponse>>("Restaurant/GetSchedule");

            // An empty schedule, or one where no day is open, marks the kitchen closed and loads
            // the custom message shown for it.
            if (restaurantScheduleList.Where(w => w.IsOpen).Count() == 0)
            {
                this.IsKitchenClosed = true;
                this.CustomCloseMessage = await client.GetStringAsync("Restaurant/GetScheduleExceptionCustomCloseMessage");
            }

            this.socialMediaUrls = await client.GetFromJsonAsync<SocialMediaUrlsView>("Restaurant/GetSocialMedia");

            var famResponse = await client.GetFromJsonAsync<Response<FamilyResponse>>("Restaurant/GetMenu");
            families = famResponse.Results.ToList();
            this.OrderState.promotionNxMs = await client.GetFromJsonAsync<List<PromotionNxM>>("Promotion/GetPromotionNxM");
            this.OrderState.promotionSetDeliveryCost = await client.GetFromJsonAsync<List<PromotionSetDeliveryCost>>("Promotion/GetPromotionSetDeliveryCost");
            this.OrderState.promotionSetFixedPrice = await client.GetFromJsonAsync<List<PromotionSetFixedPrice>>("Promotion/GetPromotionSetFixedPrice");
            this.OrderState.promotionFreeFromX = await client.GetFromJsonAsync<List<PromotionFreeFromX>>("Promotion/GetPromotionFreeFromX");
            this.OrderState.ProductSurchargeList = await client.GetFromJsonAsync<List<ProductSurchargeView>>("ProductSurcharge/GetProductSurcharge");
            var polygonZones = await client.GetFromJsonAsync<List<PolygonZone>>("api/PolygonZone");
            // Sorting by descending priority puts the highest-priority zone first in
            // _polygonZones.
            _polygonZones = polygonZones.OrderByDescending(e => e.Priority).ToList();
            _isPolygonMode = restaurantConfigResponse.IsPolygonZoneEnabled;
            // Each payment option flag comes from its own request as a plain boolean.
            IsRedsys = await client.GetFromJsonAsync<bool>("RestaurantConfig/GetResysEnable");
            IsRedsysBizum = await client.GetFromJsonAsync<bool>("RestaurantConfig/GetRedsysBizumEnable");
            IsRedsysApplePay = await client.GetFromJsonAsync<bool>("RestaurantConfig/GetRedsysApplePayEnable");
            if (!string.IsNullOrEmpty(BusinessDataGuid))
            {
                // The guid is appended to the path. Without one, _businessData stays unset and the
                // company-link branch below is skipped.
                _businessData = await client.GetFromJsonAsync<BusinessData>("Client/GetBusinessData/" + BusinessDataGuid);
            }
            IsLoading = false;
            // Prerendering has no JavaScript, which following the links below calls, so the
            // choices start once the circuit is interactive.
            if (!RendererInfo.IsInteractive)
            {
                return;
            }
            // Example: saleLocationId "12", with today's schedule entry allowing in-table orders,
            // looks up sale location 12. A value that does not parse, such as "abc", falls through
            // to the next branch.
            if (int.TryParse(saleLocationId, out var saleLocationIdInt) && restaurantScheduleList.Any(w => w.DateOfDay.Date == this._restaurantTimeService.Now.Date && w.InLocalAvaliable))
            {
                var saleLocation = restaurantConfigResponse.SaleLocationResponse.FirstOrDefault(w => w.Id == saleLocationIdInt);
                if(saleLocation != null)
                {
                    // Only reached when the check above found a today entry that allows in-table
                    // orders, so First cannot throw here.
                    await SetDay(restaurantScheduleList.First(w => w.DateOfDay.Date == this._restaurantTimeService.Now.Date && w.InLocalAvaliable));
                    this.ShowSetSalesLocation = true;
                    // The delivery method must be set before the sale location. SetDeliveryMethod
                    // clears the ticket and raises the sale-location dialog, which is then closed
                    // again.
                    await SetDeliveryMethod(DeliveryMethods.InLocal);
                    await SetSaleLocation(saleLocation);
                    this.ShowSaleLocationDialog = false;
                    // The sale-location banner stays visible for three seconds while
                    // initialisation waits. The final StateHasChanged therefore runs only after
                    // this pause.
                    await Task.Delay(3000);
                    this.ShowSetSalesLocation = false;
                    // Marks that the order started from a scanned table.
                    IsQRScan = true;
                }
                else
                {
                    // A table id that matches no sale location falls back to choosing a day.
                    await OpenShowDaySelectDialog();
                }
            }
            else if (deliverymethods == "2" && restaurantScheduleList.Any(w => w.DateOfDay.Date == this._restaurantTimeService.Now.Date && w.InLocalAvaliable))
            {
                await SetDay(restaurantScheduleList.First(w => w.DateOfDay.Date == this._restaurantTimeService.Now.Date && w.InLocalAvaliable));
                await SetDeliveryMethod(DeliveryMethods.InLocal);
            }
            else if (!string.IsNullOrEmpty(RestaurantGuid))
            {
                // No day or delivery method is chosen here; the restaurant-order dialog takes
                // over.
                this.OrderState.IsOrderRestaurant = true;
                this.ShowOrderRestaurant = true;
            }
            else if (_businessData != null && restaurantScheduleList.Any(w => w.DateOfDay.Date == this._restaurantTimeService.Now.Date && w.DeliveryAvaliable))
            {
                if (_isPolygonMode)
                {
                    // The zone is looked up through the map script of the address dialog's
                    // autocomplete, so that dialog is shown while it is looked up.
                    _showAddressAutocomplete = true;
                    StateHasChanged();
                    // Business data without coordinates lies in no zone.
                    var polygonZone = _businessData.Latitude == null || _businessData.Longitude == null ? null
                        : await FindZone(new LatLng() { Lat = (decimal)_businessData.Latitude.Value, Lng = (decimal)_businessData.Longitude.Value });
                    _showAddressAutocomplete = false;
                    if (polygonZone is null)
                    {
                        // Delivery is still chosen below, and its address dialog shows this.
                        _placeErrorMsg = "Dirección fuera de la zona!";
                    }
                    else
                    {
                        this.OrderState.SetPolygonZone(polygonZone);
                    }
                }
                else
                {
                    // When no configured postal code equals the company's, FirstOrDefault passes
                    // null to SetPostalCode.
                    var postalCode = restaurantConfigResponse.PostalCodeConfigurationResponse.FirstOrDefault(e => e.PostalCode == _businessData.PostalCode);
                    this.OrderState.SetPostalCode(postalCode);
                }
                
                // With deliverymethods "0", SetDay has already chosen delivery.
                await SetDay(restaurantScheduleList.First(w => w.DateOfDay.Date == this._restaurantTimeService.Now.Date && w.DeliveryAvaliable));
                if (deliverymethods != "0")
                    await SetDeliveryMethod(DeliveryMethods.Delivery);
            }
            else
            {
                await OpenShowDaySelectDialog();
            }
            // Reached after every branch except the prerender return, so the dialog flags set
            // above are rendered together.
            this.IsLoading = false;
            StateHasChanged();
        }

        /// <summary>
        /// Only writes the scanned code to the console.
        /// </summary>
        private static void OnQrCodeScan(string code)
        {
            Console.WriteLine("OnQrCodeScan " + code);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after every render, not just the first, because firstRender is not checked.
            await JS.InvokeVoidAsync("loadJCode");
        }

        /// <summary>
        /// Stores the day in OrderState and closes the day dialog before a delivery method is
        /// chosen. Example: deliverymethods "1" on a day whose TakeAwayAvaliable is false opens the
        /// configuration dialog instead of choosing take-away.
        /// </summary>
        private async Task SetDay(RestaurantScheduleDayConfigResponse day)
        {
            this.OrderState.restaurantScheduleDayConfigSelected = day;
            this.ShowDaySelectDialog = false;
            // deliverymethods "0" picks delivery and "1" picks take-away, each only if the chosen
            // day allows it. Any other value, including null, opens the order configuration
            // dialog.
            if (deliverymethods == "0" && this.OrderState.restaurantScheduleDayConfigSelected.DeliveryAvaliable)
            {
                await SetDeliveryMethod(DeliveryMethods.Delivery);
            }
            else if (deliverymethods == "1" && this.OrderState.restaurantScheduleDayConfigSelected.TakeAwayAvaliable)
            {
                await SetDeliveryMethod(DeliveryMethods.TakeAway);
            }
            else
            {
                this.ShowConfigureOrderDialog = true;
            }
        }

        /// <summary>
        /// Clearing the ticket first keeps items and amounts from a previous method out of the new
        /// one. OrderState.Order must already exist.
        /// </summary>
        private async Task SetDeliveryMethod(DeliveryMethods deliveryMethods)
        {
            this.OrderState.ClearTicket();
            this.OrderState.Order.DeliveryMethodSelected = deliveryMethods;
            if (this.OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery)
            {
                // The customer is asked for an address each time delivery is chosen:
                // autocomplete in polygon mode, otherwise the postal code dialog. Only a company
                // link, whose zone or postal code is already set, uses the company's address.
                if (_businessData == null || (this.OrderState.postalCodeConfigurationSelected == null && this.OrderState.polygonZoneSelected == null))
                {
                    if (_isPolygonMode)
                    {
                        // The previous zone and autocompleted address are cleared so the dialog
                        // starts empty.
                        _selectedPolygonZone = null;
                        _autoCompleteAddress = null;
                        _showAddressAutocomplete = true;
                    }
                    else 
                    {
                        this.ShowPostalCodeDialog = true;
                    }
                }
                else
                {
                    // The new ticket lost the amounts of the company's zone or postal code.
                    if (this.OrderState.polygonZoneSelected != null)
                        this.OrderState.SetPolygonZone(this.OrderState.polygonZoneSelected);
                    else
                        this.OrderState.SetPostalCode(this.OrderState.postalCodeConfigurationSelected);
                    // The address joins four fields with ", ". Example: Line1 "Main 1", an empty
                    // Line2, Town "Town" and PostalCode "28001" give "Main 1, , Town, 28001".
                    this.OrderState.Order.OrderBusinessDataView = new OrderBusinessDataView()
                    {
                        Address = _businessData.Line1 + ", " + _businessData.Line2 + ", " + _businessData.Town + ", " + _businessData.PostalCode,
                        MailMessage = _businessData.MailMessage,
                        Name = _businessData.Name,
                        BusinessDataId = _businessData.Id
                    };

                    // The delivery address is copied field by field from the company, so no
                    // address dialog is needed.
                    this.OrderState.Order.DeliveryAddress.Line1 = _businessData.Line1;//Calle
                    this.OrderState.Order.DeliveryAddress.Line2 = _businessData.Line2;//Piso, Puerta
                    this.OrderState.Order.DeliveryAddress.Town = _businessData.Town;//Población/Provincia
                    this.OrderState.Order.DeliveryAddress.PostalCode = _businessData.PostalCode;//Código Postal
                }
            }
            else if (DeliveryMethods.InLocal == this.OrderState.Order.DeliveryMethodSelected)
            {
                // In-table orders need a table, so the sale-location dialog is raised.
                this.ShowSaleLocationDialog = true;
            }
            else if (DeliveryMethods.TakeAway == this.OrderState.Order.DeliveryMethodSelected)
            {
                // The take-away minimum comes from the restaurant configuration and is cast to
                // decimal.
                this.OrderState.MinAmount = (decimal)restaurantConfigResponse.TakeAwayMinimumOrder;
                // A cancelled-payment cart id shows the load-order dialog, but only when take-away
                // is chosen.
                if (!string.IsNullOrEmpty(cancelpaycartId))
                {
                    this.ShowLoadOrder = true;
                }

                // When the configuration asks for the number of diners, that dialog opens for
                // take-away.
                if (restaurantConfigResponse.NumberDiners)
                {
                    OpenNumberDiners();
                }
            }

            if (IsMultibrand)
            {
                // Every change of method resets SelectedBrand to 0. SetBrand otherwise sets it to
                // a brand's Id.
                this.OrderState.SelectedBrand = 0;
            }

            // Families are refreshed for the new method and brand. The page is then re-rendered
            // before the hideModal script runs.
            await ShowFamilies();
            StateHasChanged();
            await JS.InvokeVoidAsync("hideModal");
        }

        /// <summary>
        /// Stores the brand's Id as the selection and refreshes and re-renders the families,
        /// without clearing the ticket.
        /// </summary>
        private async Task SetBrand(BrandResponse brand)
        {
            this.OrderState.SelectedBrand = brand.Id;
            await ShowFamilies();
            StateHasChanged();
        }
    }
}
