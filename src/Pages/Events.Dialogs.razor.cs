/*
 * Drives the dialogs of an event ordering page and moves the order kept in the injected OrderState
 * from the cart to payment. Changing the cart re-runs the promotion helper, the surcharge helper
 * and the postal code rule, in that order. A table order goes from the cart straight to choosing a
 * pay method. Delivery and take-away go first through the time dialog and then the customer data
 * form, whose valid submit leads to PayStripe or PayCash. Each dialog is a Show flag toggled here,
 * and some also call the showModal or hideModal JS functions. Addresses are handled in two steps:
 * AutocompletePlaceChanged picks a zone, and SetAutocompletePlace commits it to the order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Blazored.FluentValidation;
using Blazored.LocalStorage;
using FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Pages.Components;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.ShopClient;
using PeltaLin.Shared.View;

namespace PeltaLin.Client.Pages;

public partial class Events
{
    private RedsysRequest redsysRequest = new();

    private List<FamilyResponse> families = new();

    private List<MenuDayFamilyResponse> menuDayFamilies =
        new();

    private List<FamilyResponse> allFamilies = new();

    /// <summary>
    /// Supplies the settings read by this code: IsCollapsedRestaurant for the topping manager,
    /// NumberDiners to ask for diners, IsDataphoneAvailable for cash orders, and StripeApiKey for
    /// the redirect.
    /// </summary>
    private RestaurantConfigResponse restaurantConfigResponse =
        new();

    private List<RestaurantScheduleEventResponse>
        restaurantScheduleEventResponses = new();

    /// <summary>
    /// The event being ordered for. Its EventId is stamped on the order by PayCash and PayStripe,
    /// and its MinAmount drives IsBelowEventMinimum.
    /// </summary>
    private RestaurantScheduleEventResponse
        restaurantScheduleEventResponseSelected = new();

    // The event's minimum holds deliveries only; the cart and the customer form both ask it.
    private bool IsBelowEventMinimum => restaurantScheduleEventResponseSelected.MinAmount > OrderState.Order.GetSubTotal()
        && OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery;

    private SocialMediaUrlsView socialMediaUrls = new();
    private ItemResponse selectedItem = new();
    /// <summary>
    /// The line that RemoveFromOrder takes out of the order. MinusQuantity hands a line to
    /// OpenSureDelete instead of lowering its quantity below 1.
    /// </summary>
    private OrderLineView orderLineViewToDelete = new();

    public List<OrderLineToppingView>
        selectedOrderLineTopping = new();

    /// <summary>
    /// Reset to true each time OpenExtraDialog builds a new topping manager.
    /// </summary>
    public bool ToppingManagerValid = true;

    /// <summary>
    /// Holds "" while the search bar is closed and "active" while it is open.
    /// </summary>
    private string
        searchBarState =
            "";

    private List<BannerConfigView> bannerConfig = new();

    [Inject] private ILocalStorageService _LocalStorageService { get; set; }
    [Inject] private IJSRuntime JS { get; set; }
    /// <summary>
    /// Holds the order that every dialog in this class reads and edits.
    /// </summary>
    [Inject] private OrderState OrderState { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private HttpClientHelper HttpClientHelper { get; set; }

    private void MinusQuantity(OrderLineView line)
    {
        // A line never drops to quantity 0 here. At 1 the delete confirmation opens instead, while
        // for example 3 becomes 2 and the totals are recomputed.
        if (line.Quantity == 1)
        {
            OpenSureDelete(line);
        }
        else
        {
            line.Quantity--;
            // The same three recomputations follow every quantity change and removal, in this
            // order.
            PromotionHelper.ApplyPromotion(OrderState);
            ProductSurchargeHelper.Apply(OrderState);
            OrderState.ApplyPostalCodeRule();
        }
    }

    private void PlusQuantity(OrderLineView line)
    {
        line.Quantity++;
        PromotionHelper.ApplyPromotion(OrderState);
        ProductSurchargeHelper.Apply(OrderState);
        OrderState.ApplyPostalCodeRule();
    }

    private async Task RemoveFromOrder()
    {
        IsCalculating = true;
        SureDelete = false;
        // The line removed is the one stored by the confirmation step, not one passed in.
        OrderState.RemoveOrderLine(orderLineViewToDelete);
        IsCalculating = false;
        PromotionHelper.ApplyPromotion(OrderState);
        ProductSurchargeHelper.Apply(OrderState);
        OrderState.ApplyPostalCodeRule();
    }

    private async Task OpenConfigureOrderDialog()
    {
        ShowConfigureOrderDialog = true;
        await JS.InvokeVoidAsync("showModal");
    }

    private async Task CloseConfigureOrderDialog()
    {
        ShowConfigureOrderDialog = false;
        await JS.InvokeVoidAsync("hideModal");
        // Closing the configure dialog returns the user to event selection.
        ShowEventSelectDialog = true;
    }

    private async Task CloseNoStripeWarningDialog()
    {
        ShowNoStripeWarningDialog = false;
        await JS.InvokeVoidAsync("hideModal");
    }

    private async Task OpenExtraDialog(ItemResponse item)
    {
        // A new ToppingManager is built from the chosen item's topping groups each time, so the
        // dialog starts from this item's groups alone.
        toppingManager = new ToppingManager(
            item.ToppingGroupResponse.ToList(),
            restaurantConfigResponse.IsCollapsedRestaurant
        );
        ToppingManagerValid = true;

        selectedItem = item;
        // Every item opens with a quantity of 1.
        OrderState.SelectedQuantity = 1;

        ShowExtraDialog = true;
        await JS.InvokeVoidAsync("showModal");
    }

    private async Task CloseExtraDialog()
    {
        ShowExtraDialog = false;
        await JS.InvokeVoidAsync("hideModal");
    }

    private void ClickToppingOneSelectedRequired(
        ToppingResponse toppingResponse,
        ToppingGroupRepresentation toppingGroupRepresentation
    )
    {
        // Works like a radio group for a required group. Every topping is cleared, then the
        // clicked one goes from 0 to 1 and takes the name and price of the response.
        toppingGroupRepresentation
            .Toppings.ToList()
            .ForEach(
                (ToppingRepresentation a) => { a.selected = 0; }
            );
        var tr = toppingGroupRepresentation.Toppings.Where(
            (ToppingRepresentation w) =>
                w.ToppingId == toppingResponse.Id
        ).FirstOrDefault();
        tr.selected++;
        tr.Name = toppingResponse.Name;
        tr.Price = toppingResponse.Price;
    }

    private void ClickToppingOneSelectedNotRequired(
        ToppingResponse toppingResponse,
        ToppingGroupRepresentation toppingGroupRepresentation
    )
    {
        // For an optional group, a click toggles the topping: 0 becomes 1 and 1 becomes 0.
        var tr = toppingGroupRepresentation.Toppings.Where(
            (ToppingRepresentation w) =>
                w.ToppingId == toppingResponse.Id
        ).FirstOrDefault();
        if (tr.selected > 0)
        {
            tr.selected--;
        }
        else
        {
            tr.selected++;
        }
    }

    private void SetAutocompletePlace()
    {
        // Both values are set only after AutocompletePlaceChanged has found a zone, so until then
        // a confirm click does nothing.
        if (_autoCompleteAddress != null && _selectedPolygonZone != null)
        {
            var place = _autoCompleteAddress;
            var zone = _selectedPolygonZone;
            OrderState.SetPolygonZone(zone);
            // Route and number are joined with a comma, so "Calle Mayor" and "5" give "Calle
            // Mayor, 5". The postal code and town come from the same place.
            OrderState.Order.DeliveryAddress.Line1 =
                place.Route + ", " + place.StreetNumber;
            OrderState.Order.DeliveryAddress.Town = place.Locality;
            OrderState.Order.DeliveryAddress.PostalCode = place.PostalCode;
            _showAddressAutocomplete = false;
            ShowSaleLocationDialog = false;
            ShowConfigureOrderDialog = false;
            // When diners must be counted, the diners dialog opens right after the address is
            // accepted.
            if (restaurantConfigResponse.NumberDiners)
            {
                OpenNumberDiners();
            }
        }
    }

    private async Task<PolygonZone> FindZone(LatLng latLng)
    {
        // Zones are tested one at a time in list order, so the first polygon zone that contains
        // the point wins. If no zone contains it, the result is null.
        foreach (var polygonZone in _polygonZones)
        {
            if (
                await _googleMapAutocomplete.InPolygon(
                    latLng,
                    polygonZone.GetPolygons()
                )
            )
            {
                return polygonZone;
            }
        }

        return null;
    }

    private async Task AutocompletePlaceChanged(
        GoogleMapAutocomplete.PlaceAddress address
    )
    {
        // An address without a postal code or street number is refused. Both selections are
        // cleared so a stale zone cannot be committed.
        if (address.PostalCode == null || address.StreetNumber == null)
        {
            _placeErrorMsg = "Introduzca el número";
            _selectedPolygonZone = null;
            _autoCompleteAddress = null;
            return;
        }

        var zone = await FindZone(address.LatLng);
        if (zone == null)
        {
            // The address is complete but lies outside every zone, so again nothing is left to
            // commit.
            _placeErrorMsg = "Dirección fuera de la zona";
            _selectedPolygonZone = null;
            _autoCompleteAddress = null;
        }
        else
        {
            // Clearing the message and storing both values is what enables SetAutocompletePlace.
            _placeErrorMsg = null;
            _selectedPolygonZone = zone;
            _autoCompleteAddress = address;
        }
    }

    //SMALL CART DIALOG
    private async Task OpenCartDialog()
    {
        ShowCartDialog = true;
    }

    private async Task CloseCartDialog()
    {
        ShowCartDialog = false;
    }

    private async Task CloseAddressAutocompleteDialog()
    {
        _showAddressAutocomplete = false;
        await OpenConfigureOrderDialog();
    }

    //OBTENER CÓDIGO POSTAL
    private async Task ClosePostalCodeDialog()
    {
        ShowPostalCodeDialog = false;
        OpenConfigureOrderDialog();
    }

    //CUSTOMER DATA
    private async Task OpenCustomerDataDialog()
    {
        ShowCustomerData = true;

        // The fields are pre-filled in steps, each able to overwrite the one before: the signed-in
        // email, then the chosen saved address, then the restaurant's client. The client data is
        // applied last, so it wins.
        if (!string.IsNullOrEmpty(_userEmail))
        {
            OrderState.Order.Mail = _userEmail;
        }

        if (_selectedAddress != null)
        {
            OrderState.Order.Name = _selectedAddress.ContactName;
            OrderState.Order.Phone = _selectedAddress.Phone;
            // Address lines are copied only for delivery orders; contact fields are copied for
            // every method.
            if (
                OrderState.Order.DeliveryMethodSelected ==
                DeliveryMethods.Delivery
            )
            {
                OrderState.Order.DeliveryAddress.Line1 =
                    _selectedAddress.Line1;
                OrderState.Order.DeliveryAddress.Line2 =
                    _selectedAddress.Line2;
                OrderState.Order.DeliveryAddress.Town = _selectedAddress.Town;
            }
        }

        if (OrderState.IsOrderRestaurant && OrderState.client != null)
        {
            OrderState.Order.Name = OrderState.client.Name;
            OrderState.Order.Mail = OrderState.client.Mail;
            OrderState.Order.Phone = OrderState.client.Phone;
            if (
                OrderState.Order.DeliveryMethodSelected ==
                DeliveryMethods.Delivery
            )
            {
                OrderState.Order.DeliveryAddress.Line1 =
                    OrderState.client.Line1;
                OrderState.Order.DeliveryAddress.Line2 =
                    OrderState.client.Line2;
                OrderState.Order.DeliveryAddress.Town =
                    OrderState.client.Town;
            }
        }

        // The small cart is hidden once the customer form is showing.
        CloseCartDialog();
    }

    private async Task CloseCustomerDataDialog()
    {
        ShowCustomerData = false;
    }

    //PAGAR SELECCIONAR
    private async Task CloseShowPaySelectedDialog()
    {
        ShowPaySelected = false;
    }

    //NUMERO COMENSALES
    private async Task OpenNumberDiners()
    {
        ShowNumberDiners = true;
    }

    private async Task CloseNumberDiners()
    {
        ShowNumberDiners = false;
    }

    private async void SetNumberDiners(int i)
    {
        OrderState.Order.NumberDiners = i;
        await CloseNumberDiners();
    }

    // CUSTOMER DATA – VALID SUBMIT
    protected async Task HandleValidSubmit()
    {
        // The form dialog closes before validation, whatever the result.
        await CloseCustomerDataDialog();

        // Validation runs every rule set. If it fails, no tracking call and no payment take place.
        var validationResult = _fluentValidationValidator.Validate(options =>
        {
            options.IncludeAllRuleSets();
        });

        if (validationResult)
        {
            // A stored rwgToken is posted once to the conversion endpoint. It is then removed
            // together with its timestamp, so a later order does not send it again.
            if (await _LocalStorageService.ContainKeyAsync("rwgToken"))
            {
                var rwgToken = await _LocalStorageService.GetItemAsStringAsync(
                    "rwgToken"
                );

                await client.PostAsJsonAsync(
                    "https://www.google.com/maps/conversion/debug/collect",
                    new
                    {
                        ct = 20002040,
                        backup_parameter = rwgToken
                    }
                );

                await _LocalStorageService.RemoveItemsAsync(
                    new[] { "rwgToken", "rwgTokenUnixTimestamp" }
                );
            }

            // Card payment goes to PayStripe. Cash payment goes to PayCash, sometimes through a
            // choice dialog. Any other pay method starts no payment here.
            if (
                OrderState.Order.PayMethodSelected ==
                PayMethodsEnum.PayNowWithCard
            )
            {
                await PayStripe();
            }
            else if (
                OrderState.Order.PayMethodSelected ==
                PayMethodsEnum.CashPayment
            )
            {
                // The cash-or-dataphone choice is offered only when the restaurant has a dataphone
                // and the order is not take-away. Otherwise the payment type is set to cash and
                // the order is sent at once.
                if (
                    restaurantConfigResponse.IsDataphoneAvailable &&
                    OrderState.Order.DeliveryMethodSelected !=
                    DeliveryMethods.TakeAway
                )
                {
                    SelectDelayedPaymentMethod = true;
                }
                else
                {
                    OrderState.Order.PaymentTypeEnum =
                        PaymentTypeEnum.Cash;
                    await PayCash();
                }
            }
        }

        Console.WriteLine("Valid submit!");
    }

    protected async Task SetDelayedPaymentMethod(
        PaymentTypeEnum paymentTypeEnum
    )
    {
        SelectDelayedPaymentMethod = false;

        // Only Cash and DataPhone change the payment type. Any other value keeps the current one,
        // and PayCash runs in every case.
        if (paymentTypeEnum == PaymentTypeEnum.Cash)
        {
            OrderState.Order.PaymentTypeEnum = PaymentTypeEnum.Cash;
        }
        else if (paymentTypeEnum == PaymentTypeEnum.DataPhone)
        {
            OrderState.Order.PaymentTypeEnum = PaymentTypeEnum.DataPhone;
        }

        await PayCash();
    }

    protected async Task CloseSelectDelayedPaymentMethod()
    {
        SelectDelayedPaymentMethod = false;
        await JS.InvokeVoidAsync("hideModal");
    }

    // PAY METHOD SELECTION
    protected async void NextShowCartDialog()
    {
        // An order at a table goes straight to payment method selection; delivery and take-away
        // pass through the time dialog and the customer data first.
        if (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.InLocal)
        {
            await CloseCartDialog();
            ShowPaySelected = true;
        }
        else
        {
            await CloseCartDialog();
            await OpenTimeDialog();
        }
    }

    //TIME DIALOG
    protected async Task OpenTimeDialog()
    {
        ShowTimeDialog = true;
    }

    protected void CloseShowTimeDialog()
    {
        ShowTimeDialog = false;
        OpenCartDialog();
    }

    protected void SetHour(
        ScheduleEventDateResponse selectedTime
    )
    {
        // The order stores both the event date and its display name.
        OrderState.Order.HourDateTime = selectedTime.EventDate;
        OrderState.Order.ScheduleEventHour = selectedTime.EventDateName;

        // Closing the time dialog reopens the cart, but OpenCustomerDataDialog ends by closing the
        // cart again, so only the customer form stays visible.
        CloseShowTimeDialog();
        OpenCustomerDataDialog();
    }

    private async Task PayCash()
    {
        // IsProcessing stays set when navigation follows, and is cleared only on an error.
        IsProcessing = true;
        ShowPaySelected = false;
        Console.WriteLine("Init Pay Cash!");
        // Marking the order as an event and attaching the event id must happen before the post,
        // because the whole OrderView is sent as the body.
        OrderState.Order.IsEvent = true;
        OrderState.Order.ScheduleEventId =
            restaurantScheduleEventResponseSelected.EventId;
        var respuesta = await client.PostAsJsonAsync<OrderView>(
            "/orders/InitiateCashpayment",
            OrderState.Order
        );
        var result =
            await respuesta.Content.ReadFromJsonAsync<InitiateCashpaymentResponse>();

        // Only a successful response navigates to the order page; on errors the page comes back
        // with the cart.
        if (!result.HasErrors)
        {
            NavigationManager.NavigateTo(
                "/orders/" + result.orderGuid,
                forceLoad: false
            );
        }
        else
        {
            IsProcessing = false;
        }
    }


    //PAGO STRIPE
    private async Task PayStripe()
    {
        IsProcessing = true;
        ShowPaySelected = false;
        Console.WriteLine("Init Pay!");
        // Sets up the order the same way as PayCash, but posts to the card payment endpoint.
        OrderState.Order.IsEvent = true;
        OrderState.Order.ScheduleEventId =
            restaurantScheduleEventResponseSelected.EventId;
        var respuesta = await client.PostAsJsonAsync<OrderView>(
            "/orders/initiatepayment",
            OrderState.Order
        );

        var result =
            await respuesta.Content.ReadFromJsonAsync<InitiatepaymentResponse>();
        Console.WriteLine("Go Pay");
        // A response with errors shows the warning dialog that CloseNoStripeWarningDialog hides.
        if (result.HasErrors)
        {
            ShowNoStripeWarningDialog = true;
        }
        else
        {
            if (result.RedsysRequest != null)
            {
                // The request is stored and the page re-rendered before GoRedsys runs, so the
                // markup holds the request values when the JS call reads it.
                request = result.RedsysRequest;
                StateHasChanged();
                await JS.InvokeVoidAsync("GoRedsys");
            }

            // A non-empty session id leads to the Stripe redirect with the restaurant's public
            // key. Without one, the method returns at this point.
            if (result.SessionId != null && result.SessionId != "")
            {
                Console.WriteLine(
                    result.SessionId
                );
                await JS.InvokeVoidAsync(
                    "striperedirect",
                    result.SessionId,
                    restaurantConfigResponse.StripeApiKey
                );
            }
            else
            {
                Console.WriteLine("No session generated");
                return;
            }
        }
        IsProcessing = false;
    }

    //PROMO COUPON
    private async Task ApplyCoupon()
    {
        // When the order holds promotions that cannot be combined, only the message is set and the
        // coupon fields stay as they are.
        if(OrderState.IsNotAcumulablePromos)
        {
            couponMessage = "Existen promociones no acumulables en el pedido, no se pudo aplicar el cupón.";
        }
        else
        {
            // The earlier coupon and both discounts are cleared first, so a code that fails the
            // lookup leaves no discount on the order.
            OrderState.Order.CouponCode = "";
            OrderState.Order.DiscountPercent = 0;
            OrderState.Order.Discount = 0;
            couponMessage = "";
            IsProcessing = true;
            if (OrderState.CouponCode == "")
            {
                couponNotValid = true;
                IsProcessing = false;
                return;
            }

            // Both lookups send the escaped code, the delivery method as an int and the selected
            // day's DayOfWeek as an int, where Sunday is 0.
            var activeCouponDiscountPercent =
                await client.GetFromJsonAsync<List<CouponNumApplications>>(
                    $"/Coupon/GetCoupon/{Uri.EscapeDataString(OrderState.CouponCode)}/{(int)OrderState.Order.DeliveryMethodSelected}/{(int)OrderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek}"
                );
            var activeCouponDiscountFixed =
                await client.GetFromJsonAsync<List<CouponFixedDiscount>>(
                    $"/Coupon/GetCouponFixedDiscount/{Uri.EscapeDataString(OrderState.CouponCode)}/{(int)OrderState.Order.DeliveryMethodSelected}/{(int)OrderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek}"
                );
            // The percentage result wins when both lists have entries. For example, an empty
            // percentage list and one fixed coupon worth 5 give Discount 5 and DiscountPercent 0.
            if (activeCouponDiscountPercent.Count == 0 && activeCouponDiscountFixed.Count == 0)
            {
                couponNotValid = true;
            }
            else if (activeCouponDiscountPercent.Count > 0)
            {
                couponNotValid = false;
                var coupon = activeCouponDiscountPercent.First();
                OrderState.Order.CouponCode = coupon.CouponCode;
                couponMessage = coupon.Message;
                OrderState.Order.DiscountPercent =
                    coupon.DiscountPercent;
            }
            else
            {
                couponNotValid = false;
                var coupon = activeCouponDiscountFixed.First();
                OrderState.Order.CouponCode = coupon.CouponCode;
                couponMessage = coupon.Message;
                OrderState.Order.Discount = coupon.Discount;
            }

            IsProcessing = false;
        }
    }

    //Política de privacidad
    private async Task OpenPrivacyPolitics()
    {
        // These three legal dialogs each pair a Show flag with the JS showModal or hideModal call.
        // The cart and time dialogs use only their flags.
        ShowPrivacyPolitics = true;
        await JS.InvokeVoidAsync("showModal");
    }

    private async Task ClosePrivacyPolitics()
    {
        ShowPrivacyPolitics = false;
        await JS.InvokeVoidAsync("hideModal");
    }

    //TEMINOS Y CONDICIONES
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

    //POLÍTICA DE COOKIES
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


    //---> SearchInput <---
    private async Task OKSearchBar()
    {
        // Opening only changes a closed bar, so a second click leaves it active.
        if (searchBarState == "")
        {
            searchBarState = "active";
        }
    }

    private async Task CloseSearchBar()
    {
        // Closing also empties the search text.
        searchBarState = "";
        searchInput = "";
    }
}
