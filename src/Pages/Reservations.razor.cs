/*
 * Runs a two-step table booking page as a hand-built Blazor render tree. On load it fetches the
 * restaurant name, the group-size limit, the sale areas, the Stripe settings and the Redsys flags,
 * then today's time slots. In the first step the guest picks a day, a time, a party size and an
 * area; IsDinerNumAvailable, IsSaleCenterAvailable and CheckResetValues recheck what still fits
 * after each time or party-size pick. ShowCustomerData works out the deposit and switches to the
 * contact form, whose valid submit reaches ShowResume. ShowResume either starts a card payment,
 * through a hidden Redsys form or a Stripe redirect, or books without payment and opens the
 * reservation page. All steps share the one reservation model and the chosen slot's fee and area
 * limits.
 */
using Blazored.FluentValidation;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Pages.Components;
using PeltaLin.Client.Shared;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using System.Linq.Expressions;
using System.Net.Http.Json;

namespace PeltaLin.Client.Pages
{
    /// <summary>
    /// Both routes render the same page, so either path starts a fresh booking.
    /// </summary>
    [Route("/Reservations")]
    [Route("/Reservation")]

    public class Reservations : ComponentBase
    {
        /// <summary>
        /// Sent as ContainerId with the stored conversion token in ShowResume; it is not used
        /// anywhere else here.
        /// </summary>
        private const int ConversionPartnerId = 0;

        [Inject] private IJSRuntime JS { get; set; }
        [Inject] private ILocalStorageService _LocalStorageService { get; set; }
        [Inject] private RestaurantTimeService _restaurantTimeService { get; set; }
        [Inject] private HttpClientHelper HttpClientHelper { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        /// <summary>
        /// The one model behind both steps. The calendar step fills date, party size and area, the
        /// EditForm binds the contact fields to it, and ShowResume posts it as it stands.
        /// </summary>
        ReservationView reservation = new ReservationView();
        /// <summary>
        /// Slots for SelectedDay, replaced wholesale by GetData on every day change.
        /// </summary>
        List<ReservationDayResponse> reservationDayResponses = new List<ReservationDayResponse>();
        List<SaleCenterView> saleCenters = new List<SaleCenterView>();
        /// <summary>
        /// Only MaxGroupSize is read from this config here.
        /// </summary>
        ReservationRestaurantConfig config = new ReservationRestaurantConfig();
        /// <summary>
        /// Party sizes offered as buttons, 1 up to MaxGroupSize - 1; the "+" option stands for the
        /// next number after the last entry.
        /// </summary>
        List<int> groupNumberList = new List<int>();
        /// <summary>
        /// Per-area limits of the chosen time. Empty means the time sets no area limits, and every
        /// availability check then passes.
        /// </summary>
        public List<ReservationTimeConfig> SelectedSaleCenterConfigs = new List<ReservationTimeConfig>();
        /// <summary>
        /// Read only for StripeApiKey when redirecting to Stripe.
        /// </summary>
        RestaurantConfigResponse restaurantConfigResponse = new RestaurantConfigResponse();
        private HttpClient client;
        /// <summary>
        /// ShowCalendar and ShowCustomerData switch these two flags as a pair, so only one step is
        /// shown at a time.
        /// </summary>
        public bool IsShowCalendar = false;
        public bool IsShowCustomerData = false;
        /// <summary>
        /// Shows the "contact us for bigger groups" note once the "+" option has been accepted.
        /// </summary>
        bool IsShowBiggerGroups = false;
        /// <summary>
        /// Stays false until the first slot load finishes, so the hour section is hidden while
        /// OnInitializedAsync runs.
        /// </summary>
        bool IsShowHour = false;
        DateTimeOffset SelectedDay;
        string restaurantName;
        /// <summary>
        /// Captured from the rendered validator; it exists only once the contact form has been
        /// rendered, which is the only place ShowResume is triggered from.
        /// </summary>
        Blazored.FluentValidation.FluentValidationValidator _fluentValidationValidator;
        int MaxGroupSize;
        /// <summary>
        /// Per-diner deposit of the chosen slot; 0 means the slot takes no deposit.
        /// </summary>
        public decimal SelectedFee = 0;
        /// <summary>
        /// Smallest party size that pays the deposit, taken from the chosen slot.
        /// </summary>
        public int StartingDinersToFee = 0;
        /// <summary>
        /// Fills the hidden Redsys form; null until initiatepayment returns a Redsys request.
        /// </summary>
        RedsysRequest request;
        /// <summary>
        /// Bound to the terms checkbox, which is rendered only when Redsys is on and a deposit is
        /// due.
        /// </summary>
        bool IsPolicyCheck = false;
        bool IsRedsys = false;
        bool IsRedsysBizum = false;
        bool IsRedsysApplePay = false;
        /// <summary>
        /// Each flag renders its policy component; the Open and Close methods pair the flag with
        /// the showModal and hideModal script calls.
        /// </summary>
        public bool ShowPrivacyPolitics = false;
        public bool ShowTermsConditions = false;
        public bool ShowCookiesPolicy = false;

        /// <summary>
        /// The sequence numbers are fixed literals so the diff can match frames between renders.
        /// Inside loops the same numbers repeat for each item, and frames are then matched by
        /// position, not by key. The hidden Redsys form at the end is rendered on every pass,
        /// whichever step is showing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "reservation-page");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "reservations");
            if (IsShowCalendar)
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "mb");
                builder.AddMarkupContent(9, "<h4>Reserva tu mesa en</h4>");
                builder.OpenElement(10, "h3");
                builder.AddContent(12, restaurantName);
                builder.CloseElement();
                builder.CloseElement();

                // Picking a date runs ShowHour, which clears the earlier time and loads the new
                // day's slots. The picker allows today up to 50 days ahead, in the restaurant's
                // clock.
                builder.OpenComponent<JQDatePicker>(13);
                builder.AddAttribute(14, "Id", "txtStartDate");
                builder.AddAttribute(15, "Value", (DateTimeOffset?)SelectedDay);
                builder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<DateTimeOffset?>(this, new Func<DateTimeOffset?, Task>(ShowHour)));
                builder.AddAttribute(17, "MaxDate", (DateTime?)_restaurantTimeService.Now.AddDays(50).Date);
                builder.AddAttribute(18, "MinDate", (DateTime?)_restaurantTimeService.Now.Date);
                builder.AddAttribute(19, "Format", "dd/MMM/yyyy");
                builder.CloseComponent();

                if (IsShowHour)
                {
                    builder.AddMarkupContent(20, "<h2 class=\"mb\">Selecciona la hora:</h2>");
                    // An empty list after loading means no schedule for the day at all; an empty
                    // ReservationTimeList further down means one schedule that has no free times.
                    if (reservationDayResponses.Count == 0)
                    {
                        builder.AddMarkupContent(21, "<h4 class=\"mb\">¡No hay horas disponibles para este día!</h4>");
                    }
                    else
                    {
                        foreach (var dayResponse in reservationDayResponses)
                        {
                            if (dayResponse.ReservationTimeList.Count == 0)
                            {
                                builder.AddMarkupContent(22, "<h4>¡No hay horas disponibles para este horario!</h4>");
                            }
                            else
                            {
                                // Slots are sorted by time and then grouped by Name. GroupBy keeps
                                // first-seen order, so the groups appear in the order of their
                                // earliest slot, and times stay sorted inside each group.
                                foreach (var timeGroup in dayResponse.ReservationTimeList.OrderBy(o => o.HourDateTime).GroupBy(g => g.Name))
                                {
                                    // Slots with an empty Name are listed without a heading.
                                    if (timeGroup.Key != "")
                                    {
                                        builder.OpenElement(23, "h3");
                                        builder.AddAttribute(24, "class", "mb");
                                        builder.AddContent(26, timeGroup.Key);
                                        builder.CloseElement();
                                    }
                                    builder.OpenElement(27, "div");
                                    builder.AddAttribute(28, "class", "buttons-carrousel mb");
                                    foreach (var reservationHour in timeGroup.OrderBy(o => o.HourDateTime).ToList())
                                    {
                                        builder.OpenElement(30, "label");
                                        builder.AddAttribute(31, "class", "button-grid");
                                        // foreach gives each pass its own reservationHour
                                        // variable, so each button passes its own slot to
                                        // SetReservationHour.
                                        builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetReservationHour(reservationHour)));
                                        builder.AddMarkupContent(34, "<input undefined type=\"radio\" name=\"reservation-hour\">");
                                        builder.OpenElement(35, "h5");
                                        builder.AddAttribute(36, "class", "button-name");
                                        builder.AddContent(38, reservationHour.HourDateTime.ToString("HH:mm"));
                                        builder.CloseElement();
                                        builder.CloseElement();
                                    }
                                    builder.CloseElement();
                                }
                            }
                        }
                    }
                }

                builder.AddMarkupContent(39, "<h2 class=\"mb\">Tamaño del grupo:</h2>");
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "buttons-carrousel mb");
                foreach (var groupNumber in groupNumberList)
                {
                    builder.OpenElement(43, "label");
                    builder.AddAttribute(44, "class", "button-grid");
                    builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetDinerNum(groupNumber)));
                    builder.OpenElement(47, "input");
                    // The radio shows as checked from the model on each render, so it follows
                    // resets made by CheckResetValues.
                    builder.AddAttribute(48, "checked", reservation.DinerNum == groupNumber);
                    // A size is greyed out when no area of the chosen time can seat it; see
                    // IsDinerNumAvailable.
                    builder.AddAttribute(49, "disabled", !IsDinerNumAvailable(groupNumber));
                    builder.AddAttribute(50, "type", "radio");
                    builder.AddAttribute(51, "name", "reservation-group-size");
                    builder.CloseElement();
                    builder.OpenElement(53, "h5");
                    builder.AddAttribute(54, "class", "button-name");
                    builder.AddContent(56, groupNumber);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.OpenElement(57, "label");
                builder.AddAttribute(58, "class", "button-grid");
                builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowBiggerGroups()));
                builder.OpenElement(61, "input");
                // Checked whenever the party is bigger than the last listed size. With
                // MaxGroupSize 10 the list ends at 9, so a party of 10 checks "+".
                builder.AddAttribute(62, "checked", reservation.DinerNum > groupNumberList.LastOrDefault());
                // Uses the same number that ShowBiggerGroups would set, so the button is disabled
                // exactly when the click would do nothing.
                builder.AddAttribute(63, "disabled", !IsDinerNumAvailable(groupNumberList.LastOrDefault() + 1));
                builder.AddAttribute(64, "type", "radio");
                builder.AddAttribute(65, "name", "reservation-group-size");
                builder.CloseElement();
                builder.AddMarkupContent(67, "<h5 class=\"button-name\">+</h5>");
                builder.CloseElement();
                if (IsShowBiggerGroups)
                {
                    builder.AddMarkupContent(68, "<h2>Por favor para grupos más numerosos contacte con nosotros, ¡Muchas gracias!</h2>");
                }
                builder.CloseElement();

                // The area section only appears when the restaurant defines sale areas; with none,
                // the Next button does not need an area either.
                if (saleCenters.Any())
                {
                    builder.AddMarkupContent(69, "<h2 class=\"mb\">Selecciona tu zona de preferencia:</h2>");
                    builder.OpenElement(70, "div");
                    builder.AddAttribute(71, "class", "buttons-carrousel mb");
                    foreach (var saleCenter in saleCenters)
                    {
                        builder.OpenElement(73, "label");
                        builder.AddAttribute(74, "class", "button-grid");
                        // saleCenter is a fresh variable on each pass, so each button selects its
                        // own area.
                        builder.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetSaleCenter(saleCenter)));
                        builder.OpenElement(77, "input");
                        builder.AddAttribute(78, "checked", reservation.SaleCenterId == saleCenter.Id);
                        // All area buttons stay disabled until a party size is picked, because
                        // IsSaleCenterAvailable returns false for 0 diners.
                        builder.AddAttribute(79, "disabled", !IsSaleCenterAvailable(saleCenter.Id));
                        builder.AddAttribute(80, "type", "radio");
                        builder.AddAttribute(81, "name", "reservation-sale-center");
                        builder.CloseElement();
                        builder.OpenElement(83, "h5");
                        builder.AddAttribute(84, "class", "button-name");
                        builder.AddContent(86, saleCenter.Name);
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();

                    // The capacity card is shown only when the chosen time sets limits for at
                    // least one area.
                    if (SelectedSaleCenterConfigs.Any())
                    {
                        builder.OpenElement(87, "div");
                        builder.AddAttribute(88, "class", "reservation-resume-card mb");
                        builder.OpenElement(90, "div");
                        builder.AddAttribute(91, "class", "reservation-resume");
                        builder.OpenElement(93, "div");
                        builder.AddAttribute(94, "class", "reservation-resume-name");
                        // Names and statuses are written as two parallel columns in the same
                        // saleCenters order, so the n-th status belongs to the n-th name.
                        foreach (var saleCenter in saleCenters)
                        {
                            builder.OpenElement(96, "h2");
                            builder.AddAttribute(97, "class", "mb");
                            builder.AddContent(99, saleCenter.Name);
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                        builder.AddMarkupContent(100, "<div class=\"separator\"></div>");
                        builder.OpenElement(101, "div");
                        builder.AddAttribute(102, "class", "tr");
                        foreach (var saleCenter in saleCenters)
                        {
                            if (SelectedSaleCenterConfigs.Any(w => w.SaleCenterId == saleCenter.Id))
                            {
                                // FirstOrDefault cannot return null here, because the Any check
                                // just above found a match.
                                var centerConfig = SelectedSaleCenterConfigs.Where(w => w.SaleCenterId == saleCenter.Id).FirstOrDefault();
                                // Example: MaxDinerNum 40 with 32 already booked gives "quedan 8
                                // libres"; 40 with 40 or more booked shows COMPLETO.
                                int freeSeats = centerConfig.MaxDinerNum - centerConfig.ReservedDinersInSaleCenter;
                                if (freeSeats > 0)
                                {
                                    builder.OpenElement(104, "h2");
                                    builder.AddAttribute(105, "class", "mb");
                                    builder.AddContent(107, "quedan ");
                                    builder.AddContent(108, freeSeats);
                                    builder.AddContent(109, " libres");
                                    builder.CloseElement();
                                }
                                else
                                {
                                    builder.AddMarkupContent(110, "<h2 class=\"mb\">COMPLETO</h2>");
                                }
                            }
                            else
                            {
                                // An area the chosen time sets no limit for is shown as available,
                                // with no seat count.
                                builder.AddMarkupContent(111, "<h2 class=\"mb\">DISPONIBLE</h2>");
                            }
                        }
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.AddMarkupContent(113, "<p class=\"mt\" style=\"font-size: small\">* Si no hay disponibilidad suficiente en la zona que prefieres, por favor contacta con nosotros.</p>");
                        builder.CloseElement();
                    }
                }

                // Shown only when the slot has a fee and the party reaches its threshold, the same
                // rule ShowCustomerData applies when it sets Fee.
                if (SelectedFee > 0 && StartingDinersToFee <= reservation.DinerNum)
                {
                    builder.OpenElement(114, "h2");
                    builder.AddAttribute(115, "class", "mb");
                    builder.AddContent(117, "Esta reserva requiere una fianza de ");
                    builder.AddContent(118, SelectedFee.ToStringWithCurrency());
                    builder.AddContent(119, " por comensal");
                    builder.CloseElement();
                }

                builder.OpenElement(120, "button");
                builder.AddAttribute(121, "class", "pay-button");
                builder.AddAttribute(122, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowCustomerData));
                // Disabled until a time is picked (ShowHour resets the date to default, which is
                // earlier than now), a party size is chosen, and an area is chosen whenever areas
                // exist.
                builder.AddAttribute(123, "disabled", reservation.ReservationDate < _restaurantTimeService.Now
                    || reservation.DinerNum == 0
                    || (!reservation.SaleCenterId.HasValue && saleCenters.Count() > 0));
                builder.AddContent(125, "Siguiente");
                builder.CloseElement();
            }

            if (IsShowCustomerData)
            {
                builder.OpenElement(126, "div");
                builder.AddAttribute(127, "class", "reservation-header mb");
                builder.OpenElement(129, "div");
                builder.AddAttribute(130, "class", "reservation-back-button");
                // The back arrow runs ShowCalendar, which also clears the party size, so the guest
                // must choose a size again before Next is enabled.
                builder.AddAttribute(131, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowCalendar));
                builder.CloseElement();
                builder.AddMarkupContent(133, "<h4>Datos de contacto</h4>");
                builder.CloseElement();

                // The form validates the reservation model; only a valid submit reaches
                // ShowResume, and the EditContext argument is not used.
                builder.OpenComponent<EditForm>(135);
                builder.AddAttribute(136, "Model", reservation);
                builder.AddAttribute(137, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, new Func<Task>(ShowResume)));
                builder.AddAttribute(138, "autocomplete", "on");
                // The form's EditContext is ignored; the fields are built straight from the
                // reservation model.
                builder.AddAttribute(139, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder => BuildCustomerForm(formBuilder)));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            // Each policy component is rendered only while its flag is set; its Close callback
            // clears the flag again.
            if (ShowPrivacyPolitics)
            {
                builder.OpenComponent<PrivatePolicy>(320);
                builder.AddAttribute(321, "Close", EventCallback.Factory.Create(this, new Func<Task>(ClosePrivacyPolitics)));
                builder.CloseComponent();
            }
            if (ShowTermsConditions)
            {
                builder.OpenComponent<TermsAndConditions>(322);
                builder.AddAttribute(323, "Close", EventCallback.Factory.Create(this, new Func<Task>(CloseTermsConditions)));
                builder.CloseComponent();
            }
            if (ShowCookiesPolicy)
            {
                builder.OpenComponent<CookiesPolicy>(324);
                builder.AddAttribute(325, "Close", EventCallback.Factory.Create(this, new Func<Task>(CloseCookiesPolicy)));
                builder.CloseComponent();
            }

            // Until a Redsys request exists, its values are null and Blazor leaves those
            // attributes out. ShowResume fills the request and re-renders before calling the
            // GoRedsys script.
            builder.OpenElement(326, "div");
            builder.AddAttribute(327, "style", "display: none;");
            builder.OpenElement(329, "form");
            builder.AddAttribute(330, "name", "frm");
            builder.AddAttribute(331, "id", "frmRedsys");
            builder.AddAttribute(332, "action", request?.ConnectionUrl);
            builder.AddAttribute(333, "method", "POST");
            builder.OpenElement(335, "input");
            builder.AddAttribute(336, "type", "hidden");
            builder.AddAttribute(337, "name", "Ds_SignatureVersion");
            builder.AddAttribute(338, "value", request?.Ds_SignatureVersion);
            builder.CloseElement();
            builder.OpenElement(341, "input");
            builder.AddAttribute(342, "type", "hidden");
            builder.AddAttribute(343, "name", "Ds_MerchantParameters");
            builder.AddAttribute(344, "value", request?.Ds_MerchantParameters);
            builder.CloseElement();
            builder.OpenElement(347, "input");
            builder.AddAttribute(348, "type", "hidden");
            builder.AddAttribute(349, "name", "Ds_Signature");
            builder.AddAttribute(350, "value", request?.Ds_Signature);
            builder.CloseElement();
            builder.AddMarkupContent(352, "<input type=\"submit\" value=\"Enviar\" style=\"display: none;\">");
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the EditForm's contents: the validator, the contact fields, the marketing
        /// checkbox and then one of two endings. With a deposit it shows the payment buttons;
        /// without one it shows a single booking button.
        /// </summary>
        private void BuildCustomerForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FluentValidationValidator>(140);
            // Stores the validator instance so ShowResume can run all rule sets on demand.
            builder.AddComponentReferenceCapture(141, value => _fluentValidationValidator = (FluentValidationValidator)value);
            builder.CloseComponent();

            builder.AddMarkupContent(143, "<h2 class=\"mb\">Nombre completo</h2>");
            builder.OpenComponent<ValidationMessage<string>>(144);
            builder.AddAttribute(145, "For", (Expression<Func<string>>)(() => reservation.Name));
            builder.CloseComponent();
            builder.OpenComponent<InputText>(147);
            builder.AddAttribute(148, "id", "ReservationName");
            builder.AddAttribute(149, "name", "reservationname");
            builder.AddAttribute(150, "class", "mb side-to-side");
            builder.AddAttribute(151, "placeholder", "Obligatorio");
            builder.AddAttribute(152, "Value", reservation.Name);
            builder.AddAttribute(153, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => reservation.Name = value));
            builder.AddAttribute(154, "ValueExpression", (Expression<Func<string>>)(() => reservation.Name));
            builder.CloseComponent();

            builder.AddMarkupContent(156, "<h2 class=\"mb\">Número de teléfono</h2>");
            builder.OpenComponent<ValidationMessage<string>>(157);
            // Messages under the phone box come from rules on PhoneTrim, while typing updates
            // PhoneNumber.
            builder.AddAttribute(158, "For", (Expression<Func<string>>)(() => reservation.PhoneTrim));
            builder.CloseComponent();
            builder.OpenComponent<InputText>(160);
            builder.AddAttribute(161, "id", "ReservationPhone");
            builder.AddAttribute(162, "name", "reservationphone");
            builder.AddAttribute(163, "class", "mb side-to-side");
            builder.AddAttribute(164, "placeholder", "Obligatorio");
            builder.AddAttribute(165, "Value", reservation.PhoneNumber);
            builder.AddAttribute(166, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => reservation.PhoneNumber = value));
            builder.AddAttribute(167, "ValueExpression", (Expression<Func<string>>)(() => reservation.PhoneNumber));
            builder.CloseComponent();

            builder.AddMarkupContent(169, "<h2 class=\"mb\">Correo electrónico</h2>");
            builder.OpenComponent<ValidationMessage<string>>(170);
            builder.AddAttribute(171, "For", (Expression<Func<string>>)(() => reservation.Mail));
            builder.CloseComponent();
            builder.OpenComponent<InputText>(173);
            builder.AddAttribute(174, "id", "ReservationMail");
            builder.AddAttribute(175, "name", "reservationmail");
            builder.AddAttribute(176, "class", "mb side-to-side");
            builder.AddAttribute(177, "placeholder", "Obligatorio");
            builder.AddAttribute(178, "Value", reservation.Mail);
            builder.AddAttribute(179, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => reservation.Mail = value));
            builder.AddAttribute(180, "ValueExpression", (Expression<Func<string>>)(() => reservation.Mail));
            builder.CloseComponent();

            builder.AddMarkupContent(182, "<h2 class=\"mb\">Comentarios</h2>");
            builder.OpenComponent<InputTextArea>(183);
            builder.AddAttribute(184, "class", "mb side-to-side");
            builder.AddAttribute(185, "style", "min-height: 60px;");
            builder.AddAttribute(186, "placeholder", "Necesidades especiales, sillita de bebé, alergias...");
            builder.AddAttribute(187, "Value", reservation.Comments);
            builder.AddAttribute(188, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => reservation.Comments = value));
            builder.AddAttribute(189, "ValueExpression", (Expression<Func<string>>)(() => reservation.Comments));
            builder.CloseComponent();
            builder.AddMarkupContent(190, "<br><br>");

            builder.OpenElement(191, "label");
            builder.AddAttribute(192, "class", "communication-check-container");
            builder.AddMarkupContent(194, "Quiero recibir comunicaciones, ofertas y promociones de este restaurante.");
            builder.OpenElement(195, "input");
            builder.AddAttribute(196, "type", "checkbox");
            builder.AddAttribute(197, "checked", BindConverter.FormatValue(reservation.ComercialContactAcepted));
            // CreateBinder turns the checkbox's change event into a bool and writes it to the
            // model. SetUpdatesAttributeName tells the renderer that "checked" is changed by the
            // browser, so the next diff compares against the right value.
            builder.AddAttribute(198, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => reservation.ComercialContactAcepted = value, reservation.ComercialContactAcepted));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.AddMarkupContent(200, "<span class=\"communication-checkmark\"></span>");
            builder.CloseElement();

            // Fee was set by ShowCustomerData before this step opened, so this choice follows the
            // party size and slot picked in the calendar step.
            if (reservation.Fee > 0)
            {
                builder.OpenElement(201, "div");
                builder.AddAttribute(202, "class", "reservation-resume-card mb");
                builder.OpenElement(204, "div");
                builder.AddAttribute(205, "class", "reservation-resume");
                builder.AddMarkupContent(207, "<div class=\"reservation-resume-name\"><h2>Precio de la fianza</h2></div><div class=\"separator\"></div>");
                builder.OpenElement(208, "div");
                builder.AddAttribute(209, "class", "tr");
                builder.OpenElement(211, "h2");
                builder.AddContent(213, reservation.Fee.ToStringWithCurrency());
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                // The terms checkbox appears only when Redsys is enabled. Until it is ticked the
                // pay buttons carry the "disable" class and ShowResume does not pay.
                if (IsRedsys)
                {
                    builder.OpenElement(214, "label");
                    builder.AddAttribute(215, "class", "communication-check-container");
                    builder.AddAttribute(216, "style", "color: " + (IsPolicyCheck ? "" : "tomato"));
                    builder.AddMarkupContent(218, "** He leído y acepto los ");
                    builder.OpenElement(219, "a");
                    builder.AddAttribute(220, "href", "");
                    builder.AddAttribute(221, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OpenTermsConditions)));
                    builder.AddEventPreventDefaultAttribute(222, "onclick", true);
                    builder.AddMarkupContent(223, "términos y condiciones");
                    builder.CloseElement();
                    builder.AddMarkupContent(224, ", así como la ");
                    builder.OpenElement(225, "a");
                    builder.AddAttribute(226, "href", "");
                    builder.AddAttribute(227, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OpenPrivacyPolitics)));
                    builder.AddEventPreventDefaultAttribute(228, "onclick", true);
                    builder.AddMarkupContent(229, "política de privacidad");
                    builder.CloseElement();
                    builder.AddContent(230, " y la ");
                    builder.OpenElement(231, "a");
                    builder.AddAttribute(232, "href", "");
                    builder.AddAttribute(233, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OpenCookiesPolicy)));
                    builder.AddEventPreventDefaultAttribute(234, "onclick", true);
                    builder.AddMarkupContent(235, "política de cookies");
                    builder.CloseElement();
                    builder.AddMarkupContent(236, ".");
                    builder.OpenElement(237, "input");
                    builder.AddAttribute(238, "type", "checkbox");
                    builder.AddAttribute(239, "checked", BindConverter.FormatValue(IsPolicyCheck));
                    // Ticking this box changes the border and text colours and drops the "disable"
                    // class from every pay button, because all of them read IsPolicyCheck when
                    // they render.
                    builder.AddAttribute(240, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => IsPolicyCheck = value, IsPolicyCheck));
                    builder.SetUpdatesAttributeName("checked");
                    builder.CloseElement();
                    builder.OpenElement(243, "span");
                    builder.AddAttribute(244, "class", "communication-checkmark");
                    builder.AddAttribute(245, "style", "border-color: " + (IsPolicyCheck ? "" : "tomato"));
                    builder.CloseElement();
                    builder.CloseElement();
                }

                // The Bizum button needs both Redsys and Bizum switched on.
                if (IsRedsys && IsRedsysBizum)
                {
                    builder.OpenElement(247, "button");
                    builder.AddAttribute(248, "type", "submit");
                    // "disable" is only a CSS class and the button still submits; ShowResume makes
                    // the real check on IsPolicyCheck.
                    builder.AddAttribute(249, "class", "pay-button " + (IsRedsys && !IsPolicyCheck ? "disable" : ""));
                    // The click sets the payment type before the same click submits the form, so
                    // ShowResume sees the Bizum choice.
                    builder.AddAttribute(250, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetBizum()));
                    builder.AddMarkupContent(252, "Pagar ahora BIZUM ");
                    builder.AddMarkupContent(253,
                        "<svg version=\"1.1\" height=\"16\" style=\"vertical-align: middle\" xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" viewBox=\"0 0 38.1 50\"><g>" +
                        "<path fill=\"tomato\" d=\"M9.2,17.9c1.8,1.3,4.4,0.9,5.7-0.9l4.8-6.6C21,8.6,20.6,6,18.8,4.7c-1.8-1.3-4.4-0.9-5.7,0.9l-4.8,6.6 " +
                        "C7,14,7.4,16.5,9.2,17.9z M31,8.6c-1.8-1.3-4.4-0.9-5.7,0.9L6.1,35.8c-1.3,1.8-0.9,4.4,0.9,5.7c1.8,1.3,4.4,0.9,5.7-0.9l19.1-26.3 " +
                        "C33.2,12.5,32.8,9.9,31,8.6z M7.4,6.5c1.3-1.8,0.9-4.4-0.9-5.7C4.7-0.5,2.1-0.2,0.8,1.7C-0.5,3.5-0.2,6,1.7,7.4 " +
                        "C3.5,8.7,6,8.3,7.4,6.5z M36.4,42.6c-1.8-1.3-4.4-0.9-5.7,0.9c-1.3,1.8-0.9,4.4,0.9,5.7c1.8,1.3,4.4,0.9,5.7-0.9 " +
                        "C38.6,46.5,38.2,44,36.4,42.6z M28.9,32.2c-1.8-1.3-4.4-0.9-5.7,0.9l-4.8,6.6c-1.3,1.8-0.9,4.4,0.9,5.7c1.8,1.3,4.4,0.9,5.7-0.9 " +
                        "l4.8-6.6C31.1,36.1,30.7,33.5,28.9,32.2z\"></path></g></svg>");
                    builder.CloseElement();
                    builder.AddMarkupContent(254, "<hr style=\"border-color: transparent;\">");
                }

                if (IsRedsys && IsRedsysApplePay)
                {
                    builder.OpenElement(255, "button");
                    builder.AddAttribute(256, "type", "submit");
                    builder.AddAttribute(257, "class", "pay-button " + (IsRedsys && !IsPolicyCheck ? "disable" : ""));
                    // Sets the Apple Pay payment type and the card pay method, which ShowResume
                    // then sends to initiatepayment.
                    builder.AddAttribute(258, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetApplePay()));
                    builder.AddMarkupContent(260,
                        "<svg xmlns=\"http://www.w3.org/2000/svg\" style=\"margin: -32px 0;\" height=\"75\" viewBox=\"0 -9 58 58\" fill=\"none\"><g id=\"SVGRepo_iconCarrier\">" +
                        "<path fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M27.9174 24.1182V19.6071V19.6062H30.3578C31.3639 19.6068 32.2095 19.2907 32.8945 18.6578C33.5868 18.0571 33.9738 17.1935 33.9541 16.2934C33.9678 15.3982 33.5815 14.541 32.8945 13.9422C32.2155 13.3059 31.3023 12.9587 30.3578 12.9778H26.4404V24.1182H27.9174ZM27.9174 18.2382V14.3494V14.3485H30.3945C30.9466 14.3334 31.4788 14.5487 31.856 14.9396C32.2355 15.2971 32.4496 15.7881 32.4496 16.3009C32.4496 16.8137 32.2355 17.3048 31.856 17.6622C31.4741 18.0449 30.9436 18.254 30.3945 18.2382H27.9174Z\" fill=\"#ffffff\"></path> " +
                        "<path fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M39.9431 17.0951C39.3113 16.5297 38.4496 16.2471 37.3578 16.2471C35.9554 16.2471 34.8963 16.7448 34.1807 17.7404L35.4817 18.5342C35.9624 17.8598 36.6153 17.5226 37.4404 17.5226C37.9664 17.5167 38.4755 17.703 38.8661 18.0444C39.2555 18.3564 39.4795 18.8215 39.4762 19.3111V19.6382C38.9086 19.3271 38.1863 19.1715 37.3092 19.1715C36.2817 19.1727 35.4603 19.4062 34.845 19.872C34.2297 20.3377 33.922 20.965 33.922 21.7537C33.9086 22.4719 34.2302 23.1577 34.7973 23.6204C35.3807 24.1182 36.1058 24.3671 36.9725 24.3671C37.9878 24.3671 38.8012 23.9315 39.4129 23.0604H39.4771V24.1182H40.8899V19.4204C40.8905 18.4355 40.5749 17.6604 39.9431 17.0951ZM35.9367 22.7182C35.6273 22.5021 35.4448 22.1544 35.4468 21.7848C35.4468 21.3697 35.6477 21.024 36.0523 20.7395C36.4529 20.4592 36.9532 20.3191 37.5532 20.3191C38.3771 20.3191 39.0193 20.4968 39.4798 20.8524C39.4798 21.4533 39.2352 21.9768 38.7459 22.4231C38.3052 22.8501 37.7077 23.0905 37.0844 23.0915C36.6689 23.099 36.2634 22.9672 35.9367 22.7182Z\" fill=\"#ffffff\"></path> " +
                        "<path fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M49 16.496L44.0679 27.4782H42.5431L44.3734 23.6355L41.1303 16.496H42.7358L45.0798 21.9715H45.1119L47.3917 16.496H49Z\" fill=\"#ffffff\"></path> " +
                        "<path fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M21.9486 18.6347C21.9492 18.1986 21.9111 17.7632 21.8349 17.3334H15.6055V19.7983H19.1734C19.0259 20.5938 18.5493 21.2964 17.8541 21.7432V23.3432H19.9835C21.2303 22.2294 21.9486 20.5823 21.9486 18.6347Z\" fill=\"#4285F4\"></path> " +
                        "<path fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M15.6055 24.8889C17.3881 24.8889 18.889 24.3217 19.9835 23.344L17.8541 21.744C17.2615 22.1333 16.4982 22.3555 15.6055 22.3555C13.8826 22.3555 12.4202 21.2302 11.8973 19.7137H9.70367V21.3626C10.8249 23.5244 13.1085 24.8887 15.6055 24.8889Z\" fill=\"#34A853\"></path> " +
                        "<path fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M11.8973 19.7138C11.6208 18.9192 11.6208 18.0586 11.8973 17.264V15.6151H9.70367C8.76585 17.4232 8.76585 19.5546 9.70367 21.3627L11.8973 19.7138Z\" fill=\"#FBBC04\"></path> " +
                        "<path fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M15.6055 14.6223C16.5475 14.6073 17.4577 14.9522 18.1395 15.5823V15.5823L20.0248 13.7556C18.8293 12.6677 17.2455 12.0704 15.6055 12.0889C13.1085 12.089 10.8249 13.4534 9.70367 15.6151L11.8973 17.264C12.4202 15.7476 13.8826 14.6223 15.6055 14.6223Z\" fill=\"#EA4335\"></path></g></svg>");
                    builder.CloseElement();
                    builder.AddMarkupContent(261, "<hr style=\"border-color: transparent;\">");
                }

                // The card button is offered whenever a deposit is due, with or without Redsys.
                builder.OpenElement(262, "button");
                builder.AddAttribute(263, "type", "submit");
                builder.AddAttribute(264, "class", "pay-button " + (IsRedsys && !IsPolicyCheck ? "disable" : ""));
                // Only the pay method is set here; PaymentTypeEnum keeps whatever value it already
                // had.
                builder.AddAttribute(265, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => reservation.PayMethodSelected = PayMethodsEnum.PayNowWithCard));
                builder.AddContent(267, "Pagar con tarjeta");
                builder.CloseElement();
                // Each call site passes its own sequence number, and the region keeps the notice's
                // inner numbering apart from the caller's.
                BuildPrivacyNotice(builder, 269);
            }
            else
            {
                // Without a deposit the single button books as a cash payment, which ShowResume
                // sends to InitiateCashpayment.
                builder.OpenElement(291, "button");
                builder.AddAttribute(292, "type", "submit");
                builder.AddAttribute(293, "class", "pay-button");
                builder.AddAttribute(294, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => reservation.PayMethodSelected = PayMethodsEnum.CashPayment));
                builder.AddContent(296, "Reservar");
                builder.CloseElement();
                BuildPrivacyNotice(builder, 298);
            }
        }

        /// <summary>
        /// OpenRegion gives the notice its own sequence space starting at 0. That lets it be
        /// emitted from both branches of the form without its numbers clashing with the caller's.
        /// </summary>
        private void BuildPrivacyNotice(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "p");
            builder.AddAttribute(1, "class", "privacy-container");
            builder.AddContent(2, "Al continuar, aceptas nuestros ");
            builder.OpenElement(3, "span");
            builder.AddAttribute(4, "style", "color: #0000EE");
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OpenTermsConditions)));
            builder.AddMarkupContent(6, "términos y condiciones");
            builder.CloseElement();
            builder.AddContent(7, ". Por favor, lee nuestra ");
            builder.OpenElement(8, "span");
            builder.AddAttribute(9, "style", "color: #0000EE");
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OpenPrivacyPolitics)));
            builder.AddMarkupContent(11, "política de privacidad");
            builder.CloseElement();
            builder.AddContent(12, " y ");
            builder.OpenElement(13, "span");
            builder.AddAttribute(14, "style", "color: #0000EE");
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OpenCookiesPolicy)));
            builder.AddMarkupContent(16, "nuestra política de cookies");
            builder.CloseElement();
            builder.AddContent(17, ".");
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The order matters. groupNumberList is filled before ShowCalendar sets IsShowCalendar,
        /// and the calendar block's "+" option is its last entry + 1 (1 when MaxGroupSize is 1 and
        /// the list is empty), so the calendar must not render before the loop has run.
        /// GetFromJsonAsync throws on a non-success status, so any failed
        /// call here stops initialisation and the calendar stays hidden.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            client = HttpClientHelper.GetClient();

            SelectedDay = _restaurantTimeService.Now;
            restaurantName = await client.GetStringAsync("Restaurant/GetRestaurantName");
            config = await client.GetFromJsonAsync<ReservationRestaurantConfig>($"api/Reservation/GetConfig");

            saleCenters = await client.GetFromJsonAsync<List<SaleCenterView>>($"api/Reservation/GetSaleCenters");

            restaurantConfigResponse = await client.GetFromJsonAsync<RestaurantConfigResponse>($"Restaurant/GetRestaurantConfig");

            // A config value of 0 falls back to 10. Example: 10 fills the list with 1 to 9, and
            // "+" then means 10 diners.
            this.MaxGroupSize = config.MaxGroupSize == 0 ? 10 : config.MaxGroupSize;

            for (int i = 1; i < MaxGroupSize; i++)
            {
                groupNumberList.Add(i);
            }

            // These three flags decide which payment controls the contact form shows when a
            // deposit is due.
            IsRedsys = await client.GetFromJsonAsync<bool>($"RestaurantConfig/GetResysEnable");

            IsRedsysBizum = await client.GetFromJsonAsync<bool>($"RestaurantConfig/GetRedsysBizumEnable");

            IsRedsysApplePay = await client.GetFromJsonAsync<bool>($"RestaurantConfig/GetRedsysApplePayEnable");

            // The calendar step is shown first, then today's slots are loaded through the same
            // path a date pick uses.
            ShowCalendar();
            await ShowHour(_restaurantTimeService.Now);
        }

        /// <summary>
        /// Loads the slots for SelectedDay. The date goes into the route as yyyy-MM-dd, and the
        /// returned list replaces the old one.
        /// </summary>
        public async Task GetData()
        {
            reservationDayResponses.Clear();
            string stringDate = this.SelectedDay.ToString("yyyy-MM-dd");
            reservationDayResponses = await client.GetFromJsonAsync<List<ReservationDayResponse>>($"api/Reservation/GetScheduleReservation/{stringDate}");
        }

        /// <summary>
        /// Switches back to the calendar step and clears the party size. The chosen time and area
        /// are left as they were.
        /// </summary>
        public void ShowCalendar()
        {
            this.IsShowCalendar = true;
            this.IsShowCustomerData = false;
            this.reservation.DinerNum = 0;
        }

        /// <summary>
        /// The deposit is the per-diner fee times the party size once the party reaches the slot's
        /// threshold, and none below it. Example: 15 per diner, threshold 6, party of 8 gives Fee 120.
        /// </summary>
        public void ShowCustomerData()
        {
            // StartingDinersToFee is 0 after a day change and until a time is picked, so with a
            // fee any party size then meets the threshold.
            this.reservation.Fee = StartingDinersToFee <= this.reservation.DinerNum ? SelectedFee * this.reservation.DinerNum : 0;
            this.IsShowCalendar = false;
            this.IsShowCustomerData = true;
        }
        /// <summary>
        /// Sets the Bizum payment type; the card pay method sends the request down the
        /// initiatepayment path in ShowResume.
        /// </summary>
        private void SetBizum()
        {
            this.reservation.PaymentTypeEnum = PaymentTypeEnum.RedsysBizum;
            this.reservation.PayMethodSelected = PayMethodsEnum.PayNowWithCard;
        }
        /// <summary>
        /// Sets the Apple Pay payment type; like Bizum, it goes through the card payment path.
        /// </summary>
        private void SetApplePay()
        {
            this.reservation.PaymentTypeEnum = PaymentTypeEnum.RedsysApplePay;
            this.reservation.PayMethodSelected = PayMethodsEnum.PayNowWithCard;
        }
        public async Task ShowResume()
        {
            // IncludeAllRuleSets also runs rule sets outside the default one. The EditForm's own
            // validation before OnValidSubmit runs only the default one. A deposit through Redsys
            // is paid only once the terms checkbox is ticked.
            if (_fluentValidationValidator.Validate(options => options.IncludeAllRuleSets()) && (IsPolicyCheck || !IsRedsys || reservation.Fee <= 0))
            {

                // A stored rwgToken is posted once as a conversion record with
                // ConversionPartnerId. The token and its timestamp are then removed, so a later
                // booking does not send it again.
                if (await _LocalStorageService.ContainKeyAsync("rwgToken"))
                {
                    await client.PostAsJsonAsync("https://www.google.com/maps/conversion/debug/collect", new
                    {
                        ContainerId = ConversionPartnerId,
                        ConversionLabel = await _LocalStorageService.GetItemAsStringAsync("rwgToken")
                    });
                    await _LocalStorageService.RemoveItemsAsync(new[] { "rwgToken", "rwgTokenUnixTimestamp" });
                }

                if (reservation.PayMethodSelected == PayMethodsEnum.PayNowWithCard)
                {
                    Console.WriteLine("Init Pay!");
                    // The server answers with either a Redsys request or a Stripe session; the
                    // response body is read whatever the HTTP status.
                    var result = await client.PostAsJsonAsync("api/reservation/initiatepayment", reservation);
                    var response = await result.Content.ReadFromJsonAsync<InitiatepaymentResponse>();
                    Console.WriteLine("Go Pay");
                    // When the response reports errors, nothing is shown and the guest stays on
                    // the form.
                    if (!response.HasErrors)
                    {
                        if (response.RedsysRequest != null)
                        {
                            // The request is stored and a render is asked for before the script
                            // call, so the hidden form can carry the new action URL and signed
                            // fields.
                            request = response.RedsysRequest;
                            StateHasChanged();
                            await JS.InvokeVoidAsync("GoRedsys");
                        }

                        // With no Stripe session id the method returns here, after any Redsys step
                        // above has already run.
                        if (response.SessionId == null || response.SessionId == "")
                        {
                            Console.WriteLine("No session generated");
                            return;
                        }
                        Console.WriteLine(response.SessionId);
                        // Hands the session id and the Stripe key loaded at startup to the
                        // striperedirect script.
                        await JS.InvokeVoidAsync("striperedirect", response.SessionId, restaurantConfigResponse.StripeApiKey);
                    }
                }
                else
                {
                    Console.WriteLine("Init Pay Cash!");
                    // A booking without a deposit goes to InitiateCashpayment; on success the
                    // guest is sent to the manage page for the returned order id.
                    var result = await client.PostAsJsonAsync("api/reservation/InitiateCashpayment", reservation);
                    var response = await result.Content.ReadFromJsonAsync<InitiateCashpaymentResponse>();
                    if (!response.HasErrors)
                    {
                        // forceLoad is false, so this is client-side navigation and the app is not
                        // reloaded.
                        NavigationManager.NavigateTo($"/managereservation/{response.orderGuid}", false);
                    }
                }
            }
        }

        /// <summary>
        /// A null date becomes the default DateTimeOffset. The time picked on the earlier day, with
        /// its fee, threshold and per-area limits, is cleared, so a time of the new day must be
        /// picked. IsShowHour is set only after the slots have loaded, so the empty-day message
        /// does not appear while the request is still running.
        /// </summary>
        public async Task ShowHour(DateTimeOffset? date)
        {
            SelectedDay = date.GetValueOrDefault();
            reservation.ReservationDate = default;
            SelectedFee = 0;
            StartingDinersToFee = 0;
            SelectedSaleCenterConfigs = new List<ReservationTimeConfig>();
            await GetData();
            IsShowHour = true;
        }

        /// <summary>
        /// Takes the slot's date, fee, threshold and area limits. CheckResetValues then drops a
        /// party size or area that no longer fits the new limits.
        /// </summary>
        public void SetReservationHour(ReservationTime selectedHour)
        {
            reservation.ReservationDate = selectedHour.HourDateTime;
            SelectedFee = selectedHour.ReservationFee;
            StartingDinersToFee = selectedHour.StartingDinersToFee;
            SelectedSaleCenterConfigs = selectedHour.ReservationTimeConfigList;
            CheckResetValues();
        }

        /// <summary>
        /// A size that no chosen area can seat is ignored. An accepted size hides the bigger-groups
        /// note and rechecks whether the chosen area still fits.
        /// </summary>
        public void SetDinerNum(int selectedNum)
        {
            if (IsDinerNumAvailable(selectedNum))
            {
                this.IsShowBiggerGroups = false;
                reservation.DinerNum = selectedNum;
                CheckResetValues();
            }
        }

        /// <summary>
        /// Returns true when the time sets no area limits, or when some area has no limit for it.
        /// Otherwise it is true if any limited area still has room. Example: max 20 with 15 booked
        /// allows 5 diners (15 + 5 = 20) but not 6.
        /// </summary>
        public bool IsDinerNumAvailable(int selectedNum)
        {
            if (SelectedSaleCenterConfigs != null && SelectedSaleCenterConfigs.Count() == 0)
            {
                return true;
            }
            if (SelectedSaleCenterConfigs == null)
            {
                return true;
            }

            // Area ids of the restaurant that the chosen time sets no limit for; any such area can
            // take a party of any size.
            var exceptList = saleCenters.Select(s => s.Id).Except(SelectedSaleCenterConfigs.Select(s => s.SaleCenterId));
            if (exceptList.Any())
            {
                return true;
            }

            return SelectedSaleCenterConfigs.Any(a => a.MaxDinerNum >= a.ReservedDinersInSaleCenter + selectedNum);
        }

        /// <summary>
        /// Run after the time or the party size changes. It zeroes a party size that no longer fits
        /// and clears an area that can no longer seat the party. A party size of 0 also clears the
        /// area, because no area is available for 0 diners.
        /// </summary>
        public void CheckResetValues()
        {
            if (!IsDinerNumAvailable(reservation.DinerNum))
            {
                this.IsShowBiggerGroups = false;
                reservation.DinerNum = 0;
            }

            if (reservation.SaleCenterId != null && !IsSaleCenterAvailable(reservation.SaleCenterId.Value))
            {
                reservation.SaleCenterId = null;
                reservation.SaleCenterName = null;
            }
        }

        /// <summary>
        /// Only text that parses as an int replaces DinerNum; other text leaves the current count
        /// unchanged.
        /// </summary>
        public void SetBiggerDinerNum(ChangeEventArgs e)
        {
            int receivenum = 0;
            bool IsValidDinerNum = Int32.TryParse(e.Value.ToString(), out receivenum);
            if (IsValidDinerNum)
            {
                reservation.DinerNum = receivenum;
            }
        }

        /// <summary>
        /// Sets the party to the last listed size plus one (10 when the list ends at 9) and shows
        /// the bigger-groups note. Nothing happens when no area can seat that many.
        /// </summary>
        public void ShowBiggerGroups()
        {
            if (IsDinerNumAvailable(groupNumberList.LastOrDefault() + 1))
            {
                this.IsShowBiggerGroups = true;
                reservation.DinerNum = groupNumberList.LastOrDefault() + 1;
            }

        }

        /// <summary>
        /// Reloads the slot list for the date of the chosen reservation time.
        /// </summary>
        public async Task SetReservation()
        {
            reservationDayResponses = await client.GetFromJsonAsync<List<ReservationDayResponse>>($"api/Reservation/GetScheduleReservation/{reservation.ReservationDate.ToString("yyyy-MM-d")}");
        }

        /// <summary>
        /// Ignores an area that cannot seat the current party; otherwise stores both its id and its
        /// name on the reservation.
        /// </summary>
        public void SetSaleCenter(SaleCenterView center)
        {
            if (IsSaleCenterAvailable(center.Id))
            {
                this.reservation.SaleCenterId = center.Id;
                this.reservation.SaleCenterName = center.Name;
            }
        }

        /// <summary>
        /// Always false while no party size is chosen. Otherwise an area is available when the time
        /// sets no limits or no limit for this area, or when its booked count plus the party stays
        /// within its maximum. Example: max 12 with 8 booked fits a party of 4 but not 5.
        /// </summary>
        public bool IsSaleCenterAvailable(int centerId)
        {
            if (reservation.DinerNum == 0)
            {
                return false;
            }

            if (SelectedSaleCenterConfigs != null && SelectedSaleCenterConfigs.Count() == 0)
            {
                return true;
            }
            if (SelectedSaleCenterConfigs == null)
            {
                return true;
            }

            return !SelectedSaleCenterConfigs.Any(a => a.SaleCenterId == centerId) ||
                SelectedSaleCenterConfigs.Any(a => a.SaleCenterId == centerId && !(a.MaxDinerNum < a.ReservedDinersInSaleCenter + reservation.DinerNum));
        }

        /// <summary>
        /// The flag makes BuildRenderTree render the privacy component, and showModal is called
        /// through JS interop; ClosePrivacyPolitics undoes both.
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
        /// <summary>
        /// Works like OpenPrivacyPolitics, for the terms component.
        /// </summary>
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

        /// <summary>
        /// Works like OpenPrivacyPolitics, for the cookies component.
        /// </summary>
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
}
