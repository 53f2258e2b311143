/*
 * Renders a guest-facing page for a single reservation, identified by the GUID in the route, and
 * lets the guest cancel it. On start it loads the restaurant name, the reservation and the
 * reservation config from the API. It then builds the render tree by hand from three helpers:
 * plain divs, headings and buttons. Two flags decide what is drawn: ShowLoading shows only the
 * loading component, and ShowCancel swaps the details for a confirmation prompt. Confirming
 * cancels the reservation on the server and reloads it, so the status shown comes from the server,
 * not from a local edit.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Shared;
using PeltaLin.Shared;
using System.Net.Http.Json;

namespace PeltaLin.Client.Pages
{

    [Route("/ManageReservation/{ReservationGuid}")]
    public class ManageReservation: ComponentBase
    {
        /// <summary>
        /// Attribute name stamped on every element the component writes, both through AddAttribute
        /// and inside the raw markup strings. All helpers read this one constant, so a change here
        /// reaches every element.
        /// </summary>
        private const string Scope = "b-v1d3fip5gz";

        [Inject]
        private RestaurantTimeService _restaurantTimeService { get; set; }
        [Inject]
        private HttpClientHelper HttpClientHelper { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        private HttpClient client;
        private ReservationView reservation = new ReservationView();
        private bool ShowLoading = false;
        private ReservationRestaurantConfig config=new ReservationRestaurantConfig();
        private bool ShowCancel = false;
        private string restaurantName;
        [Parameter]
        public string ReservationGuid { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // Blazor renders after the first await, so setting this first makes that render show
            // only the loading component instead of half-empty details.
            ShowLoading = true;
            client = HttpClientHelper.GetClient();
            restaurantName = await client.GetStringAsync("Restaurant/GetRestaurantName");
            // A null result leaves reservation null, and BuildRenderTree then shows the not-found
            // message instead of the details.
            reservation = await client.GetFromJsonAsync<ReservationView>("api/Reservation/GetReservationByGuid/"+ReservationGuid);

            // The three requests run one after another, and ShowLoading only drops after the last
            // one returns.
            config = await client.GetFromJsonAsync<ReservationRestaurantConfig>("api/Reservation/GetConfig");
            ShowLoading = false;
        }
        public void CancelReservation()
        {
            // The button is wired through an EventCallback, which re-renders the component after
            // this returns, so the prompt appears without an explicit StateHasChanged.
            ShowCancel = true;
        }
        /// <summary>
        /// The click callback wraps this as a plain Action and does not wait for it to finish, so
        /// the explicit StateHasChanged at the end is what shows the result. A failed request
        /// leaves the prompt up, so the guest can try again.
        /// </summary>
        public async void OKCancelReservation()
        {
            ShowLoading = true;
            try
            {
                await client.GetAsync("api/Reservation/CancelReservation/" + ReservationGuid);
                reservation = await client.GetFromJsonAsync<ReservationView>("api/Reservation/GetReservationByGuid/" + ReservationGuid);
                ShowCancel = false;
            }
            catch (Exception)
            {
            }
            ShowLoading = false;
            StateHasChanged();
        }

        /// <summary>
        /// Sequence numbers are fixed per source position so Blazor's diff can match frames between
        /// renders. Helpers that need several numbers either open a region or take a block of
        /// consecutive numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (ShowLoading)
            {
                builder.OpenComponent<LoadingPage>(0);
                builder.CloseComponent();
                // Returning early means nothing else is drawn while loading, not even the
                // restaurant name footer.
                return;
            }
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "reservation-page");
            builder.AddAttribute(3, Scope);
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "reservations");
            builder.AddAttribute(6, Scope);
            // Of the three branches, only one is drawn. The footer headings below are drawn in all
            // three.
            if (reservation == null)
            {
                AddStaticHeading(builder, 7, "h2", "tc mb lh", "¡Algo salió mal! No podemos encontrar tu reserva.");
                AddStaticHeading(builder, 8, "h2", "tc mb lh", "Comprueba que el enlace es correcto.");
            }
            else if (ShowCancel)
            {
                RenderCancelConfirmation(builder, 9);
            }
            else
            {
                RenderReservationDetails(builder, 10);
            }
            AddStaticHeading(builder, 11, "h4", "tc mb", "Gracias por contar con nosotros.");
            AddHeading(builder, 12, "h5", "tr", restaurantName);
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderCancelConfirmation(RenderTreeBuilder builder, int sequence)
        {
            // A region gives the helper its own numbering, so it can start again at 0 without
            // clashing with the caller's numbers.
            builder.OpenRegion(sequence);
            AddStaticHeading(builder, 0, "h2", "tc mb lh", "¿Quieres cancelar tu reserva?");
            AddButton(builder, 1, OKCancelReservation, "Cancelar reserva");
            // Clearing the flag alone is enough to go back, because the callback re-renders and
            // the details branch is chosen again.
            AddButton(builder, 2, () => ShowCancel = false, "Volver");
            builder.CloseRegion();
        }

        private void RenderReservationDetails(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            // Each status has its own sequence number, so switching status between renders
            // replaces the heading instead of patching it. A status not listed here draws no
            // status heading.
            switch (reservation.Status)
            {
                case ReservationStatus.Pending:
                    AddStaticHeading(builder, 0, "h2", "tc mb lh", "Recuerda, ¡te contactaremos para confirmar tu reserva!");
                    break;
                case ReservationStatus.Confirmed:
                    AddStaticHeading(builder, 1, "h2", "tc mb lh", "Tu reserva ha sido confirmada, ¡te esperamos!");
                    break;
                case ReservationStatus.Cancelled:
                    AddStaticHeading(builder, 2, "h2", "tc mb lh", "Tu reserva ha sido cancelada, ¡disculpa las molestias!");
                    if (!string.IsNullOrEmpty(reservation.CancelMessage))
                    {
                        AddHeading(builder, 3, "h2", "tc mb lh", reservation.CancelMessage);
                    }
                    break;
                case ReservationStatus.Completed:
                    AddStaticHeading(builder, 4, "h2", "tc mb lh", "Tu reserva fue completada, ¡gracias por tu visita!");
                    break;
                case ReservationStatus.NoShow:
                    AddStaticHeading(builder, 5, "h2", "tc mb lh", "Tu reserva se marcó como \"NO PRESENTADO\"");
                    break;
            }
            if (!string.IsNullOrEmpty(config.CustomReservationMessage))
            {
                AddHeading(builder, 6, "h2", "tc mb lh", config.CustomReservationMessage);
            }

            AddStaticHeading(builder, 7, "h4", "mb", "Resumen de la reserva:");
            OpenDiv(builder, 8, "reservation-resume-card mb");
            OpenDiv(builder, 11, "reservation-resume");
            OpenDiv(builder, 14, "reservation-resume-name");
            AddHeading(builder, 17, "h2", "mb", reservation.Name);
            // Both the id and the name must be present. For example, a sale center named "Terraza"
            // gives "- Terraza", and anything else gives an empty string.
            string saleCenter = reservation.SaleCenterId.HasValue && reservation.SaleCenterName != null ? "- " + reservation.SaleCenterName : "";
            // The three items become one line of text, such as "4 comensales - Terraza", each with
            // its own content frame.
            AddHeading(builder, 18, "h2", null, reservation.DinerNum, " comensales ", saleCenter);
            builder.CloseElement();
            // Raw markup is used for this divider because it is fixed and needs no frames of its
            // own.
            builder.AddMarkupContent(19, $"<div class=\"separator\" {Scope}></div>");
            OpenDiv(builder, 20, "tr");
            // "t" and "d" are the short time and short date patterns, so the output follows the
            // current culture.
            AddHeading(builder, 23, "h2", "mb", reservation.ReservationDate.ToString("t"));
            AddHeading(builder, 24, "h2", null, reservation.ReservationDate.ToString("d"));
            builder.CloseElement();
            builder.CloseElement();
            // These three closes end the "tr", "reservation-resume" and "reservation-resume-card"
            // divs. The name div was closed earlier.
            builder.CloseElement();

            AddStaticHeading(builder, 25, "h4", "mb", "Datos de contacto:");
            OpenDiv(builder, 26, "reservation-resume-card mb");
            AddHeading(builder, 29, "h2", "mb", "Tlf: ", reservation.PhoneNumber);
            if (reservation.Mail != "")
            {
                AddHeading(builder, 30, "h2", "mb", "Email: ", reservation.Mail);
            }
            if (reservation.Comments != "")
            {
                AddHeading(builder, 31, "h2", "mb", "Comentarios: ", reservation.Comments);
            }
            builder.CloseElement();

            // The price card appears only for a positive fee. A fee of zero or less leaves it out.
            if (reservation.Fee > 0)
            {
                AddStaticHeading(builder, 32, "h4", "mb", "Precio de la reserva:");
                OpenDiv(builder, 33, "reservation-resume-card mb");
                OpenDiv(builder, 36, "reservation-resume");
                builder.AddMarkupContent(39, $"<div class=\"reservation-resume-name\" {Scope}><h2 {Scope}>Pago online</h2></div><div class=\"separator\" {Scope}></div>");
                OpenDiv(builder, 40, "tr");
                AddHeading(builder, 43, "h2", null, reservation.Fee.ToStringWithCurrency());
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // For example, a Confirmed reservation paid with PayNowWithCard gets the contact
            // message instead of the button. Cancelled, Completed and NoShow always get the
            // message.
            bool isOpen = reservation.Status == ReservationStatus.Pending || reservation.Status == ReservationStatus.Confirmed;
            if (isOpen && reservation.PayMethodSelected != PayMethodsEnum.PayNowWithCard)
            {
                AddButton(builder, 44, CancelReservation, "Cancelar reserva");
            }
            else
            {
                AddStaticHeading(builder, 45, "h2", "tc mb", "Para cancelar o modificar tu reserva ponte en contacto con nosotros.");
            }
            builder.CloseRegion();
        }

        /// <summary>
        /// Uses three numbers, sequence through sequence+2, so callers step by three. OpenDiv at 8
        /// takes 8, 9 and 10, and the next call starts at 11. The caller must close the element.
        /// </summary>
        private static void OpenDiv(RenderTreeBuilder builder, int sequence, string cssClass)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, Scope);
        }

        private static void AddStaticHeading(RenderTreeBuilder builder, int sequence, string tag, string cssClass, string text)
        {
            // The text is inserted as markup, not encoded. All calls pass fixed strings, while
            // values from the server go through AddHeading instead.
            builder.AddMarkupContent(sequence, $"<{tag} class=\"{cssClass}\" {Scope}>{text}</{tag}>");
        }

        private static void AddHeading(RenderTreeBuilder builder, int sequence, string tag, string cssClass, params object[] content)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, tag);
            // A null class skips the attribute. Number 1 stays reserved either way, so the other
            // numbers don't shift between renders.
            if (cssClass != null)
            {
                builder.AddAttribute(1, "class", cssClass);
            }
            builder.AddAttribute(2, Scope);
            for (int i = 0; i < content.Length; i++)
            {
                // Content starts at 3, so three items take 3, 4 and 5. AddContent writes each item
                // as encoded text, and null items render nothing.
                builder.AddContent(3 + i, content[i]);
            }
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void AddButton(RenderTreeBuilder builder, int sequence, Action onClick, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "class", "mb");
            builder.AddAttribute(2, "style", "width: 100%");
            // With this component as the receiver, the component re-renders after the handler
            // runs. For the async void handler, that re-render happens at its first await.
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddAttribute(4, Scope);
            builder.AddContent(5, text);
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
