/*
 * Shows the status and summary of one order identified by the OrderGuid route segment, loading an
 * OrderResumeView from orders/GetOrderResume and building the markup by hand in BuildRenderTree.
 * OnInitializedAsync either reuses a resume persisted under the "resume" key or fetches one.
 * OnParametersSet then starts a loop that fetches the resume again every four seconds and
 * re-renders after each pass. orderResume and IsLoading are shared by the loader, the polling
 * loop, Persist and the renderer, and while IsLoading is true only a header and LoadingPage are
 * drawn. Dispose cancels the polling source and drops the persistence subscription.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using PeltaLin.Shared;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Shared;
using Blazored.LocalStorage;

namespace PeltaLin.Client.Pages
{
    /// <summary>
    /// The OrderGuid segment is bound to the OrderGuid parameter and appended unchanged to every
    /// request path.
    /// </summary>
    [Route("/Orders/{OrderGuid}")]
    public class Orders : ComponentBase, IDisposable
    {
        [Inject] ILocalStorageService _LocalStorageService { get; set; }
        [Inject] IJSRuntime JsRuntime { get; set; }
        /// <summary>
        /// Holds the resume between a prerender pass and the next start, read and written only
        /// under the "resume" key.
        /// </summary>
        [Inject] PersistentComponentState ApplicationState { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; } 
        /// <summary>
        /// Supplies the HttpClient stored in client; the request paths used below are relative, so
        /// they resolve against that client's base address.
        /// </summary>
        [Inject] HttpClientHelper HttpClientHelper { get; set; }
        /// <summary>
        /// Set in OnInitializedAsync. The framework runs OnParametersSet only after
        /// OnInitializedAsync has finished on first load, so the polling loop always finds it
        /// assigned.
        /// </summary>
        System.Net.Http.HttpClient client;

        [Parameter]
        public string OrderGuid { get; set; }
        /// <summary>
        /// Replaced as a whole by each successful fetch; the renderer reads the order, the payment
        /// messages, HidePrices and the restaurant details from it.
        /// </summary>
        public OrderResumeView orderResume { get; set; }

        /// <summary>
        /// Belongs to the most recent polling loop; OnParametersSet cancels and replaces it, and
        /// Dispose cancels it.
        /// </summary>
        private CancellationTokenSource pollingCancellationToken;
        /// <summary>
        /// Set to true only when no persisted resume exists, and cleared by the first successful
        /// fetch. A restored resume leaves it false, so the first render already shows the order.
        /// </summary>
        public bool IsLoading { get; set; }

        /// <summary>
        /// Kept so Dispose can unregister Persist when the component goes away.
        /// </summary>
        PersistingComponentStateSubscription persistingSubscription;

        /// <summary>
        /// Every frame uses a fixed sequence number tied to its position in this method, so the
        /// render diffing can match frames between renders; numbers must stay unique and in order
        /// when frames are added.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // While loading, only a header and the LoadingPage component are emitted and the
            // method returns before orderResume is read.
            if (IsLoading)
            {
                builder.OpenElement(0, "header");
                builder.AddAttribute(1, "class", "relative-header");
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "header-container");
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "brand");
                builder.OpenElement(6, "a");
                builder.AddAttribute(7, "class", "brand-logo");
                // In the loading header the click handler sits on the logo anchor and calls
                // GoIndex.
                builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoIndex));
                builder.CloseElement();
                builder.AddMarkupContent(9, "\r\n                <span class=\"brand-name\"></span>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenComponent<LoadingPage>(10);
                builder.CloseComponent();
                return;
            }

            // Past this point orderResume and its order must be non-null. A poll that deserializes
            // null would reach this line.
            var order = orderResume.order;

            builder.OpenElement(11, "header");
            builder.AddAttribute(12, "class", "relative-header");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "header-container");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "brand");
            // In the loaded header the handler is on the whole brand div, so clicking the name
            // also goes home.
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoIndex));
            builder.AddMarkupContent(18, "<div class=\"brand-logo\"></div>\r\n                <span class=\"brand-name\"></span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(19, "\r\n    ");

            builder.OpenElement(20, "main");

            // Order status
            builder.OpenElement(21, "section");
            builder.AddAttribute(22, "class", "order-status");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "order-status-card");
            // The first line of the card picks one text: the sale location for in-local orders
            // that have one, else the business mail message if present, else the schedule text
            // from GetScheduleText.
            if (order.DeliveryMethodSelected == DeliveryMethods.InLocal && order.OrderSaleLocationView != null)
            {
                builder.OpenElement(25, "p");
                builder.AddContent(26, "Pedido en local para ");
                builder.AddContent(27, order.OrderSaleLocationView.Name);
                builder.CloseElement();
            }
            else if (order.OrderBusinessDataView != null && order.OrderBusinessDataView.MailMessage != null)
            {
                builder.OpenElement(28, "p");
                builder.AddContent(29, order.OrderBusinessDataView.MailMessage);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(30, "p");
                builder.AddContent(31, "Pedido para ");
                builder.AddContent(32, GetScheduleText());
                builder.CloseElement();
            }

            // Checked in order: a cancelled order shows only "Cancelado" whatever Confirmed holds.
            // Confirmed 0 means received, and above 0 means in progress until Delivered turns
            // true. A negative Confirmed matches no branch and adds no status line.
            if (order.IsCancel)
            {
                builder.AddMarkupContent(33, "<p class=\"order-status-description\">Cancelado ❌</p>");
            }
            else if (order.Confirmed == 0)
            {
                if (!order.PaidOut && order.DeliveryMethodSelected == DeliveryMethods.InLocal)
                {
                    builder.OpenElement(34, "p");
                    builder.AddAttribute(35, "class", "order-status-description");
                    // The cast to MarkupString makes the server-supplied message render as HTML
                    // instead of encoded text.
                    builder.AddContent(36, (MarkupString)orderResume.InLocalPendingPaymentMessage);
                    builder.CloseElement();
                }
                builder.AddMarkupContent(37, "<p class=\"order-status-description\">Pedido recibido 👍</p>");
            }
            else if (order.Confirmed > 0 && !order.Delivered)
            {
                if (!order.PaidOut && order.DeliveryMethodSelected == DeliveryMethods.InLocal)
                {
                    builder.OpenElement(38, "p");
                    builder.AddAttribute(39, "class", "order-status-description");
                    builder.AddContent(40, (MarkupString)orderResume.InLocalPendingPaymentMessage);
                    builder.CloseElement();
                }
                builder.AddMarkupContent(41, "<p class=\"order-status-description\">Pedido en marcha! 👨\u200D🍳</p>");
            }
            else if (order.Confirmed > 0 && order.Delivered)
            {
                builder.AddMarkupContent(42, "<p class=\"order-status-description\">Entregado ✔\uFE0F</p>");
            }

            // Payment confirmation messages appear only for in-local orders and only for card-now
            // or cash payment; any other pay method adds nothing here.
            if (order.DeliveryMethodSelected == DeliveryMethods.InLocal)
            {
                if (order.PayMethodSelected == PayMethodsEnum.PayNowWithCard)
                {
                    builder.OpenElement(43, "p");
                    builder.AddAttribute(44, "class", "order-status-description");
                    builder.AddContent(45, (MarkupString)orderResume.PayCreditInLocalSuccessMessage);
                    builder.CloseElement();
                }
                if (order.PayMethodSelected == PayMethodsEnum.CashPayment)
                {
                    builder.OpenElement(46, "p");
                    builder.AddAttribute(47, "class", "order-status-description");
                    builder.AddContent(48, (MarkupString)orderResume.PayCashInLocalSuccessMessage);
                    builder.CloseElement();
                }
            }
            builder.CloseElement();

            // Any positive Delay adds a warning card; the same Delay also shifts the time shown by
            // GetScheduleText.
            if (order.Delay > 0)
            {
                builder.AddMarkupContent(49, "<div class=\"order-status-card\" style=\"background-color:#602cf2;\"><p>⚠\uFE0F El pedido lleva un poco de retraso</p></div>");
            }
            builder.CloseElement();
            builder.AddMarkupContent(50, "\r\n        ");

            // Order resume
            builder.OpenElement(51, "section");
            builder.AddAttribute(52, "class", "order-resume section-articles");

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "order-code-alert order-resume-card");
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "order-resume-orderNumber");
            builder.AddMarkupContent(57, "<h3>Número del pedido:</h3>\r\n                    ");
            builder.OpenElement(58, "p");
            builder.AddContent(59, order.FriendlyCode);
            builder.CloseElement();
            builder.CloseElement();
            // Only take-away orders get the reminder that the friendly code is needed at pickup.
            if (order.DeliveryMethodSelected == DeliveryMethods.TakeAway)
            {
                builder.AddMarkupContent(60, "<p>Recuerda que el número de pedido <strong>será necesario</strong> en el momento de recoger tu pedido para identificarlo</p>");
            }
            builder.CloseElement();
            builder.AddMarkupContent(61, "\r\n            ");

            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "col-1");
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "order-resume-card");
            builder.AddMarkupContent(66, "<div class=\"order-resume-title\"><h1>Resumen del pedido</h1></div>\r\n                    ");

            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "order-resume-items");
            // Each line shows its quantity, name and formatted total, followed by its toppings
            // sorted by OrderLineToppingOrder; an empty Toppings collection still emits an empty
            // list.
            foreach (var line in order.OrderLines)
            {
                builder.OpenElement(69, "p");
                builder.OpenElement(70, "strong");
                builder.AddContent(71, line.Quantity);
                builder.AddMarkupContent(72, " x\r\n                                    ");
                builder.AddContent(73, line.Name);
                builder.AddMarkupContent(74, "\r\n                                    ");
                // With HidePrices the line total becomes an empty string, but the line itself
                // still renders.
                builder.AddContent(75, orderResume.HidePrices ? "" : line.GetFormattedTotalPrice());
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(76, "ul");
                foreach (var topping in line.Toppings.OrderBy(o => o.OrderLineToppingOrder))
                {
                    builder.OpenElement(77, "li");
                    builder.AddContent(78, "+ ");
                    builder.AddContent(79, topping.Quantity);
                    builder.AddContent(80, " x ");
                    builder.AddContent(81, topping.Name);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            // Only NxM promotions show an amount; delivery-cost and fixed-price promotions below
            // list just their names.
            foreach (var promotion in order.OrderPromotionNxMList)
            {
                builder.OpenElement(82, "h4");
                builder.AddAttribute(83, "class", "order-subtotal");
                builder.OpenElement(84, "strong");
                builder.AddContent(85, promotion.Name);
                builder.AddContent(86, " ");
                builder.AddContent(87, orderResume.HidePrices ? "" : "- " + promotion.Discount.ToStringWithCurrency());
                builder.CloseElement();
                builder.CloseElement();
            }
            foreach (var promotion in order.OrderPromotionSetDeliveryCostList)
            {
                builder.OpenElement(88, "h4");
                builder.AddAttribute(89, "class", "order-subtotal");
                builder.OpenElement(90, "strong");
                builder.AddContent(91, promotion.Name);
                builder.CloseElement();
                builder.CloseElement();
            }
            foreach (var promotion in order.OrderPromotionSetFixedPriceList)
            {
                builder.OpenElement(92, "h4");
                builder.AddAttribute(93, "class", "order-subtotal");
                builder.OpenElement(94, "strong");
                builder.AddContent(95, promotion.Name);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            // The whole totals block is skipped when HidePrices is set, so subtotals, surcharges,
            // shipping and the final total all disappear together.
            if (!orderResume.HidePrices)
            {
                builder.OpenElement(96, "div");
                builder.AddAttribute(97, "class", "order-total");
                // The percent and the amount discount are checked independently, so an order with
                // both emits two Subtotal headings, each followed by its own discount line.
                if (order.DiscountPercent > 0)
                {
                    builder.OpenElement(98, "h4");
                    builder.AddAttribute(99, "class", "order-subtotal");
                    builder.OpenElement(100, "strong");
                    builder.AddMarkupContent(101, "\r\n                                        Subtotal:\r\n                                    ");
                    builder.AddContent(102, order.GetSubTotal().ToStringWithCurrency());
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(103, "\r\n                                ");
                    builder.OpenElement(104, "h4");
                    builder.AddAttribute(105, "class", "order-subtotal");
                    builder.OpenElement(106, "strong");
                    builder.AddMarkupContent(107, "\r\n                                        Descuento:\r\n                                    ");
                    builder.AddContent(108, order.DiscountPercent);
                    builder.AddMarkupContent(109, " %\r\n                                    ");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                if (order.Discount > decimal.Zero)
                {
                    builder.OpenElement(110, "h4");
                    builder.AddAttribute(111, "class", "order-subtotal");
                    builder.OpenElement(112, "strong");
                    builder.AddMarkupContent(113, "\r\n                                        Subtotal:\r\n                            ");
                    builder.AddContent(114, order.GetSubTotal().ToStringWithCurrency());
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(115, "\r\n                                ");
                    builder.OpenElement(116, "h4");
                    builder.AddAttribute(117, "class", "order-subtotal");
                    builder.OpenElement(118, "strong");
                    builder.AddMarkupContent(119, "\r\n                                        Descuento:\r\n                                        - ");
                    builder.AddContent(120, order.Discount.ToStringWithCurrency());
                    builder.CloseElement();
                    builder.CloseElement();
                }
                // Each product surcharge is listed by name and base price inside the totals block.
                foreach (var surcharge in order.OrderProductSurcharges)
                {
                    builder.OpenElement(121, "h4");
                    builder.AddAttribute(122, "class", "order-subtotal");
                    builder.OpenElement(123, "strong");
                    builder.AddContent(124, surcharge.Name);
                    builder.AddContent(125, " ");
                    builder.AddContent(126, orderResume.HidePrices ? "" : " " + surcharge.BasePrice.ToStringWithCurrency());
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.OpenElement(127, "h4");
                builder.AddAttribute(128, "class", "order-subtotal");
                builder.OpenElement(129, "strong");
                builder.AddMarkupContent(130, "\r\n                                    Pedido:\r\n                                ");
                // "Pedido" shows GetTotalPrice and shipping is listed on its own line, while the
                // final Total uses GetTotalPriceWithShippingCosts; how these sums are formed is
                // defined on the order type.
                builder.AddContent(131, order.GetTotalPrice().ToStringWithCurrency());
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(132, "\r\n                            ");
                builder.OpenElement(133, "h4");
                builder.AddAttribute(134, "class", "order-shipping-costs");
                builder.OpenElement(135, "strong");
                builder.AddMarkupContent(136, "\r\n                                    Gastos de envío:\r\n                                ");
                builder.AddContent(137, order.ShippingCosts.ToStringWithCurrency());
                builder.AddMarkupContent(138, "\r\n                            ");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(139, "\r\n                            ");
                builder.OpenElement(140, "div");
                builder.AddAttribute(141, "class", "text-danger");
                builder.OpenElement(142, "h1");
                builder.AddAttribute(143, "class", "order-final-total");
                builder.AddMarkupContent(144, "<strong>Total:&nbsp;</strong>\r\n                                    ");
                builder.OpenElement(145, "strong");
                builder.AddContent(146, order.GetTotalPriceWithShippingCosts().ToStringWithCurrency());
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(147, "\r\n                ");

            builder.OpenElement(148, "div");
            builder.AddAttribute(149, "class", "col-2");

            builder.OpenElement(150, "div");
            builder.AddAttribute(151, "class", "order-resume-card");
            builder.OpenElement(152, "h4");
            builder.AddAttribute(153, "class", "restaurant-name");
            builder.AddContent(154, orderResume.RestaurantName);
            builder.CloseElement();
            builder.AddMarkupContent(155, "\r\n                        <ul></ul>\r\n                        ");
            builder.OpenElement(156, "p");
            builder.AddAttribute(157, "class", "restaurant-address");
            builder.AddContent(158, orderResume.RestaurantAddress);
            builder.CloseElement();
            builder.AddMarkupContent(159, "\r\n                        ");
            builder.OpenElement(160, "p");
            builder.AddAttribute(161, "class", "restaurant-contact");
            builder.AddContent(162, orderResume.RestaurantPhone);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(163, "\r\n                    ");

            builder.OpenElement(164, "div");
            builder.AddAttribute(165, "class", "order-resume-card");
            builder.AddMarkupContent(166, "<h4>Datos del comprador:</h4>\r\n                        ");
            builder.OpenElement(167, "h5");
            builder.AddAttribute(168, "class", "customer-name");
            builder.AddContent(169, order.Name);
            builder.CloseElement();
            // The address is shown only for home delivery, as Line1, Line2 and postal code joined
            // by single spaces.
            if (order.DeliveryMethodSelected == DeliveryMethods.Delivery)
            {
                builder.OpenElement(170, "p");
                builder.AddAttribute(171, "class", "customer-address");
                builder.AddContent(172, order.DeliveryAddress.Line1 + " " + order.DeliveryAddress.Line2 + " " + order.DeliveryAddress.PostalCode);
                builder.CloseElement();
            }
            builder.OpenElement(173, "p");
            builder.AddAttribute(174, "class", "customer-contact");
            builder.AddContent(175, order.Phone);
            builder.CloseElement();
            builder.AddMarkupContent(176, "\r\n                        ");
            builder.OpenElement(177, "p");
            builder.AddAttribute(178, "class", "customer-contact");
            builder.AddContent(179, order.Mail);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Event orders return ScheduleEventHour as stored. Otherwise Delay minutes are added to
        /// HourDateTime, which is formatted as the current culture's short date plus a zero-padded
        /// hour and minute. For example, 20:50 with Delay 15 gives "… - 21:05". ASAP orders wrap
        /// the result in the estimated-time sentence.
        /// </summary>
        private string GetScheduleText()
        {
            var order = orderResume.order;
            if (order.IsEvent)
            {
                return order.ScheduleEventHour;
            }
            var time = order.HourDateTime.AddMinutes(order.Delay);
            var text = time.ToShortDateString() + " - " + time.Hour.ToString("D2") + ":" + time.Minute.ToString("D2");
            return order.IsASAP ? "LO ANTES POSIBLE (hora estimada " + text + ")" : text;
        }

        /// <summary>
        /// Runs once per component instance, before the first OnParametersSet.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Subscribing before the fetch means a prerender pass can persist the order it has
            // loaded when persistence runs. The next start reuses it under the "resume" key and
            // skips the first request.
            persistingSubscription =
            ApplicationState.RegisterOnPersisting(Persist);
            
            // The client is fetched before either branch, so it is set even when the resume comes
            // from persisted state.
            client = HttpClientHelper.GetClient();

            if (!ApplicationState.TryTakeFromJson<OrderResumeView>("resume", out var restoredOrderResume)){
                IsLoading = true;
                // A placeholder keeps orderResume non-null while loading; the renderer does not
                // read it until IsLoading is false.
                orderResume = new OrderResumeView();
                // If the first fetch fails, the page keeps loading until the polling gets the order.
                try
                {
                    orderResume = await client.GetFromJsonAsync<OrderResumeView>("orders/GetOrderResume/" + OrderGuid);
                    // Reached only when the request and deserialization succeed; an exception
                    // skips it and leaves the loading view up.
                    IsLoading = false;
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            } else {
                // The restored value is used as is, and IsLoading keeps its default false.
                orderResume = restoredOrderResume!;
            }
        }

        /// <summary>
        /// Registered in OnInitializedAsync and called by the framework when component state is
        /// persisted.
        /// </summary>
        private Task Persist()
        {
            // A page still loading has no order to hand on; the next start asks for it again.
            if (!IsLoading)
                ApplicationState.PersistAsJson("resume", orderResume);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs after OnInitializedAsync on first load and again each time the parameters are set.
        /// </summary>
        protected override void OnParametersSet()
        {
            // If the parameter changes but the component ins't destroyed and re-created (e.g. navigation
            // to the same component type but different URL), we have to manually stop/restart polling
            pollingCancellationToken?.Cancel();
            pollingCancellationToken?.Dispose();
            pollingCancellationToken = null;
            // Not awaited: the loop runs on its own and this method returns right away.
            PollForUpdates();
        }

        /// <summary>
        /// This is async void, so exceptions that escape are not observed by the caller. The loop
        /// ends once its own token source is cancelled.
        /// </summary>
        private async void PollForUpdates()
        {
            // A new source is created for each call and kept by this loop, so the Cancel in
            // OnParametersSet stops the previous loop and not the new one.
            var cancellation = pollingCancellationToken = new CancellationTokenSource();
            // The token is captured locally, so a later replacement of the field does not affect
            // this loop's exit check.
            var token = cancellation.Token;
            // Cancellation is checked at the top of each pass. The request honours the token but
            // Task.Delay does not, so a cancelled loop can finish its current wait of up to 4000
            // ms before ending.
            while (!token.IsCancellationRequested)
            {
                
                try
                {
                    
                    // The first pass runs at once, so on a fresh load the resume fetched in
                    // OnInitializedAsync is fetched again straight away. A cancelled request
                    // throws and is caught below like any other error.
                    orderResume = await client.GetFromJsonAsync<OrderResumeView>("orders/GetOrderResume/" + OrderGuid, token);
                    // Any successful poll clears IsLoading, which ends the loading view left by a
                    // failed first fetch.
                    IsLoading = false;
                }
                catch (Exception ex)
                {
                    // A failed request is tried again on the next pass.
                    Console.Error.WriteLine(ex);
                }
                // Re-renders after every pass, whether the fetch succeeded or not.
                StateHasChanged();
                await Task.Delay(4000);
            }
        }

        public void GoIndex()
        {
            // Client-side navigation to the root that adds a history entry instead of replacing
            // the current one.
            NavigationManager.NavigateTo("/", false, false);
        }

        /// <summary>
        /// Stops polling and unregisters Persist.
        /// </summary>
        public void Dispose()
        {
            
            pollingCancellationToken?.Cancel();
            pollingCancellationToken?.Dispose();
            pollingCancellationToken = null;
            // Without this the persistence callback would stay registered after the component is
            // gone.
            persistingSubscription.Dispose();
        }
    }
}
