/*
 * Implements the dialog flow of the ordering page: choosing the day, the delivery address or zone,
 * item toppings, the cart, the time slot, customer data and payment. Every handler only flips the
 * Show* flags and mutates the shared OrderState, and the markup renders whichever dialogs are
 * flagged, so one dialog usually closes itself and opens the next. Cart changes re-run promotions,
 * product surcharges and the postal-code rule in that order, so totals stay consistent. Payment
 * posts OrderState.Order to the server and then either navigates to the order page or hands off to
 * a script through JS interop.
 */
using Blazored.FluentValidation;
using FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Microsoft.Extensions.Configuration;
using PeltaLin.Client.Helper;
using static PeltaLin.Client.Pages.Components.GoogleMapAutocomplete;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.View;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Claims;

namespace PeltaLin.Client.Pages;

public partial class Index : ComponentBase
{

    /// <summary>
    /// Rebuilds a previously cancelled cart, fetched by cancelpaycartId, from the current
    /// catalogue. Price and topping prices are taken from today's items rather than the stored
    /// order, and a line whose item no longer exists in any family is dropped without notice.
    /// </summary>
    async Task LoadOrder()
    {
        OrderView orderView = await client.GetFromJsonAsync<OrderView>($"orders/GetOrder/{cancelpaycartId}");
        // Flattens every family's items so each stored line can be matched by ItemId in one list.
        List<ItemResponse> allItems = new List<ItemResponse>();
        foreach (FamilyResponse family in families)
        {
            allItems.AddRange(family.Items);
        }
        foreach (OrderLineView orderLine in orderView.OrderLines)
        {
            ItemResponse findItem = allItems.Where(w => w.Id == orderLine.ItemId).FirstOrDefault();
            if (findItem != null)
            {
                OrderLineView line = new OrderLineView
                {
                    ItemId = findItem.Id,
                    Name = findItem.Name,
                    FamilyId = findItem.FamilyId,
                    Price = findItem.GetPriceByDeliveryMethods(OrderState.Order.DeliveryMethodSelected),
                    Quantity = orderLine.Quantity,
                    Toppings = new List<OrderLineToppingView>()
                };
                // A stored topping is kept only if some topping group of the current item still
                // contains its id; otherwise it is skipped and the line keeps its remaining
                // toppings.
                foreach (OrderLineToppingView topping in orderLine.Toppings)
                {
                    if (findItem.ToppingGroupResponse.Where(w => w.ToppingResponse.Any(a => a.Id == topping.ToppingId)).Count() > 0)
                    {
                        ToppingGroupResponse toppingGroup = findItem.ToppingGroupResponse.Where(w => w.ToppingResponse.Any(a => a.Id == topping.ToppingId)).FirstOrDefault();
                        if (toppingGroup != null)
                        {

                            ToppingResponse toppingResponse = toppingGroup.ToppingResponse.Where(w => w.Id == topping.ToppingId).FirstOrDefault();
                            if (toppingResponse != null)
                            {
                                OrderLineToppingView orderLineToppingView = new OrderLineToppingView()
                                {
                                    Name = toppingResponse.Name,
                                    Price = toppingResponse.Price,
                                    ToppingId = toppingResponse.Id,
                                    OrderLineToppingOrder = toppingGroup.Order,
                                    Quantity = topping.Quantity
                                };
                                line.Toppings.Add(orderLineToppingView);
                            }

                        }
                    }
                }
                // Goes through the same add path as a normal pick, so the line is added to
                // OrderState like any new one.
                AddToOrderState(line);
            }
        }
        // Hides the restore prompt and forces a re-render, since this runs after an awaited HTTP
        // call.
        ShowLoadOrder = false;
        this.StateHasChanged();
    }

    private void CloseSureDelete()
    {
        SureDelete = false;
    }
    /// <summary>
    /// Remembers the line so RemoveFromOrder knows which one to delete once the user confirms.
    /// </summary>
    void OpenSureDelete(OrderLineView line)
    {
        SureDelete = true;
        orderLineViewToDelete = line;
    }

    /// <summary>
    /// A quantity of 1 is never decremented to 0; the user is asked to confirm removal instead. For
    /// example 3 becomes 2 and totals are recalculated, while 1 opens the confirmation.
    /// </summary>
    private void MinusQuantity(OrderLineView line)
    {
        if (line.Quantity == 1)
        {
            this.OpenSureDelete(line);
        }
        else
        {
            line.Quantity -= 1;
            // Promotions, then surcharges, then the postal-code rule; the same sequence follows
            // every cart change in this class.
            PeltaLin.Client.Helper.PromotionHelper.ApplyPromotion(this.OrderState);
            PeltaLin.Client.Helper.ProductSurchargeHelper.Apply(this.OrderState);

            OrderState.ApplyPostalCodeRule();
        }
    }

    private void PlusQuantity(OrderLineView line)
    {
        line.Quantity += 1;
        PeltaLin.Client.Helper.PromotionHelper.ApplyPromotion(this.OrderState);
        PeltaLin.Client.Helper.ProductSurchargeHelper.Apply(this.OrderState);

        OrderState.ApplyPostalCodeRule();
    }

    /// <summary>
    /// Deletes the line stored by OpenSureDelete and recalculates promotions, surcharges and the
    /// postal-code rule on what remains.
    /// </summary>
    private void RemoveFromOrder()
    {
        IsCalculating = true;
        SureDelete = false;
        this.OrderState.RemoveOrderLine(orderLineViewToDelete);
        IsCalculating = false;
        PeltaLin.Client.Helper.PromotionHelper.ApplyPromotion(this.OrderState);
        PeltaLin.Client.Helper.ProductSurchargeHelper.Apply(this.OrderState);

        OrderState.ApplyPostalCodeRule();
    }

    /// <summary>
    /// When the restaurant has exactly one schedule, that day is chosen straight away and the day
    /// picker is never shown.
    /// </summary>
    private async Task OpenShowDaySelectDialog()
    {

        ShowOrderRestaurant = false;
        if (restaurantScheduleList.Count() == 1)
        {
            await SetDay(restaurantScheduleList.First());
        }
        else
        {
            ShowDaySelectDialog = true;
        }
    }

    private async Task OpenConfigureOrderDialog()
    {
        // QR-scan sessions never see the configuration dialog.
        if (!this.IsQRScan)
        {
            ShowConfigureOrderDialog = true;
            await JS.InvokeVoidAsync("showModal");
        }
    }

    private async Task CloseConfigureOrderDialog()
    {
        ShowConfigureOrderDialog = false;
        await JS.InvokeVoidAsync("hideModal");
        // Closing configuration goes back to day selection rather than leaving the user without a
        // dialog.
        ShowDaySelectDialog = true;
    }

    private async Task CloseNoStripeWarningDialog()
    {
        ShowNoStripeWarningDialog = false;
        await JS.InvokeVoidAsync("hideModal");
    }

    /// <summary>
    /// Builds a fresh ToppingManager from the item's topping groups, so choices from a previously
    /// opened item are not carried over, and resets the quantity to 1.
    /// </summary>
    private async Task OpenExtraDialog(ItemResponse item)
    {
        toppingManager = new ToppingManager(item.ToppingGroupResponse.ToList(), restaurantConfigResponse.IsCollapsedRestaurant);
        ToppingManagerValid = true;
        this.selectedItem = item;
        this.OrderState.SelectedQuantity = 1;
        ShowExtraDialog = true;
        await JS.InvokeVoidAsync("showModal");

    }

    private async Task CloseExtraDialog()
    {
        ShowExtraDialog = false;
        await JS.InvokeVoidAsync("hideModal");

    }

    /// <summary>
    /// Single-choice required group: every topping in the group is cleared, then the clicked one is
    /// set to 1, like a radio button.
    /// </summary>
    private void ClickToppingOneSelectedRequired(ToppingResponse toppingResponse, ToppingGroupRepresentation toppingGroupRepresentation)
    {
        toppingGroupRepresentation.Toppings.ToList().ForEach(a => a.selected = 0);
        ToppingRepresentation toppingRepresentation = toppingGroupRepresentation.Toppings.Where(w => w.ToppingId == toppingResponse.Id).FirstOrDefault();
        toppingRepresentation.selected += 1;
        toppingRepresentation.Name = toppingResponse.Name;
        toppingRepresentation.Price = toppingResponse.Price;
    }
    /// <summary>
    /// Single-choice optional group: clicking flips the topping, so 0 becomes 1 and 1 becomes 0.
    /// </summary>
    private void ClickToppingOneSelectedNotRequired(ToppingResponse toppingResponse, ToppingGroupRepresentation toppingGroupRepresentation)
    {
        ToppingRepresentation toppingRepresentation = toppingGroupRepresentation.Toppings.Where(w => w.ToppingId == toppingResponse.Id).FirstOrDefault();
        if (toppingRepresentation.selected > 0)
        {
            toppingRepresentation.selected -= 1;
        }
        else
        {
            toppingRepresentation.selected += 1;
        }
    }

    /// <summary>
    /// Commits the address checked by AutocompletePlaceChanged. It does nothing unless both a valid
    /// address and its zone were stored there.
    /// </summary>
    private void SetAutocompletePlace()
    {
        if(_autoCompleteAddress == null || _selectedPolygonZone == null)
        {
            return;
        }

        var placeAddress = this._autoCompleteAddress;
        var polygonZone = this._selectedPolygonZone;

        this.OrderState.SetPolygonZone(polygonZone);
        // Line1 is route then number, for example route "Main St" and number "12" give "Main St,
        // 12".
        this.OrderState.Order.DeliveryAddress.Line1 = placeAddress.Route + ", " + placeAddress.StreetNumber;
        this.OrderState.Order.DeliveryAddress.Town = placeAddress.Locality;
        this.OrderState.Order.DeliveryAddress.PostalCode = placeAddress.PostalCode;
        _showAddressAutocomplete = false;
        ShowSaleLocationDialog = false;
        ShowConfigureOrderDialog = false;
        // A pending cancelled cart is offered for restoring only after the address step is done.
        if (!string.IsNullOrEmpty(cancelpaycartId))
        {
            this.ShowLoadOrder = true;
        }
        if (restaurantConfigResponse.NumberDiners)
        {
            OpenNumberDiners();
        }
    }

    /// <summary>
    /// Returns the first zone, in list order, whose polygons contain the point, or null if none
    /// does. Each containment test is an awaited interop call on the map component.
    /// </summary>
    private async Task<PolygonZone> FindZone(LatLng latLng)
    {
        foreach (var polygonZone in this._polygonZones)
        {
            if (await _googleMapAutocomplete.InPolygon(latLng, polygonZone.GetPolygons()))
            {
                return polygonZone;
            }
        }

        return null;
    }

    /// <summary>
    /// Validates each place chosen in the autocomplete. A missing postal code or street number, or
    /// a point outside every zone, sets an error and clears both stored fields, which disables
    /// SetAutocompletePlace.
    /// </summary>
    private async Task AutocompletePlaceChanged(PlaceAddress address)
    {
        if (address.PostalCode == null || address.StreetNumber == null)
        {
            _placeErrorMsg = "Introduzca el número";
            _selectedPolygonZone = null;
            _autoCompleteAddress = null;
            return;
        }

        var polygonZone = await FindZone(address.LatLng);

        if (polygonZone == null)
        {
            _placeErrorMsg = "Dirección fuera de la zona";
            _selectedPolygonZone = null;
            _autoCompleteAddress = null;
        }
        else
        {
            _placeErrorMsg = null;
            _selectedPolygonZone = polygonZone;
            _autoCompleteAddress = address;
        }
    }

    private void OpenCartDialog()
    {
        ShowCartDialog = true;
    }

    private void CloseCartDialog()
    {
        ShowCartDialog = false;
    }

    /// <summary>
    /// The address, postal-code and sale-location dialogs all return to the configuration dialog
    /// when closed.
    /// </summary>
    private async Task CloseAddressAutocompleteDialog()
    {
        _showAddressAutocomplete = false;
        await OpenConfigureOrderDialog();
    }

    private async Task ClosePostalCodeDialog()
    {
        ShowPostalCodeDialog = false;
        await OpenConfigureOrderDialog();
    }

    private async Task CloseSaleLocationDialog()
    {
        ShowSaleLocationDialog = false;
        await OpenConfigureOrderDialog();
    }

    /// <summary>
    /// Prefills customer data in order: login email, then the saved address, then the business
    /// data, then the restaurant-selected client. Later blocks overwrite earlier ones, so the
    /// business address replaces saved address lines for every delivery method, and a client set by
    /// staff overrides name, mail and phone.
    /// </summary>
    private void OpenCustomerDataDialog()
    {
        ShowCustomerData = true;

        if (!string.IsNullOrEmpty(_userEmail))
        {
            OrderState.Order.Mail = _userEmail;
        }

        if (_selectedAddress != null)
        {
            this.OrderState.Order.Name = _selectedAddress.ContactName;
            this.OrderState.Order.Phone = _selectedAddress.Phone;
            if (this.OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery)
            {
                OrderState.Order.DeliveryAddress.Line1 = _selectedAddress.Line1;
                OrderState.Order.DeliveryAddress.Line2 = _selectedAddress.Line2;
                OrderState.Order.DeliveryAddress.Town = _selectedAddress.Town;
            }
        }

        if (_businessData != null)
        {
            OrderState.Order.DeliveryAddress.Line1 = _businessData.Line1;
            OrderState.Order.DeliveryAddress.Line2 = _businessData.Line2;
            OrderState.Order.DeliveryAddress.Town = _businessData.Town;
        }

        if (OrderState.IsOrderRestaurant && this.OrderState.client != null)
        {
            OrderState.Order.Name = this.OrderState.client.Name;
            OrderState.Order.Mail = this.OrderState.client.Mail;
            OrderState.Order.Phone = this.OrderState.client.Phone;
            if (this.OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery)
            {
                OrderState.Order.DeliveryAddress.Line1 = this.OrderState.client.Line1;
                OrderState.Order.DeliveryAddress.Line2 = this.OrderState.client.Line2;
                OrderState.Order.DeliveryAddress.Town = this.OrderState.client.Town;
            }
        }

        CloseCartDialog();
    }



    private void CloseCustomerDataDialog()
    {
        ShowCustomerData = false;
    }

    private void CloseShowPaySelectedDialog()
    {
        ShowPaySelected = false;
    }

    private void OpenNumberDiners()
    {
        ShowNumberDiners = true;
    }

    private void CloseNumberDiners()
    {
        ShowNumberDiners = false;
    }

    /// <summary>
    /// Stores the diner count and closes the picker in one step.
    /// </summary>
    private void SetNumberDiners(int i)
    {
        OrderState.Order.NumberDiners = i;
        CloseNumberDiners();
    }

    /// <summary>
    /// Both wallet options are recorded as pay-now-with-card with a specific payment type, so
    /// HandleValidSubmit routes them through PayStripe.
    /// </summary>
    private void SetBizum()
    {
        OrderState.Order.PaymentTypeEnum = PaymentTypeEnum.RedsysBizum;
        OrderState.Order.PayMethodSelected = PayMethodsEnum.PayNowWithCard;
    }
    private void SetApplePay()
    {
        OrderState.Order.PaymentTypeEnum = PaymentTypeEnum.RedsysApplePay;
        OrderState.Order.PayMethodSelected = PayMethodsEnum.PayNowWithCard;
    }



    /// <summary>
    /// The customer dialog closes first, then the validator runs with every rule set included. Only
    /// a valid order reaches the payment branch.
    /// </summary>
    protected async Task HandleValidSubmit()
    {
        CloseCustomerDataDialog();
        var isValid = _fluentValidationValidator.Validate(options => { options.IncludeAllRuleSets(); });
        if (isValid)
        {
            // A stored rwgToken is posted once, then both it and its timestamp are removed so the
            // same token is not sent again on a later order.
            if (await _LocalStorageService.ContainKeyAsync("rwgToken"))
            {
                var rwgToken = await _LocalStorageService.GetItemAsStringAsync("rwgToken");
                await client.PostAsJsonAsync($"https://www.google.com/maps/conversion/debug/collect", new { measurement_id = 20002040, event_data = rwgToken });

                await _LocalStorageService.RemoveItemsAsync(new[] { "rwgToken", "rwgTokenUnixTimestamp" });
            }

            if (OrderState.Order.PayMethodSelected == PayMethodsEnum.PayNowWithCard)
            {
                await PayStripe();
            }
            else if (OrderState.Order.PayMethodSelected == PayMethodsEnum.CashPayment)
            {

                // Cash orders that are not eaten in, at a restaurant with a dataphone, first ask
                // whether to pay cash or by dataphone; all other cash orders are submitted as Cash
                // at once.
                if (this.restaurantConfigResponse.IsDataphoneAvailable && this.OrderState.Order.DeliveryMethodSelected != DeliveryMethods.InLocal)
                {
                    this.SelectDelayedPaymentMethod = true;
                }
                else
                {
                    OrderState.Order.PaymentTypeEnum = PaymentTypeEnum.Cash;
                    await PayCash();
                }
            }
        }

        Console.WriteLine("Valid submit!");
    }
    /// <summary>
    /// Any payment type other than Cash or DataPhone leaves PaymentTypeEnum unchanged before
    /// PayCash runs.
    /// </summary>
    protected async Task SetDelayedPaymentMethod(PaymentTypeEnum paymentTypeEnum)
    {
        this.SelectDelayedPaymentMethod = false;
        if (paymentTypeEnum == PaymentTypeEnum.Cash)
        {
            this.OrderState.Order.PaymentTypeEnum = PaymentTypeEnum.Cash;
        }
        else if (paymentTypeEnum == PaymentTypeEnum.DataPhone)
        {
            this.OrderState.Order.PaymentTypeEnum = PaymentTypeEnum.DataPhone;
        }

        await PayCash();
    }

    protected async Task CloseSelectDelayedPaymentMethod()
    {
        this.SelectDelayedPaymentMethod = false;
        await JS.InvokeVoidAsync("hideModal");
    }

    /// <summary>
    /// Orders eaten in skip time selection and go straight to choosing the payment method.
    /// </summary>
    protected void NextShowCartDialog()
    {
        if (this.OrderState.Order.DeliveryMethodSelected == DeliveryMethods.InLocal)
        {
            this.CloseCartDialog();
            this.ShowPaySelected = true;
        }
        else
        {
            CloseCartDialog();
            OpenTimeDialog();
        }
    }

    /// <summary>
    /// Removes time slots that can no longer be met, changing the selected day's lists in place.
    /// Delivery needs now plus DeliveryTime plus CookingTime, and take-away needs now plus
    /// CookingTime. For example at 12:00 with DeliveryTime 30 and CookingTime 15, delivery slots
    /// before 12:45 and take-away slots before 12:15 go, while a slot at exactly 12:45 stays
    /// because the test is strict.
    /// </summary>
    protected void OpenTimeDialog()
    {
        ShowTimeDialog = true;
        this.OrderState.Order.IsASAP = false;
        // Slots are collected first and removed afterwards, since removing inside the foreach
        // would change the collection being enumerated.
        List<AvaliableTime> toremove = new List<AvaliableTime>();
        List<AvaliableTime> toremoveDeliver = new List<AvaliableTime>();

        foreach (AvaliableTime avaliableTime in this.OrderState.restaurantScheduleDayConfigSelected.DeliveryAvailablesHours)
        {
            var dateAvailableDelivery = _restaurantTimeService.Now;
            dateAvailableDelivery = dateAvailableDelivery.AddMinutes(this.OrderState.restaurantScheduleDayConfigSelected.DeliveryTime);
            if (dateAvailableDelivery.AddMinutes(this.OrderState.restaurantScheduleDayConfigSelected.CookingTime) > avaliableTime.HourDateTime)
            {
                toremoveDeliver.Add(avaliableTime);
            }
        }
        foreach (AvaliableTime avaliableTime in toremoveDeliver)
        {
            this.OrderState.restaurantScheduleDayConfigSelected.DeliveryAvailablesHours.Remove(avaliableTime);
        }

        foreach (AvaliableTime avaliableTime in this.OrderState.restaurantScheduleDayConfigSelected.TakeAwayAvailablesHours)
        {
            var dateAvailable = _restaurantTimeService.Now;

            if (dateAvailable.AddMinutes(this.OrderState.restaurantScheduleDayConfigSelected.CookingTime) > avaliableTime.HourDateTime)
            {
                toremove.Add(avaliableTime);
            }
        }
        foreach (AvaliableTime avaliableTime in toremove)
        {
            this.OrderState.restaurantScheduleDayConfigSelected.TakeAwayAvailablesHours.Remove(avaliableTime);
        }
    }

    /// <summary>
    /// Going back from the time dialog returns to the cart.
    /// </summary>
    protected void CloseShowTimeDialog()
    {
        ShowTimeDialog = false;
        OpenCartDialog();
    }

    protected void SetHour(AvaliableTime selectedTime)
    {
        this.OrderState.Order.HourDateTime = selectedTime.HourDateTime;
        CloseShowTimeDialog();
        OpenCustomerDataDialog();
    }

    /// <summary>
    /// Same as SetHour, but also flags the order as soonest-possible; OpenTimeDialog resets this
    /// flag each time it opens.
    /// </summary>
    protected void SetASAPHour(AvaliableTime selectedTime)
    {
        this.OrderState.Order.HourDateTime = selectedTime.HourDateTime;
        this.OrderState.Order.IsASAP = true;
        CloseShowTimeDialog();
        OpenCustomerDataDialog();
    }


    /// <summary>
    /// Posts the whole order; on success the order guid from the response leads to its status page.
    /// </summary>
    private async Task PayCash()
    {
        IsProcessing = true;
        ShowPaySelected = false;
        Console.WriteLine("Init Pay Cash!");

        var responseMessage = await client.PostAsJsonAsync("/orders/InitiateCashpayment", OrderState.Order);

        var initiatepaymentResponse = await responseMessage.Content.ReadFromJsonAsync<InitiateCashpaymentResponse>();
        // Navigation happens only on success; on error the shop comes back with the cart.
        if (!initiatepaymentResponse.HasErrors)
        {
            NavigationManager.NavigateTo("/orders/" + initiatepaymentResponse.orderGuid, false, false);
        }
        else
        {
            IsProcessing = false;
        }
    }

    /// <summary>
    /// Starts card or wallet payment. An error response only shows the warning dialog. A
    /// RedsysRequest is stored and rendered before the GoRedsys script runs. A non-empty SessionId
    /// is passed with the restaurant's API key to the striperedirect script.
    /// </summary>
    private async Task PayStripe()
    {
        IsProcessing = true;
        ShowPaySelected = false;
        Console.WriteLine("Init Pay!");

        var responseMessage = await client.PostAsJsonAsync("/orders/initiatepayment", OrderState.Order);

        var initiatepaymentResponse = await responseMessage.Content.ReadFromJsonAsync<InitiatepaymentResponse>();
        Console.WriteLine("Go Pay");
        if (initiatepaymentResponse.HasErrors)
        {
            this.ShowNoStripeWarningDialog = true;

        }
        else
        {

            if (initiatepaymentResponse.RedsysRequest != null)
            {
                this.request = initiatepaymentResponse.RedsysRequest;
                // Asks for a re-render so the markup reflects the new request before the script is
                // invoked.
                this.StateHasChanged();
                await JS.InvokeVoidAsync("GoRedsys");
            }
            // An empty or missing session returns here, before IsProcessing is set back to false.
            if (initiatepaymentResponse.SessionId == null || initiatepaymentResponse.SessionId == "")
            {
                Console.WriteLine("No session generated");
                return;
            }
            Console.WriteLine(initiatepaymentResponse.SessionId);
            await JS.InvokeVoidAsync("striperedirect", initiatepaymentResponse.SessionId, restaurantConfigResponse.StripeApiKey);
        }
        IsProcessing = false;

    }

    /// <summary>
    /// Applies a coupon only when the order has no non-accumulable promotions. Any earlier coupon
    /// and discount are cleared first, so a failed attempt leaves no discount. An empty code fails
    /// before any request is made.
    /// </summary>
    private async Task ApplyCoupon()
    {
        if (this.OrderState.IsNotAcumulablePromos)
        {
            couponErrorMessage = "Existen promociones no acumulables en el pedido, no se pudo aplicar el cupón.";
        }
        else
        {
            OrderState.Order.CouponCode = "";
            OrderState.Order.DiscountPercent = 0;
            OrderState.Order.Discount = 0;
            couponMessage = "";
            couponErrorMessage = "";
            IsProcessing = true;
            if (OrderState.CouponCode == "")
            {
                couponNotValid = true;
                IsProcessing = false;
                return;
            }

            //CouponPercent
            var activeCouponDiscountPercent = await client.GetFromJsonAsync<List<CouponNumApplications>>($"/Coupon/GetCoupon/{Uri.EscapeDataString(OrderState.CouponCode)}/{(int)OrderState.Order.DeliveryMethodSelected}/{(int)OrderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek}");

            //CouponFixedDiscount
            var activeCouponDiscountFixed = await client.GetFromJsonAsync<List<CouponFixedDiscount>>($"/Coupon/GetCouponFixedDiscount/{Uri.EscapeDataString(OrderState.CouponCode)}/{(int)OrderState.Order.DeliveryMethodSelected}/{(int)OrderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek}");

            // If both lists return coupons, the percentage coupon wins and the fixed one is
            // ignored.
            if (activeCouponDiscountPercent.Count == 0 && activeCouponDiscountFixed.Count == 0)
            {
                couponNotValid = true;
            }
            else if (activeCouponDiscountPercent.Count > 0)
            {
                couponNotValid = false;
                CouponNumApplications couponDiscountPercent = activeCouponDiscountPercent.First();
                OrderState.Order.CouponCode = couponDiscountPercent.CouponCode;
                couponMessage = couponDiscountPercent.Message;
                OrderState.Order.DiscountPercent = couponDiscountPercent.DiscountPercent;
            }
            else
            {
                couponNotValid = false;
                CouponFixedDiscount couponDiscountFixed = activeCouponDiscountFixed.First();
                // A fixed discount must not exceed the current total; for example a discount of 10
                // on a total of 8 is rejected, and a discount equal to the total is accepted.
                if (couponDiscountFixed.Discount <= OrderState.Order.GetTotalPrice())
                {
                    OrderState.Order.CouponCode = couponDiscountFixed.CouponCode;
                    couponMessage = couponDiscountFixed.Message;
                    OrderState.Order.Discount = couponDiscountFixed.Discount;
                }
                else
                {
                    couponNotValid = true;
                    couponErrorMessage = "El total del pedido debe ser superior al del cupón";
                }
            }
            IsProcessing = false;
        }
    }

    /// <summary>
    /// Hides the result list while the lookup by phone within this restaurant runs, then shows
    /// whatever came back, including an empty list.
    /// </summary>
    private async Task SearchClient()
    {
        ShowSearchClientResult = false;

        clientViews = await client.GetFromJsonAsync<List<ClientView>>("/Client/GetByPhone/" + PhoneSearch + "/" + RestaurantGuid);
        ShowSearchClientResult = true;
    }

    /// <summary>
    /// Marks the order as placed by restaurant staff for this client, which OpenCustomerDataDialog
    /// uses to prefill contact data, then moves on to day selection.
    /// </summary>
    private async Task SetClient(ClientView clientView)
    {
        this.OrderState.IsOrderRestaurant = true;
        this.OrderState.client = clientView;
        ShowOrderRestaurant = false;
        await OpenShowDaySelectDialog();
    }

    private void GoToMenu()
    {
        NavigationManager.NavigateTo("/menu", false, false);
    }


    /// <summary>
    /// Each legal-text dialog pairs its Show flag with the showModal and hideModal scripts.
    /// </summary>
    private async Task OpenPrivacyPolitics()
    {
        ShowPrivacyPolitics = true;
        await JS.InvokeVoidAsync("showModal");
    }
    private async Task ClosePrivacyPolitics()
    {
        ShowPrivacyPolitics = false;
        await JS.InvokeVoidAsync("hideModal");
    }

    private async Task OpenTermsConditions()
    {
        ShowTermsConditions = true;
        await JS.InvokeVoidAsync("showModal");
    }
    private async Task CloseTermsConditions()
    {
        ShowTermsConditions = false;
        await JS.InvokeVoidAsync("hideModal");
    }

    private async Task OpenCookiesPolicy()
    {
        ShowCookiesPolicy = true;
        await JS.InvokeVoidAsync("showModal");
    }
    private async Task CloseCookiesPolicy()
    {
        ShowCookiesPolicy = false;
        await JS.InvokeVoidAsync("hideModal");
    }
}
