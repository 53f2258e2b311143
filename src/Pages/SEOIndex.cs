/*
 * Renders a public restaurant information page with a title and head tags from fetched metadata,
 * contact details, delivery postal codes, an opening schedule and a footer of social links. On
 * initialization, each of five data sets is taken from persisted component state when the
 * prerender left it there; otherwise it is fetched over HTTP and the page is marked as loading.
 * Persist writes the same five values back under the same keys, so data fetched while prerendering
 * is not fetched again on the interactive pass. Rendering picks one of three states: processing,
 * loading skeleton, or full content. Dispose ends the persisting subscription that initialization
 * registers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Shared;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.View;

namespace PeltaLin.Client.Pages
{
    [Route("/seoindex")]
    public class SEOIndex : ComponentBase, IDisposable
    {
        /// <summary>
        /// Header shell with empty navigation placeholders, rendered only in the processing state
        /// together with LoadingPage.
        /// </summary>
        private const string ProcessingHeaderMarkup =
            "<header><div class=\"header-container\"><div class=\"brand\"></div>\r\n            <nav><div id=\"slide-left\"></div>\r\n                <div id=\"nav-links-wrapper\"><div id=\"nav-links\" class=\"nav-links\"></div></div>\r\n                <div id=\"slide-right\"></div></nav></div></header>";

        /// <summary>
        /// Header shown while loading; it matches the website header except that it has no inline
        /// relative positioning.
        /// </summary>
        private const string LoadingHeaderMarkup =
            "<header><div class=\"header-container\"><div class=\"brand\"><div class=\"brand-logo\"></div>\r\n                    <span class=\"brand-name\"></span></div></div></header>";

        private const string WebsiteHeaderMarkup =
            "<header style=\"position:relative;\"><div class=\"header-container\"><div class=\"brand\"><div class=\"brand-logo\"></div>\r\n                    <span class=\"brand-name\"></span></div></div></header>\r\n        ";

        /// <summary>
        /// One placeholder article made of skeleton boxes of fixed widths; LoadingMainMarkup
        /// repeats it.
        /// </summary>
        private const string SkeletonArticleMarkup =
            "<article><div class=\"o-media__figure\"><span class=\"skeleton-box\" style=\"width:100px;height:80px;\"></span></div>\r\n" +
            "                        <div class=\"o-media__body\"><div class=\"o-vertical-spacing\"><h3 class=\"blog-post__headline\"><span class=\"skeleton-box\" style=\"width:55%;\"></span></h3>\r\n" +
            "                                <p><span class=\"skeleton-box\" style=\"width:80%;\"></span>\r\n" +
            "                                    <span class=\"skeleton-box\" style=\"width:90%;\"></span>\r\n" +
            "                                    <span class=\"skeleton-box\" style=\"width:83%;\"></span>\r\n" +
            "                                    <span class=\"skeleton-box\" style=\"width:80%;\"></span></p>\r\n" +
            "                                <div class=\"blog-post__meta\"><span class=\"skeleton-box\" style=\"width:70px;\"></span></div></div></div></article>";

        /// <summary>
        /// Declared static readonly rather than const because string.Join and Enumerable.Repeat run
        /// when the type initializes. The six copies of the skeleton article are joined with line
        /// breaks inside one articles section.
        /// </summary>
        private static readonly string LoadingMainMarkup =
            "<main><section class=\"title\"><h1>Información</h1></section>\r\n            <div class=\"Skeleton\"><section class=\"articles\">" +
            string.Join("\r\n                    ", Enumerable.Repeat(SkeletonArticleMarkup, 6)) +
            "</section></div></main>";

        /// <summary>
        /// Assigned from HttpClientHelper at the start of OnInitializedAsync and used for every
        /// request that follows.
        /// </summary>
        private HttpClient client;
        /// <summary>
        /// Stays null until the metadata request completes, and while it is null BuildRenderTree
        /// emits no PageTitle or HeadContent.
        /// </summary>
        private RestaurantsMetaDataView restaurantsMetaDataView;
        /// <summary>
        /// Kept so that Dispose can unregister the Persist callback.
        /// </summary>
        private PersistingComponentStateSubscription persistingSubscription;
        /// <summary>
        /// These start as empty instances so the content branch and the footer have objects to read
        /// before fetched or persisted values replace them.
        /// </summary>
        private RestaurantConfigResponse restaurantConfigResponse = new RestaurantConfigResponse();
        private List<SettingDaysOfWeekView> restaurantScheduleList = new List<SettingDaysOfWeekView>();
        private SocialMediaUrlsView socialMediaUrls = new SocialMediaUrlsView();
        private RestaurantView restaurant = new RestaurantView();
        private RestaurantConfigView RestaurantConfigView = new RestaurantConfigView();

        public bool IsCalculating { get; set; }

        /// <summary>
        /// Set to true before any fetch that has no persisted value, so renders during that await
        /// show the skeleton; cleared once initialization ends.
        /// </summary>
        public bool IsLoading { get; set; }

        /// <summary>
        /// Takes precedence over IsLoading in BuildRenderTree and stops rendering after the header
        /// and LoadingPage.
        /// </summary>
        public bool IsProcessing { get; set; }

        /// <summary>
        /// Holds the values carried over from the prerender and receives the values written by
        /// Persist.
        /// </summary>
        [Inject]
        private PersistentComponentState ApplicationState { get; set; }

        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private HttpClientHelper HttpClientHelper { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals so the renderer can match frames between renders;
        /// those inside the loops repeat on each iteration. The head content is built before any
        /// state check, so title and meta tags appear in every state once metadata exists.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (restaurantsMetaDataView is not null)
            {
                builder.OpenComponent<PageTitle>(0);
                // The title text comes from the first metadata entry; if the request returned
                // none, a new, empty metadata view is used instead.
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, restaurantsMetaDataView.Title)));
                builder.CloseComponent();
                builder.OpenComponent<HeadContent>(3);
                builder.AddAttribute(4, "ChildContent", (RenderFragment)(head =>
                {
                    head.OpenElement(5, "meta");
                    head.AddAttribute(6, "name", "description");
                    head.AddAttribute(7, "content", restaurantsMetaDataView.Description);
                    head.CloseElement();
                    head.OpenElement(8, "link");
                    head.AddAttribute(9, "rel", "icon");
                    head.AddAttribute(10, "href", restaurantsMetaDataView.Favicon);
                    head.CloseElement();
                    head.OpenElement(11, "meta");
                    head.AddAttribute(12, "name", "keywords");
                    head.AddAttribute(13, "content", restaurantsMetaDataView.Keyword);
                    head.CloseElement();
                }));
                builder.CloseComponent();
            }

            if (IsProcessing)
            {
                builder.AddMarkupContent(14, ProcessingHeaderMarkup);
                builder.OpenComponent<LoadingPage>(15);
                builder.CloseComponent();
                // Returning here skips both the page content and the footer.
                return;
            }

            if (IsLoading)
            {
                builder.AddMarkupContent(16, LoadingHeaderMarkup);
                // In the loading state only static markup is emitted, so none of the restaurant
                // data is read here.
                builder.AddMarkupContent(17, LoadingMainMarkup);
            }
            else
            {
                builder.AddMarkupContent(18, WebsiteHeaderMarkup);
                builder.OpenElement(19, "main");

                builder.OpenElement(20, "section");
                builder.AddAttribute(21, "class", "title");
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "title-cards website-buttons");
                builder.OpenElement(24, "div");
                // The callback is created with this component as receiver, so the component
                // re-renders after the handler runs; the handler navigates to the root path.
                builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("/")));
                builder.AddAttribute(26, "class", "title-card title-card-deliverymethod");
                builder.AddMarkupContent(27, "<span><i class=\"fas fa-shopping-bag\"></i> Hacer un pedido</span>");
                builder.CloseElement();
                // The reservation button appears only when the restaurant configuration enables
                // reservations.
                if (RestaurantConfigView.IsReservationEnable)
                {
                    builder.OpenElement(28, "div");
                    builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("/reservation")));
                    builder.AddAttribute(30, "class", "title-card title-card-deliverymethod");
                    builder.AddMarkupContent(31, "<span><i class=\"fas fa-address-book\"></i> Reservar mesa</span>");
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(32, "\r\n            <section class=\"section-articles banner\"></section>\r\n            ");

                builder.OpenElement(33, "section");
                builder.AddAttribute(34, "class", "section-articles");
                builder.AddMarkupContent(35, "<div class=\"family-name\"><h2>Nuestro local</h2></div>\r\n                ");
                builder.OpenElement(36, "div");
                builder.AddAttribute(37, "class", "articles website-info");

                builder.OpenElement(38, "article");
                builder.AddAttribute(39, "class", "no-picture");
                builder.OpenElement(40, "div");
                builder.AddMarkupContent(41, "<h4 class=\"article-title\">Datos de contacto:</h4>\r\n                            ");
                builder.OpenElement(42, "div");
                builder.AddAttribute(43, "class", "article-description website-description");
                builder.OpenElement(44, "span");
                // Static labels and values are added as separate text frames, so each value is
                // encoded as text rather than parsed as markup.
                builder.AddContent(45, "Teléfono de contacto: ");
                builder.AddContent(46, restaurant.Phone);
                builder.CloseElement();
                builder.AddMarkupContent(47, "\r\n                                <hr>\r\n                                ");
                builder.OpenElement(48, "span");
                // The address is assembled from six fields; for street S, postal code C, town T,
                // province P and Pais N the line reads "S, C, T, (P, N)".
                builder.AddContent(49, "Dirección del local: ");
                builder.AddContent(50, restaurant.Street);
                builder.AddContent(51, ", ");
                builder.AddContent(52, restaurant.PostalCode);
                builder.AddContent(53, ", ");
                builder.AddContent(54, restaurant.Town);
                builder.AddContent(55, ", (");
                builder.AddContent(56, restaurant.Province);
                builder.AddContent(57, ", ");
                builder.AddContent(58, restaurant.Pais);
                builder.AddContent(59, ")");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                // Delivery zones are listed only when ordering is enabled and at least one postal
                // code is configured, which avoids an empty heading.
                if (RestaurantConfigView.IsOrderSystemEnable && restaurantConfigResponse.PostalCodeConfigurationResponse.Count > 0)
                {
                    builder.OpenElement(60, "div");
                    builder.AddMarkupContent(61, "<h4 class=\"article-title\">Zonas de reparto:</h4>\r\n                                ");
                    builder.OpenElement(62, "div");
                    builder.AddAttribute(63, "class", "article-description website-description");
                    foreach (var item in restaurantConfigResponse.PostalCodeConfigurationResponse)
                    {
                        builder.OpenElement(64, "span");
                        builder.AddContent(65, item.PostalCode);
                        // A comma separator follows every code except the one equal to Last(), so
                        // codes A, B and C render as "A, B, C". Last() is evaluated again for each
                        // item.
                        builder.AddContent(66, item != restaurantConfigResponse.PostalCodeConfigurationResponse.Last() ? ", " : "");
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }

                // The menu button sits between the contact article and the schedule article,
                // inside the same articles container.
                builder.OpenElement(67, "div");
                builder.AddAttribute(68, "class", "website-buttons");
                builder.OpenElement(69, "div");
                builder.AddAttribute(70, "class", "title");
                builder.OpenElement(71, "div");
                builder.AddAttribute(72, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("/menu")));
                builder.AddAttribute(73, "class", "title-card title-card-deliverymethod");
                builder.AddMarkupContent(74, "<span><i class=\"fas fa-book-open\"></i> Ver menú</span>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(75, "\r\n                    ");
                builder.OpenElement(76, "article");
                builder.AddAttribute(77, "class", "no-picture");
                builder.OpenElement(78, "div");
                builder.AddMarkupContent(79, "<h4 class=\"article-title\">Horario de apertura:</h4>\r\n                            ");
                builder.OpenElement(80, "div");
                builder.AddAttribute(81, "class", "article-description website-description");
                // Header row of the schedule table, written before any day rows.
                builder.AddMarkupContent(82, "<div class=\"schedule\"><span class=\"schedule-day\">Día</span>\r\n                                    <span class=\"schedule-hour\"><span>Hacer pedidos</span></span></div>");
                foreach (var item in restaurantScheduleList)
                {
                    // Every day row, including the first, is preceded by a rule, which separates
                    // it from the header row.
                    builder.AddMarkupContent(83, "<hr>\r\n                                    ");
                    builder.OpenElement(84, "div");
                    builder.AddAttribute(85, "class", "schedule");
                    builder.OpenElement(86, "span");
                    builder.AddAttribute(87, "class", "schedule-day");
                    // The weekday number is turned into a Spanish name by GetDayName.
                    builder.AddContent(88, GetDayName(item.Weekday));
                    builder.CloseElement();
                    builder.OpenElement(89, "span");
                    builder.AddAttribute(90, "class", "schedule-hour");
                    // Times are shown only when the day is open and has at least one template, so
                    // a day that is open but has no templates shows "Cerrado".
                    if (item.IsOpen && item.ScheduleTemplates.Count > 0)
                    {
                        foreach (var template in item.ScheduleTemplates)
                        {
                            builder.OpenElement(91, "span");
                            // D2 pads each part to two digits; a template from 9:0 to 14:30
                            // renders as "09:00 - 14:30", and each template gets its own span.
                            builder.AddContent(92, template.StartTimeHour.ToString("D2"));
                            builder.AddContent(93, ":");
                            builder.AddContent(94, template.StartTimeMinutes.ToString("D2"));
                            builder.AddContent(95, " - ");
                            builder.AddContent(96, template.EndTimeHour.ToString("D2"));
                            builder.AddContent(97, ":");
                            builder.AddContent(98, template.EndTimeMinutes.ToString("D2"));
                            builder.CloseElement();
                        }
                    }
                    else
                    {
                        builder.AddMarkupContent(99, "<span>Cerrado</span>");
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                // These three closes end the articles container, the "Nuestro local" section and
                // main, in that order.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // The footer follows the content in every state but processing, which has returned.
            builder.OpenComponent<FooterSection>(100);
            builder.AddAttribute(101, "socialMediaUrlsView", socialMediaUrls);
            builder.CloseComponent();
        }

        /// <summary>
        /// Maps a weekday number (as in DayOfWeek) to its Spanish day name. Any value not matched, including
        /// out-of-range numbers, falls through to Sunday.
        /// </summary>
        private static string GetDayName(int weekday)
        {
            if (weekday == (int)DayOfWeek.Monday)
            {
                return "Lunes";
            }
            else if (weekday == (int)DayOfWeek.Tuesday)
            {
                return "Martes";
            }
            else if (weekday == (int)DayOfWeek.Wednesday)
            {
                return "Miércoles";
            }
            else if (weekday == (int)DayOfWeek.Thursday)
            {
                return "Jueves";
            }
            else if (weekday == (int)DayOfWeek.Friday)
            {
                return "Viernes";
            }
            else if (weekday == (int)DayOfWeek.Saturday)
            {
                return "Sábado";
            }
            else
            {
                return "Domingo";
            }
        }

        /// <summary>
        /// Persist is registered before any await, so it is in place when the framework persists
        /// state at the end of the prerender. Each data set follows the same pattern: take it from
        /// persisted state under a key that matches Persist, or fetch it and set IsLoading. Each
        /// await can let a render happen, and IsLoading is set before its fetch so that render
        /// shows the skeleton.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            persistingSubscription = ApplicationState.RegisterOnPersisting(Persist);
            client = HttpClientHelper.GetClient();

            // A false result means no prerendered value exists for this key, so the data has to be
            // requested from the server.
            if (!ApplicationState.TryTakeFromJson<RestaurantConfigView>("rConfig", out var restaurantConfigView))
            {
                IsLoading = true;
                RestaurantConfigView = await client.GetFromJsonAsync<RestaurantConfigView>($"Restaurant/GetRestaurantOptions");
            }
            else
            {
                // The null-forgiving operator is used here because TryTakeFromJson returned true
                // for this key.
                RestaurantConfigView = restaurantConfigView!;
            }

            if (!ApplicationState.TryTakeFromJson<RestaurantView>("restaurant", out var restaurantResult))
            {
                IsLoading = true;
                restaurant = await client.GetFromJsonAsync<RestaurantView>($"Restaurant/GetWebsiteRestaurantInfo");
            }
            else
            {
                restaurant = restaurantResult!;
            }

            if (!ApplicationState.TryTakeFromJson<RestaurantConfigResponse>("rConfigResponse", out var configResponse))
            {
                IsLoading = true;
                restaurantConfigResponse = await client.GetFromJsonAsync<RestaurantConfigResponse>($"Restaurant/GetRestaurantConfig");
            }
            else
            {
                restaurantConfigResponse = configResponse!;
            }

            // The schedule list is rendered in the order the response or persisted state gives it,
            // with one row per entry.
            if (!ApplicationState.TryTakeFromJson<List<SettingDaysOfWeekView>>("rSchedule", out var schedule))
            {
                IsLoading = true;
                restaurantScheduleList = await client.GetFromJsonAsync<List<SettingDaysOfWeekView>>($"Restaurant/GetWebsitePlatformSchedules");
            }
            else
            {
                restaurantScheduleList = schedule!;
            }

            if (!ApplicationState.TryTakeFromJson<SocialMediaUrlsView>("social", out var socialMedia))
            {
                IsLoading = true;
                socialMediaUrls = await client.GetFromJsonAsync<SocialMediaUrlsView>($"Restaurant/GetSocialMedia");
            }
            else
            {
                socialMediaUrls = socialMedia!;
            }

            // Metadata is not persisted, so it is requested on both the prerender and the
            // interactive pass, after the persisted data is taken so that the page shows it while
            // this request runs. A null or empty response leaves an empty view, which still
            // triggers the head output.
            var metaData = await client.GetFromJsonAsync<List<RestaurantsMetaDataView>>("Restaurant/GetMetaData");
            restaurantsMetaDataView = metaData?.FirstOrDefault() ?? new RestaurantsMetaDataView();

            // Cleared only after every request has finished; the framework renders again once
            // OnInitializedAsync completes.
            IsLoading = false;
        }

        /// <summary>
        /// Called by the framework when component state is persisted. It writes the current values
        /// under the keys OnInitializedAsync reads, and returns a completed task because every
        /// write is synchronous.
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
        /// Unregistering stops Persist from being called after this component is gone.
        /// </summary>
        public void Dispose()
        {
            persistingSubscription.Dispose();
        }
    }
}
