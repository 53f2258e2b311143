/*
 * Loads the shop menu for the chosen day and delivery method, handles the customer's choice of
 * address, postal code or sale location, and adds configured products to the order. ShowFamilies
 * fetches banners and the weekly menu over HTTP and turns the day's menu families into
 * FamilyResponse objects. It then merges those with the families collection into allFamilies,
 * filtered by the selected delivery method. The Set* methods write into the shared OrderState,
 * close the dialogs and hide the modal through JS interop, then may flag a pending order load or
 * open the diners prompt. AddToOrder builds an order line from the topping selection, and
 * AddToOrderState merges it and reapplies the pricing rules.
 */
using System.Net.Http.Json;
using System.Globalization;
using System.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.ShopClient;
using PeltaLin.Client.Helper;

namespace PeltaLin.Client.Pages
{
    public partial class Index : ComponentBase
    {
        #region Family Methods
        
        /// <summary>
        /// Rebuilds allFamilies for the day and delivery method already held in OrderState, so both
        /// must be set before this runs.
        /// </summary>
        private async Task ShowFamilies()
        {
            searchInput = "";
            searchBarState = "";
            // A failed banner request is swallowed, and bannerConfig keeps its earlier value. The
            // URL uses enum numbers; for example, a Tuesday delivery sends 2 (DayOfWeek counts
            // from Sunday = 0) and the numeric value of DeliveryMethods.Delivery.
            try
            {
                int dayOfWeek = (int)this.OrderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek;
                int typeDelivery = (int)this.OrderState.Order.DeliveryMethodSelected;

                bannerConfig = await client.GetFromJsonAsync<List<BannerConfigView>>($"api/Banner/GetByDayDeliveryMethos/{dayOfWeek}/{typeDelivery}");
            }
            catch (Exception)
            {
            }
            
            var dateOfDay = this.OrderState.restaurantScheduleDayConfigSelected.DateOfDay;
            // The date is formatted with the invariant culture, so the path segment has the same
            // year-month-day hour:minute:second shape whatever the browser culture. This call has
            // no try block, so an HTTP or deserialization failure propagates to the caller.
            var menuWeek = await client.GetFromJsonAsync<Response<MenuDayFamilyResponse>>("Restaurant/GetMenuWeek/" + dateOfDay.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            menuDayFamilies = menuWeek.Results.ToList();
            // Keeps only menu families whose Weekday equals the selected day's DayOfWeek number.
            // Each is copied into a FamilyResponse, and every item gets FamilyId set to its
            // family's Id. Brands carry only the Id, which is all the multibrand filter below
            // reads. Brand and topping sequences stay lazy projections, so they are evaluated
            // again on each enumeration.
            var menuDay = menuDayFamilies.Where(w => w.Weekday == (int)this.OrderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek).Select(s => new FamilyResponse
            {
                Id = s.Id, Name = s.Name,Description = s.Description, Order = s.Order,HideInDelivery = s.HideInDelivery, HideInDigitalMenu = s.HideInDigitalMenu,HideInEvent = s.HideInEvent,HideInNormalShop = s.HideInNormalShop,
                HideInSaleLocation = s.HideInSaleLocation, HideInTakeAway = s.HideInTakeAway, IsDisable = s.IsDisable,IsTPVExclusive = s.IsTPVExclusive,
                Brands = s.Brands.Select(i => new BrandResponse {Id = i.Id}),
                Items = s.Items.Select(i => new ItemResponse
                {
                    Id = i.Id,
                    Name = i.Name,
                    FamilyId = s.Id, Order = i.Order,BasePrice = i.BasePrice, DeliveryPriceVariation = i.DeliveryPriceVariation, InLocalPriceVariation = i.InLocalPriceVariation, TakeAwayPriceVariation = i.TakeAwayPriceVariation,
                    Description = i.Description, ImageUrl = i.ImageUrl, ImageBigUrl = i.ImageBigUrl, IsDisable = i.IsDisable, HideInDigitalMenu = i.HideInDigitalMenu, HideInDelivery = i.HideInDelivery, HideInTakeAway = i.HideInTakeAway, HideInSaleLocation = i.HideInSaleLocation, HideInEvent = i.HideInEvent, HideInNormalShop = i.HideInNormalShop, Vegan = i.Vegan, AllergenCelery = i.AllergenCelery,
                    AllergenCrustaceans = i.AllergenCrustaceans, AllergenEggs = i.AllergenEggs, AllergenFish = i.AllergenFish, AllergenGluten = i.AllergenGluten, AllergenLupins = i.AllergenLupins, AllergenMilk = i.AllergenMilk, AllergenMollusks = i.AllergenMollusks, AllergenMustard = i.AllergenMustard, AllergenNuts = i.AllergenNuts, AllergenPeanuts = i.AllergenPeanuts, AllergenSesame = i.AllergenSesame, AllergenSoya = i.AllergenSoya, AllergenSulphites = i.AllergenSulphites,
                    ToppingGroupResponse = i.ToppingGroupResponse.Select(x => new ToppingGroupResponse
                    {
                        Id = x.Id, Name = x.Name, Order = x.Order, MinSelected = x.MinSelected, MaxSelected = x.MaxSelected, MaxMultipleTopping = x.MaxMultipleTopping,
                        ToppingResponse = x.ToppingResponse.Select(y => new ToppingResponse
                        {
                            Id = y.Id, Name = y.Name, Order = y.Order, Price = y.Price, Description = y.Description, IsDisable = y.IsDisable, Quantity = y.Quantity, Vegan = y.Vegan, HalalFood = y.HalalFood, KosherFood = y.KosherFood,
                            GlutenFree = y.GlutenFree, NoFructose = y.NoFructose, NoLactose = y.NoLactose, Spicy = y.Spicy, AllergenCelery = y.AllergenCelery, AllergenCrustaceans = y.AllergenCrustaceans, AllergenEggs = y.AllergenEggs, AllergenFish = y.AllergenFish, AllergenGluten = y.AllergenGluten,
                            AllergenLupins = y.AllergenLupins, AllergenMilk = y.AllergenMilk, AllergenMollusks = y.AllergenMollusks, AllergenMustard = y.AllergenMustard, AllergenNuts = y.AllergenNuts, AllergenPeanuts = y.AllergenPeanuts, AllergenSesame = y.AllergenSesame, AllergenSoya = y.AllergenSoya, AllergenSulphites = y.AllergenSulphites
                        })
                    })
                }).ToList()
            }).ToList();

            // Cleared first so repeated calls do not stack duplicate families.
            allFamilies.Clear();
            
            // A family is shown only when it is enabled and not hidden for this method or the
            // normal shop. It also needs at least one item passing the same checks, and in
            // multibrand mode it must list the selected brand. Regular families go in before the
            // day's menu families. For example, a family whose two items are one disabled and one
            // HideInDelivery is dropped here but can still appear for TakeAway.
            if (this.OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery)
            {
                allFamilies.AddRange(families.Where(w => !w.IsDisable && !w.HideInDelivery && !w.HideInNormalShop && w.Items.Count(a => !a.IsDisable && !a.HideInDelivery && !a.HideInNormalShop) > 0 && (!IsMultibrand || w.Brands.Count(e => e.Id == this.OrderState.SelectedBrand) > 0)));
                allFamilies.AddRange(menuDay.Where(w => !w.IsDisable && !w.HideInDelivery && !w.HideInNormalShop && w.Items.Count(a => !a.IsDisable && !a.HideInDelivery && !a.HideInNormalShop) > 0 && (!IsMultibrand || w.Brands.Count(e => e.Id == this.OrderState.SelectedBrand) > 0)));
            }

            // Same rule as for delivery, but read from the HideInTakeAway flags.
            if (DeliveryMethods.TakeAway == this.OrderState.Order.DeliveryMethodSelected)
            {
                allFamilies.AddRange(families.Where(w => !w.IsDisable && !w.HideInTakeAway && !w.HideInNormalShop && w.Items.Count(a => !a.IsDisable && !a.HideInTakeAway && !a.HideInNormalShop) > 0 && (!IsMultibrand || w.Brands.Count(e => e.Id == this.OrderState.SelectedBrand) > 0)));
                allFamilies.AddRange(menuDay.Where(w => !w.IsDisable && !w.HideInTakeAway && !w.HideInNormalShop && w.Items.Count(a => !a.IsDisable && !a.HideInTakeAway && !a.HideInNormalShop) > 0 && (!IsMultibrand || w.Brands.Count(e => e.Id == this.OrderState.SelectedBrand) > 0)));
            }

            // InLocal reads the HideInSaleLocation flags. A delivery method outside these three
            // cases adds nothing, so allFamilies stays empty.
            if (DeliveryMethods.InLocal == this.OrderState.Order.DeliveryMethodSelected)
            {
                allFamilies.AddRange(families.Where(w => !w.IsDisable && !w.HideInSaleLocation && !w.HideInNormalShop && w.Items.Count(a => !a.IsDisable && !a.HideInSaleLocation && !a.HideInNormalShop) > 0 && (!IsMultibrand || w.Brands.Count(e => e.Id == this.OrderState.SelectedBrand) > 0)));
                allFamilies.AddRange(menuDay.Where(w => !w.IsDisable && !w.HideInSaleLocation && !w.HideInNormalShop && w.Items.Count(a => !a.IsDisable && !a.HideInSaleLocation && !a.HideInNormalShop) > 0 && (!IsMultibrand || w.Brands.Count(e => e.Id == this.OrderState.SelectedBrand) > 0)));
            }

            ShowConfigureOrderDialog = false;
            
            // When itemId parses as a number, the product is opened directly once the menu is
            // ready. Only families that contain an enabled item with that id, shown for the chosen
            // method, are searched, so a disabled or hidden product is silently not opened.
            if (int.TryParse(itemId, out var itemIdInt))
            {
                var method = this.OrderState.Order.DeliveryMethodSelected;
                // Maps the method to its hide flag: Delivery uses HideInDelivery, TakeAway uses
                // HideInTakeAway, and any other method uses HideInSaleLocation. The first family
                // that matches wins.
                var family = allFamilies.Where(w => w.Items.Count(w2 => w2.Id == itemIdInt && !w2.IsDisable && !w2.HideInNormalShop
                    && !(method == DeliveryMethods.Delivery ? w2.HideInDelivery : method == DeliveryMethods.TakeAway ? w2.HideInTakeAway : w2.HideInSaleLocation)) > 0).FirstOrDefault();
                if (family != null)
                {
                    // The family is known to contain this id, so First finds a match. It takes the
                    // first item with that id in the family.
                    var item = family.Items.Where(w => w.Id == itemIdInt).First();
                
                    await OpenExtraDialog(item);
                }
            }
            
            // Renders the rebuilt list before the modal is hidden in the browser.
            StateHasChanged();
            await JS.InvokeVoidAsync("hideModal");
        }

        /// <summary>
        /// In polygon mode the zone is resolved from the address coordinates. When no zone is
        /// found, only the error message is set and the method returns, leaving the dialogs open
        /// and the order unchanged.
        /// </summary>
        private async Task SetClientAddress(ClientAddress? clientAddress)
        {
            if (_isPolygonMode)
            {
                var polygonZone = await FindZone(clientAddress.Coordinates);
                if (polygonZone is null)
                {
                    _placeErrorMsg = "Dirección fuera de la zona!";
                    return;
                }
                
                this.OrderState.SetPolygonZone(polygonZone);

                // Only these four address fields are copied into the order's delivery address.
                this.OrderState.Order.DeliveryAddress.Line1 = clientAddress.Line1;
                this.OrderState.Order.DeliveryAddress.Line2 = clientAddress.Line2;
                this.OrderState.Order.DeliveryAddress.Town = clientAddress.Town;
                this.OrderState.Order.DeliveryAddress.PostalCode = clientAddress.PostalCode; 
            }
            else
            {
                // Postal code mode matches the configuration by exact postal code string.
                // FirstOrDefault yields null when nothing matches, and that null is passed on to
                // SetPostalCode. In this branch the address lines are not copied into the order.
                var postalCode = restaurantConfigResponse.PostalCodeConfigurationResponse.FirstOrDefault(e => e.PostalCode == clientAddress.PostalCode);
                this.OrderState.SetPostalCode(postalCode);
            }

            // Stored only after a successful zone or postal code step, in either mode.
            _selectedAddress = clientAddress;
            
            ShowPostalCodeDialog = false;
            _showAddressAutocomplete = false;
            ShowSaleLocationDialog = false;
            ShowConfigureOrderDialog = false;
            
            await JS.InvokeVoidAsync("hideModal");

            // A non-empty cancelpaycartId flags a pending order load. CloseLoadOrder clears it
            // again.
            if (!string.IsNullOrEmpty(cancelpaycartId))
            {
                ShowLoadOrder = true;
            }

            // When the restaurant configuration asks for the number of diners, the prompt follows
            // the location choice.
            if (restaurantConfigResponse.NumberDiners)
            {
                OpenNumberDiners();
            }
        }

        /// <summary>
        /// Applies a postal code chosen directly. It then runs the same closing steps as
        /// SetClientAddress, without touching the address or the autocomplete state.
        /// </summary>
        private async Task SetPostalCode(PostalCodeConfigurationResponse postalCodeConfigurationResponse)
        {
            this.OrderState.SetPostalCode(postalCodeConfigurationResponse);
            
            ShowPostalCodeDialog = false;
            ShowSaleLocationDialog = false;
            ShowConfigureOrderDialog = false;
            
            await JS.InvokeVoidAsync("hideModal");

            if (!string.IsNullOrEmpty(cancelpaycartId))
            {
                ShowLoadOrder = true;
            }

            if (restaurantConfigResponse.NumberDiners)
            {
                OpenNumberDiners();
            }
        }
        
        /// <summary>
        /// Copies the chosen location's ids and names into the order. It clears the postal code
        /// values so that no minimum amount, free-shipping threshold or shipping cost from an
        /// earlier postal code choice remains.
        /// </summary>
        private async Task SetSaleLocation(SaleLocationResponse saleLocationResponse)
        {
            this.OrderState.SaleLocationsName = saleLocationResponse.Name;
            
            this.OrderState.Order.OrderSaleLocationView.IdSaleCenter = saleLocationResponse.IdSaleCenter;
            this.OrderState.Order.OrderSaleLocationView.Name = saleLocationResponse.Name;
            this.OrderState.Order.OrderSaleLocationView.NameSaleCenter = saleLocationResponse.NameSaleCenter;
            this.OrderState.Order.OrderSaleLocationView.IdSaleLocation = saleLocationResponse.Id;
            this.OrderState.PostalCode = "";
            this.OrderState.PostalCodeWarning = "";
            this.OrderState.MinAmount = 0;
            this.OrderState.FreeFrom = 0;
            this.OrderState.Order.ShippingCosts = 0; 
                    
            ShowPostalCodeDialog = false;
            ShowSaleLocationDialog = false;
            ShowConfigureOrderDialog = false;
            
            await JS.InvokeVoidAsync("hideModal");

            // Same emptiness check as string.IsNullOrEmpty in the two methods above.
            if (!(cancelpaycartId is null || cancelpaycartId == ""))
            {
                ShowLoadOrder = true;
            }

            if (restaurantConfigResponse.NumberDiners)
            {
                OpenNumberDiners();
            }
        }
        #endregion

        #region Add Product
        
        /// <summary>
        /// When validation fails, only ToppingManagerValid is set to false and nothing is added.
        /// Otherwise a line is built with the item's price for the current delivery method and the
        /// quantity held in OrderState.
        /// </summary>
        private async Task AddToOrder()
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
                    Quantity = this.OrderState.SelectedQuantity,
                    Toppings = new List<OrderLineToppingView>()
                };

                // Visits only groups with at least one selected topping, ordered by group name.
                // Each selected topping becomes a line topping whose Quantity is its selected
                // count and whose order is the group's Order. The topping data is looked up by id
                // within that group's responses.
                foreach (var toppingGroupRepresentation in toppingManager.ToppingGroupRepresentations.Where(w => w.Toppings.Any(a => a.selected > 0)).ToList().OrderBy(o => o.ToppingGroupResponse.Name))
                {
                    foreach (var toppingRepresentation in toppingGroupRepresentation.Toppings.Where(w => w.selected > 0).ToList())
                    {
                        var topping = toppingGroupRepresentation.ToppingGroupResponse.ToppingResponse.Where(w => w.Id == toppingRepresentation.ToppingId).FirstOrDefault();

                        var orderLineTopping = new OrderLineToppingView()
                        {
                            Name = topping.Name,
                            Price = topping.Price,
                            ToppingId = topping.Id,
                            OrderLineToppingOrder = toppingGroupRepresentation.ToppingGroupResponse.Order,
                            Quantity = toppingRepresentation.selected
                        };

                        orderLine.Toppings.Add(orderLineTopping);
                    }
                }

                AddToOrderState(orderLine);
                await CloseExtraDialog();
                // IsCalculating stays true for 600 ms after the dialog closes.
                await Task.Delay(600);
                IsCalculating = false;
            }
            else
            {
                ToppingManagerValid = false;
            }
        }

        /// <summary>
        /// Only lines without toppings are merged. For example, an existing topping-free line for
        /// item 5 with quantity 2, plus a new topping-free line for item 5 with quantity 1, becomes
        /// one line with quantity 3. Any line that has toppings is always added as a separate line.
        /// </summary>
        private void AddToOrderState(OrderLineView orderLine)
        {
            if (this.OrderState.Order.OrderLines.Where(w => w.ItemId == orderLine.ItemId && w.Toppings.Count == 0).Count() > 0 && orderLine.Toppings.Count == 0)
            {
                var existingLine = this.OrderState.Order.OrderLines.Where(w => w.ItemId == orderLine.ItemId && w.Toppings.Count == 0).First();
                existingLine.Quantity = existingLine.Quantity + orderLine.Quantity;
            }
            else
            {
                this.OrderState.Order.OrderLines.Add(orderLine);
            }
            
            // FreeFrom of 0 turns this rule off. With FreeFrom 20 and a total of 22.5, shipping
            // becomes 0. The total is checked before promotions and surcharges run, and shipping
            // is not restored here when the total is below the threshold.
            if (this.OrderState.Order.GetTotalPrice() >= this.OrderState.FreeFrom && this.OrderState.FreeFrom > 0)
            {
                this.OrderState.Order.ShippingCosts = 0;
            }

            // Promotions run first, then product surcharges, then the postal code rule, all on the
            // updated OrderState.
            PromotionHelper.ApplyPromotion(this.OrderState);
            ProductSurchargeHelper.Apply(this.OrderState);
            
            this.OrderState.ApplyPostalCodeRule();
        }
        #endregion
        
        /// <summary>
        /// Drops the pending order id and hides the load prompt, then continues to the day
        /// selection dialog.
        /// </summary>
        private async Task CloseLoadOrder()
        {
            cancelpaycartId = "";
            ShowLoadOrder = false;
            await OpenShowDaySelectDialog();
        }
    }
}
