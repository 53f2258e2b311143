/*
 * Renders the restaurant's public information page at "/web": a header, contact details, delivery
 * postal codes, a menu button, the weekly opening schedule and a footer with social links.
 * OnInitializedAsync fills five fields, each either restored from persisted component state or
 * fetched over HTTP. Persist writes the same five fields back under matching keys, so data fetched
 * during prerendering can be reused on the next render instead of being requested again.
 * BuildRenderTree picks one of three layouts from IsProcessing and IsLoading: a loading page, a
 * skeleton placeholder, or the full content. Dispose ends the persisting subscription taken out
 * during initialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Net.Http.Json;
using PeltaLin.Client.Shared;
using PeltaLin.Shared;
using System.Threading.Tasks;
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.View;
using PeltaLin.Client.Helper;

namespace PeltaLin.Client.Pages
{
    [Route("/web")]
    public class Web : ComponentBase, IDisposable
    {
        private const string HeaderMarkup =
            "<header class=\"relative-header\"><div class=\"header-container\"><div class=\"brand\"><div class=\"brand-logo\"></div>\r\n" +
            "                <span class=\"brand-name\"></span></div></div></header>";

        /// <summary>
        /// One placeholder card made of grey skeleton boxes whose widths roughly match the real
        /// article layout.
        /// </summary>
        private const string SkeletonArticleMarkup =
            "<article><div class=\"o-media__figure\"><span class=\"skeleton-box\" style=\"width:100px;height:80px;\"></span></div>\r\n" +
            "<div class=\"o-media__body\"><div class=\"o-vertical-spacing\"><h3 class=\"blog-post__headline\"><span class=\"skeleton-box\" style=\"width:55%;\"></span></h3>\r\n" +
            "<p><span class=\"skeleton-box\" style=\"width:80%;\"></span>\r\n" +
            "<span class=\"skeleton-box\" style=\"width:90%;\"></span>\r\n" +
            "<span class=\"skeleton-box\" style=\"width:83%;\"></span>\r\n" +
            "<span class=\"skeleton-box\" style=\"width:80%;\"></span></p>\r\n" +
            "<div class=\"blog-post__meta\"><span class=\"skeleton-box\" style=\"width:70px;\"></span></div></div></div></article>";

        /// <summary>
        /// This is static readonly rather than const because it calls string.Join and
        /// Enumerable.Repeat, which can only run at type initialization. It repeats the skeleton
        /// card six times, joined by line breaks.
        /// </summary>
        private static readonly string SkeletonMarkup =
            "<main><section class=\"title\"><h1>Información</h1></section>\r\n" +
            "<div class=\"Skeleton\"><section class=\"section-articles\"><div class=\"articles\">" +
            string.Join("\r\n", Enumerable.Repeat(SkeletonArticleMarkup, 6)) +
            "</div></section></div></main>";

        /// <summary>
        /// Supplies the persisted values read in OnInitializedAsync and receives the values written
        /// by Persist.
        /// </summary>
        [Inject] private PersistentComponentState ApplicationState { get; set; }

        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Assigned from HttpClientHelper at the start of OnInitializedAsync and used for every
        /// fetch there.
        /// </summary>
        private HttpClient client;

        [Inject]
        private HttpClientHelper HttpClientHelper { get; set; }

        /// <summary>
        /// These fields start as empty instances rather than null. The footer reads socialMediaUrls
        /// even in the skeleton state, before any fetch has finished.
        /// </summary>
        private RestaurantConfigResponse restaurantConfigResponse = new RestaurantConfigResponse();
        private List<SettingDaysOfWeekView> restaurantScheduleList = new List<SettingDaysOfWeekView>();
        private SocialMediaUrlsView socialMediaUrls = new SocialMediaUrlsView();
        private RestaurantView restaurant = new RestaurantView();
        private RestaurantConfigView RestaurantConfigView = new RestaurantConfigView();

        public bool IsCalculating { get; set; }

        public bool IsLoading { get; set; }

        public bool IsProcessing { get; set; }

        /// <summary>
        /// Returned by RegisterOnPersisting; disposing it in Dispose stops Persist from being
        /// called after the component is gone.
        /// </summary>
        private PersistingComponentStateSubscription persistingSubscription;

        /// <summary>
        /// Each sequence number is tied to a fixed place in this method, not to a running count, so
        /// Blazor's diff can match elements between renders. Loop bodies reuse the same numbers on
        /// every pass.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The processing state returns early, so it shows only the header and the loading
            // component, with no footer.
            if (IsProcessing)
            {
                builder.AddMarkupContent(0, HeaderMarkup);
                builder.OpenComponent<LoadingPage>(1);
                builder.CloseComponent();
                return;
            }

            if (IsLoading)
            {
                builder.AddMarkupContent(2, HeaderMarkup);
                builder.AddMarkupContent(3, SkeletonMarkup);
            }
            else
            {
                builder.AddMarkupContent(4, HeaderMarkup);
                builder.OpenElement(5, "main");

                builder.OpenElement(6, "section");
                builder.AddAttribute(7, "class", "title");
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "title-cards website-buttons");
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("/")));
                builder.AddAttribute(12, "class", "title-card");
                builder.AddMarkupContent(13, "<span><i class=\"fas fa-shopping-bag\"></i> Hacer un pedido</span>");
                builder.CloseElement();
                // The reservation button is added only when the configuration enables
                // reservations; otherwise only the order button appears.
                if (RestaurantConfigView.IsReservationEnable)
                {
                    builder.OpenElement(14, "div");
                    builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("/reservation")));
                    builder.AddAttribute(16, "class", "title-card");
                    builder.AddMarkupContent(17, "<span><i class=\"fas fa-address-book\"></i> Reservar mesa</span>");
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(19, "section");
                builder.AddAttribute(20, "class", "section-articles");
                builder.AddMarkupContent(21, "<div class=\"family-name\"><h2>Nuestro local</h2></div>");
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "articles website-info");

                builder.OpenElement(24, "article");
                builder.AddAttribute(25, "class", "no-picture");
                builder.OpenElement(26, "div");
                builder.AddMarkupContent(27, "<h4 class=\"article-title\">Datos de contacto:</h4>");
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "article-description website-description");
                builder.OpenElement(30, "span");
                builder.AddMarkupContent(31, "Teléfono de contacto: ");
                builder.AddContent(32, restaurant.Phone);
                builder.CloseElement();
                builder.AddMarkupContent(33, "<hr>");
                builder.OpenElement(34, "span");
                builder.AddMarkupContent(35, "Dirección del local: ");
                builder.AddContent(36, restaurant.Street);
                builder.AddContent(37, ", ");
                builder.AddContent(38, restaurant.PostalCode);
                builder.AddContent(39, ", ");
                builder.AddContent(40, restaurant.Town);
                builder.AddContent(41, ", (");
                builder.AddContent(42, restaurant.Province);
                builder.AddContent(43, ", ");
                builder.AddContent(44, restaurant.Pais);
                builder.AddContent(45, ")");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                // Delivery zones are listed only when ordering is enabled and at least one postal
                // code exists. That count check also means Last() below never runs on an empty
                // list.
                if (RestaurantConfigView.IsOrderSystemEnable && restaurantConfigResponse.PostalCodeConfigurationResponse.Count > 0)
                {
                    var postalCodes = restaurantConfigResponse.PostalCodeConfigurationResponse;
                    var lastPostalCode = postalCodes.Last();

                    builder.OpenElement(46, "div");
                    builder.AddMarkupContent(47, "<h4 class=\"article-title\">Zonas de reparto:</h4>");
                    builder.OpenElement(48, "div");
                    builder.AddAttribute(49, "class", "article-description website-description");
                    foreach (PostalCodeConfigurationResponse postalCode in postalCodes)
                    {
                        builder.OpenElement(50, "span");
                        builder.AddContent(51, postalCode.PostalCode);
                        // A separator follows every entry except the one that is the same object
                        // as the last element. For codes A, B, C this gives "A, ", "B, " and "C".
                        builder.AddContent(52, !ReferenceEquals(postalCode, lastPostalCode) ? ", " : "");
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.OpenElement(53, "div");
                builder.AddAttribute(54, "class", "website-buttons");
                builder.OpenElement(55, "div");
                builder.AddAttribute(56, "class", "title");
                builder.OpenElement(57, "div");
                builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("/menu")));
                builder.AddAttribute(59, "class", "title-card title-card-deliverymethod");
                builder.AddMarkupContent(60, "<span><i class=\"fas fa-book-open\"></i> Ver menú</span>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                // Closes the contact article opened before the contact block, so the delivery
                // zones and the menu button render inside that same article.
                builder.CloseElement();

                builder.OpenElement(62, "article");
                builder.AddAttribute(63, "class", "no-picture");
                builder.OpenElement(64, "div");
                builder.AddMarkupContent(65, "<h4 class=\"article-title\">Horario de apertura:</h4>");
                builder.OpenElement(66, "div");
                builder.AddAttribute(67, "class", "article-description website-description");
                builder.AddMarkupContent(68, "<div class=\"schedule\"><span class=\"schedule-day\">Día</span>\r\n<span class=\"schedule-hour\"><span>Hacer pedidos</span></span></div>");

                // Sunday entries are skipped here and drawn after the loop. This puts Sunday last
                // even though DayOfWeek.Sunday is 0 and may come first in the list.
                foreach (SettingDaysOfWeekView day in restaurantScheduleList)
                {
                    if (day.Weekday == (int)DayOfWeek.Sunday)
                    {
                        continue;
                    }

                    builder.AddMarkupContent(69, "<hr>");
                    builder.OpenElement(70, "div");
                    builder.AddAttribute(71, "class", "schedule");
                    builder.OpenElement(72, "span");
                    builder.AddAttribute(73, "class", "schedule-day");
                    builder.AddContent(74, GetDayName(day.Weekday));
                    builder.CloseElement();
                    builder.OpenElement(76, "span");
                    builder.AddAttribute(77, "class", "schedule-hour");
                    // A day shows its time ranges only when it is open and has at least one
                    // template. A closed day, or an open day with no templates, shows "Cerrado".
                    if (day.IsOpen && day.ScheduleTemplates.Count > 0)
                    {
                        foreach (ScheduleTemplate template in day.ScheduleTemplates)
                        {
                            builder.OpenElement(78, "span");
                            builder.AddContent(79, FormatTemplate(template));
                            builder.CloseElement();
                        }
                    }
                    else
                    {
                        builder.AddMarkupContent(86, "<span>Cerrado</span>");
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }

                // Only the first Sunday entry is shown; if the list has none, no Sunday row is
                // drawn.
                var sunday = restaurantScheduleList.FirstOrDefault(w => w.Weekday == (int)DayOfWeek.Sunday);
                if (sunday != null)
                {
                    builder.AddMarkupContent(87, "<hr>");
                    builder.OpenElement(88, "div");
                    builder.AddAttribute(89, "class", "schedule");
                    builder.AddMarkupContent(90, "<span class=\"schedule-day\">Domingo</span>");
                    builder.OpenElement(91, "span");
                    builder.AddAttribute(92, "class", "schedule-hour");
                    if (sunday.IsOpen && sunday.ScheduleTemplates.Count > 0)
                    {
                        foreach (ScheduleTemplate template in sunday.ScheduleTemplates)
                        {
                            builder.OpenElement(93, "span");
                            builder.AddContent(94, FormatTemplate(template));
                            builder.CloseElement();
                        }
                    }
                    else
                    {
                        builder.AddMarkupContent(101, "<span>Cerrado</span>");
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }

                // These six closes end, from innermost outwards, the schedule description div, its
                // wrapper div, the schedule article, the articles div, the section and main.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // The footer is added in both the skeleton and full layouts, receiving whatever
            // socialMediaUrls holds at the time.
            builder.OpenComponent<FooterSection>(102);
            builder.AddAttribute(103, "socialMediaUrlsView", socialMediaUrls);
            builder.CloseComponent();
        }

        /// <summary>
        /// Sunday never reaches this method, because the schedule loop skips it. Any value other
        /// than Monday through Friday, Saturday included, falls to the default.
        /// </summary>
        private static string GetDayName(int weekday)
        {
            switch (weekday)
            {
                case (int)DayOfWeek.Monday: return "Lunes";
                case (int)DayOfWeek.Tuesday: return "Martes";
                case (int)DayOfWeek.Wednesday: return "Miércoles";
                case (int)DayOfWeek.Thursday: return "Jueves";
                case (int)DayOfWeek.Friday: return "Viernes";
                default: return "Sábado";
            }
        }

        /// <summary>
        /// Each number is padded to two digits with "D2". For example, a start of 9:05 and an end
        /// of 22:30 gives "09:05 - 22:30".
        /// </summary>
        private static string FormatTemplate(ScheduleTemplate template)
        {
            return template.StartTimeHour.ToString("D2") + ":" + template.StartTimeMinutes.ToString("D2")
                + " - " + template.EndTimeHour.ToString("D2") + ":" + template.EndTimeMinutes.ToString("D2");
        }

        /// <summary>
        /// The subscription is registered before any await, so Persist is in place even if a render
        /// happens while fetches are pending. IsLoading is set before the first await, so the
        /// render Blazor performs at that await shows the skeleton. Each fetch is awaited in turn,
        /// and a failed request throws before IsLoading is reset. The final render after this
        /// method completes then shows the full content.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnInitializedAsync()
        {
            persistingSubscription = ApplicationState.RegisterOnPersisting(Persist);
            client = HttpClientHelper.GetClient();
            IsLoading = true;

            // TryTakeFromJson returns false when nothing was persisted under "rConfig", for
            // example on a first load with no prerendered state. In that case the options are
            // fetched from the server.
            if (!ApplicationState.TryTakeFromJson<RestaurantConfigView>("rConfig", out var restore))
            {
                IsLoading = true;
                RestaurantConfigView = await client.GetFromJsonAsync<RestaurantConfigView>("Restaurant/GetRestaurantOptions");
            }
            else
            {
                RestaurantConfigView = restore;
            }

            // The same restore-or-fetch pattern as above, using the "restaurant" key for the
            // contact details shown in the page.
            if (!ApplicationState.TryTakeFromJson<RestaurantView>("restaurant", out var resto))
            {
                IsLoading = true;
                restaurant = await client.GetFromJsonAsync<RestaurantView>($"Restaurant/GetWebsiteRestaurantInfo");
            }
            else
            {
                restaurant = resto;
            }

            // The "rConfigResponse" value supplies the postal code list that the delivery zones
            // block reads.
            if (!ApplicationState.TryTakeFromJson<RestaurantConfigResponse>("rConfigResponse", out var config))
            {
                IsLoading = true;
                restaurantConfigResponse = await client.GetFromJsonAsync<RestaurantConfigResponse>($"Restaurant/GetRestaurantConfig");
            }
            else
            {
                restaurantConfigResponse = config;
            }

            // The schedule list drives both the weekday loop and the separate Sunday lookup in
            // BuildRenderTree.
            if (!ApplicationState.TryTakeFromJson<List<SettingDaysOfWeekView>>("rSchedule", out var schedule))
            {
                IsLoading = true;
                restaurantScheduleList = await client.GetFromJsonAsync<List<SettingDaysOfWeekView>>("Restaurant/GetWebsitePlatformSchedules");
            }
            else
            {
                restaurantScheduleList = schedule;
            }

            // The social media links are the value passed to the footer component.
            if (!ApplicationState.TryTakeFromJson<SocialMediaUrlsView>("social", out var socialMedia))
            {
                IsLoading = true;
                socialMediaUrls = await client.GetFromJsonAsync<SocialMediaUrlsView>($"Restaurant/GetSocialMedia");
            }
            else
            {
                socialMediaUrls = socialMedia;
            }
            // Reached only when all five values were restored or fetched without an exception; the
            // next render then uses the full layout.
            IsLoading = false;
        }

        /// <summary>
        /// The keys here must match those used in OnInitializedAsync exactly, or the values written
        /// here are never read back and the data is fetched again. Every field is written,
        /// including those that were themselves restored.
        /// </summary>
        public Task Persist()
        {
            ApplicationState.PersistAsJson("rConfig", RestaurantConfigView);
            ApplicationState.PersistAsJson("restaurant", restaurant);
            ApplicationState.PersistAsJson("rConfigResponse", restaurantConfigResponse);
            ApplicationState.PersistAsJson("rSchedule", restaurantScheduleList);
            ApplicationState.PersistAsJson("social", socialMediaUrls);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Releases the persisting registration so this component's Persist is no longer invoked
        /// once the component is removed.
        /// </summary>
        public void Dispose()
        {
            persistingSubscription.Dispose();
        }
    }
}
