/*
 * Sets up the event-ordering page and drives its step-by-step flow. On first load it fetches the
 * restaurant config, brands, menu, schedule events, promotions, surcharges and delivery zones,
 * then opens the event picker. From there, SetEvent, SetDeliveryMethod, optionally SetBrand, and
 * SetClientAddress or SetPostalCode each record a choice on OrderState and switch which dialog is
 * open. ShowFamilies rebuilds the visible menu from those choices. AddToOrder turns the chosen
 * item and toppings into an order line, then reapplies promotions, surcharges and the postal-code
 * rule.
 */
using Blazored.LocalStorage;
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
using System.Text.Json;
using System.Net.WebSockets;
using System.Web;
using NodaTime;
using System;
using FluentValidation;
using System.Linq;

namespace PeltaLin.Client.Pages
{
    public partial class Events
    {

        /// <summary>
        /// True while AddToOrder builds and stores a line, and cleared only after the item dialog
        /// has closed and a 600 ms pause has passed.
        /// </summary>
        public bool IsCalculating { get; set; }

        /// <summary>
        /// True for the whole of OnInitializedAsync, since every request there is awaited in turn;
        /// it is cleared just before the event picker opens.
        /// </summary>
        public bool IsLoading { get; set; }
        public bool IsProcessing { get; set; }

        /// <summary>
        /// Awaited at the start of OnInitializedAsync to get the signed-in user.
        /// </summary>
        [CascadingParameter] private Task<AuthenticationState>? authenticationStateTask { get; set; }
        protected override async Task OnInitializedAsync()
        {
            IsLoading = true;

            // Every later request on this page goes through this client using relative paths.
            client = HttpClientHelper.GetClient();

            var authState = await authenticationStateTask;
            user = authState?.User;

            // Only signed-in users get their email claim and saved addresses loaded; anonymous
            // visitors skip both requests.
            if (user.Identity.IsAuthenticated)
            {
                _userEmail = user.FindFirst(c =>
                    c.Type == System.Security.Claims.ClaimTypes.Email)?.Value;
                // When the token carries an email claim, the email input is locked, so the order
                // uses the account's email.
                _disableEmailInput = _userEmail != null;
                _clientAddresses = await client.GetFromJsonAsync<List<ClientAddress>>("api/ClientAddress");
            }


            restaurantConfigResponse = await client.GetFromJsonAsync<RestaurantConfigResponse>("Restaurant/GetRestaurantConfig");

            // Brands with neither regular nor menu-day families are dropped before counting. For
            // example, three brands where one sells nothing leave two, which still counts as
            // multibrand below.
            this.OrderState.brands = (await client.GetFromJsonAsync<List<BrandResponse>>("Restaurant/GetBrands")).Where(w => w.Families.Count() > 0 || w.MenuDayFamilies.Count() > 0).ToList();

            // Only more than one brand with families counts as multibrand; a single brand's
            // families are shown without a brand to pick.
            if (this.OrderState.brands.Count() > 1)
            {
                IsMultibrand = true;
            }

            restaurantScheduleEventResponses = await client.GetFromJsonAsync<List<RestaurantScheduleEventResponse>>("Restaurant/GetScheduleEvents");

            socialMediaUrls = await client.GetFromJsonAsync<SocialMediaUrlsView>("Restaurant/GetSocialMedia");

            // The regular menu is fetched once and kept; ShowFamilies filters it again on every
            // call.
            families = (await client.GetFromJsonAsync<Response<FamilyResponse>>("Restaurant/GetMenu")).Results.ToList();

            // The promotion and surcharge lists are stored on OrderState, which AddToOrderState
            // hands to PromotionHelper and ProductSurchargeHelper after each line is added.
            this.OrderState.promotionNxMs = await client.GetFromJsonAsync<List<PromotionNxM>>("Promotion/GetPromotionNxM");

            this.OrderState.promotionSetDeliveryCost = await client.GetFromJsonAsync<List<PromotionSetDeliveryCost>>("Promotion/GetPromotionSetDeliveryCost");

            this.OrderState.promotionSetFixedPrice = await client.GetFromJsonAsync<List<PromotionSetFixedPrice>>("Promotion/GetPromotionSetFixedPrice");

            this.OrderState.promotionFreeFromX = await client.GetFromJsonAsync<List<PromotionFreeFromX>>("Promotion/GetPromotionFreeFromX");

            this.OrderState.ProductSurchargeList = await client.GetFromJsonAsync<List<ProductSurchargeView>>("ProductSurcharge/GetProductSurcharge");

            var polygonZonesResult = await client.GetFromJsonAsync<List<PolygonZone>>("api/PolygonZone");
            // Zones are sorted from highest priority down, so where zones overlap, a walk from the
            // start of the list meets the higher-priority zone first.
            _polygonZones = polygonZonesResult.OrderByDescending(e => e.Priority).ToList();
            // This flag sets which delivery path is used: the address autocomplete with zone
            // lookup, or the postal-code dialog.
            _isPolygonMode = restaurantConfigResponse.IsPolygonZoneEnabled;

            IsRedsys = await client.GetFromJsonAsync<bool>("RestaurantConfig/GetResysEnable");

            IsLoading = false;

            // Opening the event picker starts the flow; nothing else can be chosen until SetEvent
            // runs.
            ShowEventSelectDialog = true;

            StateHasChanged();
        }

        /// <summary>
        /// The firstRender flag is not checked, so the JavaScript function loadJCode is called
        /// after every render.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await JS.InvokeVoidAsync("loadJCode");
        }

        /// <summary>
        /// Stores the chosen event, which ShowFamilies later reads for the menu-week request and
        /// the weekday filter, then swaps the event picker for the order-configuration dialog.
        /// </summary>
        async void SetEvent(RestaurantScheduleEventResponse eventRes)
        {
            restaurantScheduleEventResponseSelected = eventRes;
            // The event's day is the day ordered for: promotions, coupons and banners go by its weekday.
            this.OrderState.restaurantScheduleDayConfigSelected = new RestaurantScheduleDayConfigResponse { DateOfDay = eventRes.EventDay };
            ShowEventSelectDialog = false;
            ShowConfigureOrderDialog = true;
        }

        /// <summary>
        /// Stores the delivery method and opens the follow-up step for it. Either way, it ends by
        /// rebuilding the menu and hiding the modal.
        /// </summary>
        async void SetDeliveryMethod(DeliveryMethods deliveryMethods)
        {
            // The ticket is cleared before the new method is stored, so a change of method starts
            // from a fresh ticket.
            this.OrderState.ClearTicket();

            this.OrderState.Order.DeliveryMethodSelected = deliveryMethods;

            if (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery)
            {
                if (_isPolygonMode)
                {
                    // The previous zone and autocomplete text are reset, so an address chosen
                    // earlier cannot carry over into this delivery.
                    _selectedPolygonZone = null;
                    _autoCompleteAddress = null;
                    _showAddressAutocomplete = true;
                }
                else
                {
                    ShowPostalCodeDialog = true;
                }
            }
            else if (DeliveryMethods.TakeAway == this.OrderState.Order.DeliveryMethodSelected)
            {
                // Only take-away sets its minimum here; for delivery the minimum is left to the
                // address or postal-code step.
                this.OrderState.MinAmount = (decimal)restaurantConfigResponse.TakeAwayMinimumOrder;
                if (this.restaurantConfigResponse.NumberDiners)
                {
                    // For take-away, diners are asked for at once. For delivery, SetClientAddress
                    // or SetPostalCode asks after the address is chosen.
                    await OpenNumberDiners();
                }
            }
            if (IsMultibrand)
            {
                // Resetting to 0 means that, until SetBrand runs, ShowFamilies keeps only families
                // listing a brand whose Id is 0.
                this.OrderState.SelectedBrand = 0;
            }
            // The menu is built straight away, even while the address or postal-code dialog is
            // still open.
            await ShowFamilies();
            StateHasChanged();
            await JS.InvokeVoidAsync("hideModal");
        }

        /// <summary>
        /// Changing brand rebuilds the menu with the same event and delivery method.
        /// </summary>
        async Task SetBrand(BrandResponse brand)
        {
            this.OrderState.SelectedBrand = brand.Id;
            await ShowFamilies();
            StateHasChanged();
        }

        /// <summary>
        /// Rebuilds allFamilies from the regular menu plus the menu-day families for the event's
        /// weekday, keeping only what is enabled and visible for the chosen delivery method, for
        /// events and, in multibrand mode, for the selected brand.
        /// </summary>
        async Task ShowFamilies()
        {
            // The search text and search bar state are cleared, so the rebuilt list is shown
            // unfiltered.
            searchInput = "";

            searchBarState = "";

            // Any failure while fetching banners is caught and ignored, so the menu still loads
            // and bannerConfig keeps its earlier value.
            try
            {
                var dayOfWeek = (int)this.OrderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek;
                // The weekday and the delivery method go into the banner path as their enum
                // integer values.
                int deliveryMethod = (int)this.OrderState.Order.DeliveryMethodSelected;
                bannerConfig = await client.GetFromJsonAsync<List<BannerConfigView>>($"api/Banner/GetByDayDeliveryMethos/{dayOfWeek}/{deliveryMethod}");
            }
            catch (Exception ex)
            {
            }
            var dateSelected = restaurantScheduleEventResponseSelected.EventDay;
            // The event date is formatted with the invariant culture in a fixed pattern, so the
            // path segment does not depend on the browser's culture settings.
            menuDayFamilies = (await client.GetFromJsonAsync<Response<MenuDayFamilyResponse>>("Restaurant/GetMenuWeek/" + dateSelected.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture))).Results.ToList();

            // Menu-day families for the event's weekday are copied into FamilyResponse and
            // ItemResponse shapes, so both menus pass through the same filters below. Brands keep
            // only their Id, the one field the brand filter compares, and each item's FamilyId is
            // set from its day family.
            var menuDay = menuDayFamilies.Where(w => w.Weekday == (int)restaurantScheduleEventResponseSelected.EventDay.DayOfWeek).Select(s => new FamilyResponse()
            {
                Id = s.Id,
                Name = s.Name,
                Description = s.Description,
                Order = s.Order,
                HideInDelivery = s.HideInDelivery,
                HideInDigitalMenu = s.HideInDigitalMenu,
                HideInEvent = s.HideInEvent,
                HideInNormalShop = s.HideInNormalShop,
                HideInSaleLocation = s.HideInSaleLocation,
                HideInTakeAway = s.HideInTakeAway,
                IsDisable = s.IsDisable,
                IsTPVExclusive = s.IsTPVExclusive,
                Brands = s.Brands.Select(i => new BrandResponse { Id = i.Id }),
                Items = s.Items.Select(i => new ItemResponse()
                {
                    Id = i.Id,
                    Name = i.Name,
                    FamilyId = s.Id,
                    Order = i.Order,
                    BasePrice = i.BasePrice,
                    DeliveryPriceVariation = i.DeliveryPriceVariation,
                    InLocalPriceVariation = i.InLocalPriceVariation,
                    TakeAwayPriceVariation = i.TakeAwayPriceVariation,
                    Description = i.Description,
                    ImageUrl = i.ImageUrl,
                    ImageBigUrl = i.ImageBigUrl,
                    IsDisable = i.IsDisable,
                    HideInDigitalMenu = i.HideInDigitalMenu,
                    HideInDelivery = i.HideInDelivery,
                    HideInTakeAway = i.HideInTakeAway,
                    HideInSaleLocation = i.HideInSaleLocation,
                    HideInEvent = i.HideInEvent,
                    HideInNormalShop = i.HideInNormalShop,
                    Vegan = i.Vegan,
                    AllergenCelery = i.AllergenCelery,
                    AllergenCrustaceans = i.AllergenCrustaceans,
                    AllergenEggs = i.AllergenEggs,
                    AllergenFish = i.AllergenFish,
                    AllergenGluten = i.AllergenGluten,
                    AllergenLupins = i.AllergenLupins,
                    AllergenMilk = i.AllergenMilk,
                    AllergenMollusks = i.AllergenMollusks,
                    AllergenMustard = i.AllergenMustard,
                    AllergenNuts = i.AllergenNuts,
                    AllergenPeanuts = i.AllergenPeanuts,
                    AllergenSesame = i.AllergenSesame,
                    AllergenSoya = i.AllergenSoya,
                    AllergenSulphites = i.AllergenSulphites,
                    ToppingGroupResponse = i.ToppingGroupResponse.Select(x => new ToppingGroupResponse()
                    {
                        Id = x.Id,
                        Name = x.Name,
                        Order = x.Order,
                        MinSelected = x.MinSelected,
                        MaxSelected = x.MaxSelected,
                        MaxMultipleTopping = x.MaxMultipleTopping,
                        ToppingResponse = x.ToppingResponse.Select(y => new ToppingResponse()
                        {
                            Id = y.Id,
                            Name = y.Name,
                            Order = y.Order,
                            Price = y.Price,
                            Description = y.Description,
                            IsDisable = y.IsDisable,
                            Quantity = y.Quantity,
                            Vegan = y.Vegan,
                            HalalFood = y.HalalFood,
                            KosherFood = y.KosherFood,
                            GlutenFree = y.GlutenFree,
                            NoFructose = y.NoFructose,
                            NoLactose = y.NoLactose,
                            Spicy = y.Spicy,
                            AllergenCelery = y.AllergenCelery,
                            AllergenCrustaceans = y.AllergenCrustaceans,
                            AllergenEggs = y.AllergenEggs,
                            AllergenFish = y.AllergenFish,
                            AllergenGluten = y.AllergenGluten,
                            AllergenLupins = y.AllergenLupins,
                            AllergenMilk = y.AllergenMilk,
                            AllergenMollusks = y.AllergenMollusks,
                            AllergenMustard = y.AllergenMustard,
                            AllergenNuts = y.AllergenNuts,
                            AllergenPeanuts = y.AllergenPeanuts,
                            AllergenSesame = y.AllergenSesame,
                            AllergenSoya = y.AllergenSoya,
                            AllergenSulphites = y.AllergenSulphites

                        })
                    })
                }).ToList()
            }).ToList();

            // Clearing first stops repeated calls, such as brand changes, from piling up duplicate
            // families.
            allFamilies.Clear();

            if (DeliveryMethods.Delivery == this.OrderState.Order.DeliveryMethodSelected)
            {
                // A family is kept only if it is enabled and not hidden for delivery or events,
                // and at least one of its items passes the same three tests. In multibrand mode it
                // must also list the selected brand. For example, a family whose only item is
                // hidden in delivery is dropped, even if the family itself is visible.
                allFamilies.AddRange(families.Where(w => w.IsDisable == false &&
                w.HideInDelivery == false && w.HideInEvent == false &&
                w.Items.Where(a => a.IsDisable == false && a.HideInDelivery == false && a.HideInEvent == false).Count() > 0 &&
                (IsMultibrand ? w.Brands.Where(e => e.Id == this.OrderState.SelectedBrand).Count() > 0 : true)).ToList());
                allFamilies.AddRange(menuDay.Where(w => w.IsDisable == false &&
                w.HideInDelivery == false && w.HideInEvent == false &&
                w.Items.Where(a => a.IsDisable == false && a.HideInDelivery == false && a.HideInEvent == false).Count() > 0 &&
                (IsMultibrand ? w.Brands.Where(e => e.Id == this.OrderState.SelectedBrand).Count() > 0 : true)).ToList());
            }

            if (DeliveryMethods.TakeAway == this.OrderState.Order.DeliveryMethodSelected)
            {
                // The same filter as delivery, using the take-away flags; any other delivery
                // method leaves allFamilies empty.
                allFamilies.AddRange(families.Where(w => w.IsDisable == false &&
                w.HideInTakeAway == false && w.HideInEvent == false &&
                w.Items.Where(a => a.IsDisable == false && a.HideInTakeAway == false && a.HideInEvent == false).Count() > 0 &&
                 (IsMultibrand ? w.Brands.Where(e => e.Id == this.OrderState.SelectedBrand).Count() > 0 : true)).ToList());
                allFamilies.AddRange(menuDay.Where(w => w.IsDisable == false &&
                w.HideInTakeAway == false && w.HideInEvent == false &&
                w.Items.Where(a => a.IsDisable == false && a.HideInTakeAway == false && a.HideInEvent == false).Count() > 0 &&
                (IsMultibrand ? w.Brands.Where(e => e.Id == this.OrderState.SelectedBrand).Count() > 0 : true)).ToList());
            }

            ShowConfigureOrderDialog = false;

            StateHasChanged();

            await JS.InvokeVoidAsync("hideModal");
        }

        /// <summary>
        /// Applies a saved address. In polygon mode, a failed zone lookup sets an error message and
        /// returns with every dialog still open and the order untouched. Otherwise the zone is set
        /// and the address fields are copied into the order.
        /// </summary>
        async System.Threading.Tasks.Task SetClientAddress(ClientAddress clientAddress)
        {
            if (_isPolygonMode)
            {
                var zone = await FindZone(clientAddress.Coordinates);
                if (zone == null)
                {
                    _placeErrorMsg = "Dirección fuera de la zona!";
                    return;
                }

                this.OrderState.SetPolygonZone(zone);
                // The address fields are copied only in polygon mode; the postal-code branch below
                // stores just the matching postal-code entry.
                this.OrderState.Order.DeliveryAddress.Line1 = clientAddress.Line1;
                this.OrderState.Order.DeliveryAddress.Line2 = clientAddress.Line2;
                this.OrderState.Order.DeliveryAddress.Town = clientAddress.Town;
                this.OrderState.Order.DeliveryAddress.PostalCode = clientAddress.PostalCode;
            }
            else
            {
                // FirstOrDefault yields null when no configured postal code matches, and that null
                // is what SetPostalCode receives.
                var postalCode = restaurantConfigResponse.PostalCodeConfigurationResponse.FirstOrDefault(e => e.PostalCode == clientAddress.PostalCode);

                this.OrderState.SetPostalCode(postalCode);
            }
            // The chosen address is recorded in both modes, once the zone or postal code has been
            // applied.
            _selectedAddress = clientAddress;

            // All setup dialogs are closed, whichever one led here.
            ShowPostalCodeDialog = false;
            _showAddressAutocomplete = false;
            ShowSaleLocationDialog = false;
            ShowConfigureOrderDialog = false;

            await JS.InvokeVoidAsync("hideModal");
            if (restaurantConfigResponse.NumberDiners)
            {
                OpenNumberDiners();
            }
        }
        /// <summary>
        /// Used for a postal code picked from the dialog; it closes the same dialogs as
        /// SetClientAddress and then asks for diners when the config requires it.
        /// </summary>
        async Task SetPostalCode(PostalCodeConfigurationResponse postalCodeConfigurationResponse)
        {
            this.OrderState.SetPostalCode(postalCodeConfigurationResponse);
            ShowPostalCodeDialog = false;
            ShowSaleLocationDialog = false;
            ShowConfigureOrderDialog = false;
            await JS.InvokeVoidAsync("hideModal");
            if (restaurantConfigResponse.NumberDiners)
            {
                await OpenNumberDiners();
            }
        }

        /// <summary>
        /// Adds the selected item only if the topping selection validates. Otherwise it sets
        /// ToppingManagerValid to false and leaves the order unchanged.
        /// </summary>
        async Task AddToOrder()
        {
            if (toppingManager.Validate())
            {
                IsCalculating = true;
                var orderLine = new OrderLineView
                {
                    ItemId = selectedItem.Id,
                    Name = selectedItem.Name,
                    FamilyId = selectedItem.FamilyId,
                    Price = selectedItem.GetPriceByDeliveryMethods(this.OrderState.Order.DeliveryMethodSelected),
                    Quantity = OrderState.SelectedQuantity,
                    Toppings = new List<OrderLineToppingView>()
                };

                // Only groups with at least one selected topping are read, in order of group name,
                // so a line's toppings are grouped alphabetically by group.
                foreach (var item in toppingManager.ToppingGroupRepresentations.Where(w => w.Toppings.Any(a => a.selected > 0)).ToList().OrderBy(o => o.ToppingGroupResponse.Name))
                {
                    foreach (var topping in item.Toppings.Where(w => w.selected > 0).ToList())
                    {
                        // Name, price and id come from the group's topping list; the selection
                        // itself supplies only the id and count.
                        var toppingInfo = item.ToppingGroupResponse.ToppingResponse.Where(w => w.Id == topping.ToppingId).FirstOrDefault();

                        var orderLineTopping = new OrderLineToppingView
                        {
                            Name = toppingInfo.Name,
                            Price = toppingInfo.Price,
                            ToppingId = toppingInfo.Id,
                            Quantity = topping.selected,
                            OrderLineToppingOrder = item.ToppingGroupResponse.Order
                        };
                        orderLine.Toppings.Add(orderLineTopping);
                    }
                }
                AddToOrderState(orderLine);

                await CloseExtraDialog();
                // The item dialog closes before the 600 ms wait, and IsCalculating stays true
                // until the wait ends.
                await Task.Delay(600);
                IsCalculating = false;
            }
            else
            {
                ToppingManagerValid = false;
            }

        }

        /// <summary>
        /// Stores a line, then recomputes shipping, promotions, surcharges and the postal-code rule
        /// on the whole order.
        /// </summary>
        private void AddToOrderState(OrderLineView orderLine)
        {
            // Lines merge only when both the new line and an existing line of the same item have
            // no toppings. For example, 2 plain of an item followed by 3 plain give one line of 5,
            // while any line with toppings is always added as its own line.
            if (this.OrderState.Order.OrderLines.Where(w => w.ItemId == orderLine.ItemId && w.Toppings.Count == 0).Count() > 0 && orderLine.Toppings.Count == 0)
            {
                // The incoming line's quantity lands on the line already held in the order, and the
                // newly built line is discarded.
                var existingLine = this.OrderState.Order.OrderLines.Where(w => w.ItemId == orderLine.ItemId && w.Toppings.Count == 0).First();
                existingLine.Quantity = existingLine.Quantity + orderLine.Quantity;
            }
            else
            {
                this.OrderState.Order.OrderLines.Add(orderLine);
            }

            // Shipping is waived once the total, including the new line, reaches FreeFrom; a
            // FreeFrom of 0 turns the waiver off. For example, with FreeFrom 30 and a total of 32,
            // shipping becomes 0.
            if (this.OrderState.Order.GetTotalPrice() >= this.OrderState.FreeFrom && this.OrderState.FreeFrom > 0)
            {
                this.OrderState.Order.ShippingCosts = 0;
            }

            // Promotions are applied first, then surcharges, then the postal-code rule, on every
            // add.
            PromotionHelper.ApplyPromotion(OrderState);

            ProductSurchargeHelper.Apply(OrderState);

            this.OrderState.ApplyPostalCodeRule();
        }

        private void CloseSureDelete()
        {
            // Only the flag is lowered; orderLineViewToDelete keeps the last line offered for
            // deletion.
            SureDelete = false;
        }

        /// <summary>
        /// Remembers which line is pending deletion and raises the confirmation flag.
        /// </summary>
        private void OpenSureDelete(OrderLineView line)
        {
            SureDelete = true;
            orderLineViewToDelete = line;

        }

    }
}
