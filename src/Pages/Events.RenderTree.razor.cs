/*
 * Draws the event ordering page from the component's state. A top-level choice picks a processing
 * screen, a loading skeleton or the loaded menu, and a run of modal dialogs and a hidden payment
 * form follow it. Values come mainly from OrderState (order, brands, coupon, promo text),
 * restaurantConfigResponse (payment and display settings), restaurantScheduleEventResponseSelected
 * (minimum amount, services, time slots) and allFamilies (the menu). Each dialog has its own
 * boolean flag, tested on its own, so the dialogs do not exclude one another. Clicks go to the
 * class's handler methods, which change those flags and values, and the next render shows the new
 * state.
 */
using Blazored.FluentValidation;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using Microsoft.JSInterop;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Pages.Components;
using PeltaLin.Client.Shared;
using PeltaLin.Client.Validators;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.ShopClient;
using PeltaLin.Shared.View;
using System.Globalization;
using System.Linq.Expressions;

namespace PeltaLin.Client.Pages
{
    public partial class Events
    {
        /// <summary>
        /// Writes the page into the builder in document order, opening and closing elements in
        /// strict pairs. One missing CloseElement would nest every later element in the wrong
        /// parent. The integer first argument of each call is a fixed sequence number that Blazor's
        /// diff uses to match output between renders. Each call site keeps its own constant, and a
        /// new call site needs a number not used elsewhere here. The method runs on every render,
        /// so every expression below is evaluated again each time the state changes.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // While processing, only two empty header shells and the LoadingPage component are
            // drawn, with no menu, footer or cart button. The dialog blocks further down sit
            // outside this if/else. Any dialog whose flag is still set therefore keeps rendering
            // alongside the loading page.
            if (IsProcessing)
            {
                // Static markup for the brand header. The logo div and the name span get no
                // content from this code in any of the three page states.
                __builder.AddMarkupContent(0, "<header class=\"relative-header\"><div class=\"header-container\"><div class=\"brand\"><div class=\"brand-logo\"></div>\r\n                <span class=\"brand-name\"></span></div></div></header>\r\n    ");
                // Navigation shell with the same ids as the loaded page's nav (slide-left,
                // nav-links-wrapper, nav-links, slide-right) but no links, so the same structure
                // is present while processing.
                __builder.AddMarkupContent(1, "<header><div class=\"header-container\"><nav><div id=\"slide-left\"></div>\r\n                <div id=\"nav-links-wrapper\"><div id=\"nav-links\" class=\"nav-links\"></div></div>\r\n                <div id=\"slide-right\"></div></nav></div></header>\r\n    ");
                // LoadingPage takes no parameters here; it is opened and closed at once.
                __builder.OpenComponent<LoadingPage>(2);
                __builder.CloseComponent();
            }
            else
            {
                // Unlike processing, loading also draws the FooterSection and the sticky cart
                // footer. Those follow this inner if/else inside the same outer else, so they
                // render in both the loading and the loaded state.
                if (IsLoading)
                {
                    // Same empty brand header as the processing state, repeated so that the
                    // loading layout starts the same way.
                    __builder.AddMarkupContent(3, "<header class=\"relative-header\"><div class=\"header-container\"><div class=\"brand\"><div class=\"brand-logo\"></div>\r\n                    <span class=\"brand-name\"></span></div></div></header>\r\n        ");
                    __builder.AddMarkupContent(4, "<header><div class=\"header-container\"><nav><div id=\"slide-left\"></div>\r\n                    <div id=\"nav-links-wrapper\"><div id=\"nav-links\" class=\"nav-links\"></div></div>\r\n                    <div id=\"slide-right\"></div></nav></div></header>");
                    // Placeholder layout with a fixed title and seven identical skeleton articles,
                    // each sized with inline widths. It reads no state, so it looks the same on
                    // every loading render.
                    __builder.AddMarkupContent(5, "<main><section class=\"title\"><h1>Información</h1></section>\r\n            <div class=\"Skeleton\"><section class=\"section-articles\"><div class=\"articles\"><article><div class=\"o-media__figure\"><span class=\"skeleton-box\" style=\"width:100px;height:80px;\"></span></div>\r\n                            <div class=\"o-media__body\"><div class=\"o-vertical-spacing\"><h3 class=\"blog-post__headline\"><span class=\"skeleton-box\" style=\"width:55%;\"></span></h3>\r\n                                    <p><span class=\"skeleton-box\" style=\"width:80%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:90%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:83%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:80%;\"></span></p>\r\n                                    <div class=\"blog-post__meta\"><span class=\"skeleton-box\" style=\"width:70px;\"></span></div></div></div></article>\r\n                        <article><div class=\"o-media__figure\"><span class=\"skeleton-box\" style=\"width:100px;height:80px;\"></span></div>\r\n                            <div class=\"o-media__body\"><div class=\"o-vertical-spacing\"><h3 class=\"blog-post__headline\"><span class=\"skeleton-box\" style=\"width:55%;\"></span></h3>\r\n                                    <p><span class=\"skeleton-box\" style=\"width:80%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:90%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:83%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:80%;\"></span></p>\r\n                                    <div class=\"blog-post__meta\"><span class=\"skeleton-box\" style=\"width:70px;\"></span></div></div></div></article>\r\n                        <article><div class=\"o-media__figure\"><span class=\"skeleton-box\" style=\"width:100px;height:80px;\"></span></div>\r\n                            <div class=\"o-media__body\"><div class=\"o-vertical-spacing\"><h3 class=\"blog-post__headline\"><span class=\"skeleton-box\" style=\"width:55%;\"></span></h3>\r\n                                    <p><span class=\"skeleton-box\" style=\"width:80%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:90%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:83%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:80%;\"></span></p>\r\n                                    <div class=\"blog-post__meta\"><span class=\"skeleton-box\" style=\"width:70px;\"></span></div></div></div></article>\r\n                        <article><div class=\"o-media__figure\"><span class=\"skeleton-box\" style=\"width:100px;height:80px;\"></span></div>\r\n                            <div class=\"o-media__body\"><div class=\"o-vertical-spacing\"><h3 class=\"blog-post__headline\"><span class=\"skeleton-box\" style=\"width:55%;\"></span></h3>\r\n                                    <p><span class=\"skeleton-box\" style=\"width:80%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:90%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:83%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:80%;\"></span></p>\r\n                                    <div class=\"blog-post__meta\"><span class=\"skeleton-box\" style=\"width:70px;\"></span></div></div></div></article>\r\n                        <article><div class=\"o-media__figure\"><span class=\"skeleton-box\" style=\"width:100px;height:80px;\"></span></div>\r\n                            <div class=\"o-media__body\"><div class=\"o-vertical-spacing\"><h3 class=\"blog-post__headline\"><span class=\"skeleton-box\" style=\"width:55%;\"></span></h3>\r\n                                    <p><span class=\"skeleton-box\" style=\"width:80%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:90%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:83%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:80%;\"></span></p>\r\n                                    <div class=\"blog-post__meta\"><span class=\"skeleton-box\" style=\"width:70px;\"></span></div></div></div></article>\r\n                        <article><div class=\"o-media__figure\"><span class=\"skeleton-box\" style=\"width:100px;height:80px;\"></span></div>\r\n                            <div class=\"o-media__body\"><div class=\"o-vertical-spacing\"><h3 class=\"blog-post__headline\"><span class=\"skeleton-box\" style=\"width:55%;\"></span></h3>\r\n                                    <p><span class=\"skeleton-box\" style=\"width:80%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:90%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:83%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:80%;\"></span></p>\r\n                                    <div class=\"blog-post__meta\"><span class=\"skeleton-box\" style=\"width:70px;\"></span></div></div></div></article>\r\n                        <article><div class=\"o-media__figure\"><span class=\"skeleton-box\" style=\"width:100px;height:80px;\"></span></div>\r\n                            <div class=\"o-media__body\"><div class=\"o-vertical-spacing\"><h3 class=\"blog-post__headline\"><span class=\"skeleton-box\" style=\"width:55%;\"></span></h3>\r\n                                    <p><span class=\"skeleton-box\" style=\"width:80%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:90%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:83%;\"></span>\r\n                                        <span class=\"skeleton-box\" style=\"width:80%;\"></span></p>\r\n                                    <div class=\"blog-post__meta\"><span class=\"skeleton-box\" style=\"width:70px;\"></span></div></div></div></article></div></section></div></main>");
                }
                else
                {
                    // With several brands, the selected brand's CSS is written as a style element
                    // before the headers. The lookup matches OrderState.SelectedBrand against each
                    // brand Id. When SelectedBrand is 0 or matches no brand, FirstOrDefault gives
                    // null, BrandCSS is never read and no style element is written.
                    if (IsMultibrand)
                    {
                        if (OrderState.brands.Where(w => w.Id == OrderState.SelectedBrand)?.FirstOrDefault()?.BrandCSS != null)
                        {
                            __builder.OpenElement(6, "style");
                            // The same lookup runs again for the content. AddContent writes the
                            // CSS as a text node inside the style element, and a trailing
                            // semicolon and whitespace follow as markup.
                            __builder.AddContent(7, OrderState.brands.Where(w => w.Id == OrderState.SelectedBrand)?.FirstOrDefault()?.BrandCSS);
                            __builder.AddMarkupContent(8, ";\r\n            ");
                            __builder.CloseElement();
                        }
                    }
                    // Brand header with an empty logo and name, identical to the processing and
                    // loading versions.
                    __builder.AddMarkupContent(9, "<header class=\"relative-header\"><div class=\"header-container\"><div class=\"brand\"><div class=\"brand-logo\"></div>\r\n                    <span class=\"brand-name\"></span></div></div></header>\r\n        ");
                    __builder.OpenElement(10, "header");
                    __builder.OpenElement(11, "div");
                    __builder.AddAttribute(12, "class", "header-container");
                    // The CAMBIAR button appears only in multibrand mode once a brand is chosen,
                    // meaning SelectedBrand is other than 0. Its handler sets SelectedBrand back
                    // to 0. On the next render that swaps the family links and menu sections for
                    // the brand picker.
                    if (IsMultibrand && OrderState.SelectedBrand != 0)
                    {
                        __builder.OpenElement(13, "a");
                        // href "events#" is a relative link to the events page with an empty
                        // fragment; the state change itself comes from the button's onclick
                        // handler.
                        __builder.AddAttribute(14, "href", "events#");
                        __builder.OpenElement(15, "button");
                        __builder.AddAttribute(16, "class", "change-brand");
                        // The callback is created with this as its receiver, so Blazor re-renders
                        // the component after the lambda runs. The reset is a plain assignment and
                        // does not go through SetBrand.
                        __builder.AddAttribute(17, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OrderState.SelectedBrand = 0));
                        __builder.AddContent(18, "CAMBIAR");
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    __builder.OpenElement(19, "nav");
                    // The slide-left and slide-right divs keep the same ids as in the processing
                    // and loading shells.
                    __builder.AddMarkupContent(20, "<div id=\"slide-left\"></div>\r\n                    ");
                    __builder.OpenElement(21, "div");
                    __builder.AddAttribute(22, "id", "nav-links-wrapper");
                    __builder.OpenElement(23, "div");
                    __builder.AddAttribute(24, "id", "nav-links");
                    __builder.AddAttribute(25, "class", "nav-links");
                    // Family links fill the nav only once allFamilies is loaded and either the
                    // site is single-brand or a brand has been chosen. While a multibrand site
                    // waits for a brand choice, the brand links below take their place.
                    if (allFamilies is not null)
                    {
                        if (!IsMultibrand || OrderState.SelectedBrand != 0)
                        {
                            // Sorted by Order, the same key used for the menu sections, so the nav
                            // links and the sections appear in the same sequence.
                            foreach (var family in allFamilies.OrderBy(o => o.Order))
                            {
                                __builder.OpenElement(26, "a");
                                // The anchor target strips spaces from the family name so that it
                                // matches the h2 id written below. For example, "Platos Calientes"
                                // becomes "PlatosCalientes".
                                __builder.AddAttribute(27, "data-go-to", family.Name.Replace(" ", ""));
                                // The name is added here as text, so any markup in it is escaped.
                                // The section heading further down inserts the same name as raw
                                // markup.
                                __builder.AddContent(28, family.Name);
                                __builder.CloseElement();
                            }
                        }
                    }
                    // In multibrand mode before a choice, the nav lists every brand in
                    // OrderState.brands in stored order, each as a coloured tile with the brand
                    // name as its title.
                    if (IsMultibrand && OrderState.SelectedBrand == 0)
                    {
                        foreach (var brand in OrderState.brands)
                        {
                            __builder.OpenElement(29, "a");
                            __builder.AddAttribute(30, "href", "events#");
                            __builder.AddAttribute(31, "class", "brand-nav-link");
                            __builder.AddAttribute(32, "title", brand.Name);
                            // Awaited async handler. Blazor renders once when SetBrand first
                            // yields and again when its task completes, so both intermediate and
                            // final state reach the page.
                            __builder.AddAttribute(33, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
                            {
                                await SetBrand(brand);
                            }));
                            // The inline style is built by concatenation: brand.Color becomes the
                            // background colour and brand.Logo the image URL inside url('...').
                            // For Color "#ff0000" and Logo "logo.png" the result is
                            // "background-color: #ff0000; background-image: url('logo.png');". A
                            // null Color or Logo becomes an empty string in the concatenation.
                            __builder.AddAttribute(34, "style", "background-color: " + brand.Color + "; background-image: url(\'" + brand.Logo + "\');");
                            __builder.CloseElement();
                        }
                    }
                    // These two closes end the nav-links div and the nav-links-wrapper div. After
                    // the slide-right markup, the next three end nav, the header-container div and
                    // header.
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(35, "\r\n                    <div id=\"slide-right\"></div>");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(36, "\r\n        ");
                    // Main content: a title section holding the delivery-method card, then either
                    // the brand picker or the family sections.
                    __builder.OpenElement(37, "main");
                    // The title section holds only the title-cards div, whose content depends on
                    // the delivery method.
                    __builder.OpenElement(38, "section");
                    __builder.AddAttribute(39, "class", "title");
                    __builder.OpenElement(40, "div");
                    __builder.AddAttribute(41, "class", "title-cards");
                    // The title card is shown for TakeAway and Delivery only. For InLocal the
                    // title-cards div stays empty. Clicking the method label reopens the service
                    // choice through OpenConfigureOrderDialog.
                    if (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.TakeAway)
                    {
                        __builder.OpenElement(42, "div");
                        __builder.AddAttribute(43, "class", "title-card-deliverymethod");
                        __builder.OpenElement(44, "span");
                        __builder.AddAttribute(45, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenConfigureOrderDialog()));
                        __builder.AddMarkupContent(46, "<i class=\"fas fa-shopping-bag\"></i> Recoger");
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    // For Delivery the card also shows the address or postal code, the event's
                    // minimum order and the shipping cost, in three sibling elements.
                    if (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery)
                    {
                        __builder.OpenElement(47, "div");
                        __builder.AddAttribute(48, "class", "title-card-deliverymethod");
                        __builder.OpenElement(49, "span");
                        __builder.AddAttribute(50, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenConfigureOrderDialog()));
                        __builder.AddMarkupContent(51, "<i class=\"fas fa-bicycle\"></i> A domicilio");
                        __builder.CloseElement();
                        __builder.CloseElement();
                        __builder.AddMarkupContent(52, "\r\n                        ");
                        __builder.OpenElement(53, "span");
                        // If Line1 is set, the span reads Line1, a comma, then PostalCode: with
                        // Line1 "A" and PostalCode "B" it shows "A, B". Otherwise it shows "Código
                        // postal: B". PostalCode is appended in both cases.
                        __builder.AddContent(54, !string.IsNullOrEmpty(OrderState.Order.DeliveryAddress.Line1) ? OrderState.Order.DeliveryAddress.Line1 + ", " : "Código postal: ");
                        __builder.AddContent(55, OrderState.Order.DeliveryAddress.PostalCode);
                        __builder.CloseElement();
                        __builder.AddMarkupContent(56, "\r\n                        ");
                        __builder.OpenElement(57, "span");
                        // The minimum-order text appears only when MinAmount is above 0. MinAmount
                        // 15 gives "Pedido mínimo " with 15 formatted by ToStringWithCurrency and
                        // a dash. At 0 the span starts directly with " Envío ".
                        __builder.AddContent(58, restaurantScheduleEventResponseSelected.MinAmount > 0 ? $"Pedido mínimo {restaurantScheduleEventResponseSelected.MinAmount.ToStringWithCurrency()} -" : "");
                        __builder.AddMarkupContent(59, " Envío ");
                        // ShippingCosts is added as content, so it is shown in its default string
                        // form, not through ToStringWithCurrency.
                        __builder.AddContent(60, OrderState.Order.ShippingCosts);
                        __builder.AddContent(61, " ");
                        // The free-shipping note appears only when OrderState.FreeFrom is above 0,
                        // with the amount from GetFormattedFreeFrom.
                        __builder.AddContent(62, OrderState.FreeFrom > 0 ? $"- GRATIS desde {OrderState.GetFormattedFreeFrom()}" : "");
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                    __builder.CloseElement();
                    // Main body choice. In multibrand mode with no brand chosen, the brand picker
                    // is shown. Otherwise, if families are loaded and non-empty, one section is
                    // drawn per family. If neither holds, main contains only the title section.
                    if (IsMultibrand && OrderState.SelectedBrand == 0)
                    {
                        __builder.OpenElement(63, "section");
                        __builder.AddAttribute(64, "class", "section-articles");
                        __builder.AddAttribute(65, "id", "brands");
                        // The heading appears only when BrandSelectionMessage is neither null nor
                        // empty; the brand grid follows either way.
                        if (string.IsNullOrEmpty(restaurantConfigResponse.BrandSelectionMessage) == false)
                        {
                            __builder.OpenElement(66, "div");
                            __builder.AddAttribute(67, "class", "family-name");
                            // The h1 gets the id brandMessage and the message as escaped text.
                            __builder.OpenElement(68, "h1");
                            __builder.AddAttribute(69, "id", "brandMessage");
                            __builder.AddContent(70, restaurantConfigResponse.BrandSelectionMessage);
                            __builder.CloseElement();
                            __builder.CloseElement();
                        }
                        __builder.OpenElement(71, "div");
                        __builder.AddAttribute(72, "class", "articles");
                        // Same brand list and same SetBrand handler as the nav tiles, drawn here
                        // as larger article tiles. The anchor uses display: contents, so it adds
                        // no box of its own around the article.
                        foreach (var brand in OrderState.brands)
                        {
                            __builder.OpenElement(73, "a");
                            __builder.AddAttribute(74, "href", "events#");
                            __builder.AddAttribute(75, "style", "display: contents;");
                            __builder.OpenElement(76, "article");
                            __builder.AddAttribute(77, "class", "brand-image");
                            __builder.AddAttribute(78, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
                            {
                                await SetBrand(brand);
                            }));
                            // Background colour and logo are built exactly as for the nav tile.
                            // The two views stay alike only if both concatenations are edited
                            // together.
                            __builder.AddAttribute(79, "style", "background-color: " + brand.Color + "; background-image: url(\'" + brand.Logo + "\');");
                            __builder.CloseElement();
                            __builder.CloseElement();
                        }
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    else if (allFamilies is not null && allFamilies.Count() > 0)
                    {
                        // counter numbers the sections in display order, not by family Order.
                        // Families with Order 5, 1 and 3 are drawn as 1, 3, 5 and get the ids F-0,
                        // F-1 and F-2. It advances once per family, including families whose items
                        // are all hidden.
                        var counter = 0;
                        foreach (var family in allFamilies.OrderBy(o => o.Order))
                        {
                            __builder.OpenElement(80, "section");
                            __builder.AddAttribute(81, "class", "section-articles");
                            // Section ids have the form F- followed by the counter value, such as
                            // F-0 for the first section drawn.
                            __builder.AddAttribute(82, "id", "F-" + counter.ToString());
                            __builder.OpenElement(83, "div");
                            __builder.AddAttribute(84, "class", "family-name");
                            __builder.OpenElement(85, "h2");
                            // The heading id is the name with spaces removed, matching the
                            // data-go-to value on the nav link. Two families whose names differ
                            // only in spaces would produce the same id.
                            __builder.AddAttribute(86, "id", family.Name.Replace(" ", ""));
                            // The name is cast to MarkupString, so HTML in it is inserted as
                            // markup rather than as escaped text.
                            __builder.AddContent(87, (MarkupString)(family.Name));
                            __builder.CloseElement();
                            // The description is drawn only when not null. An empty string still
                            // produces an empty family-description div.
                            if (family.Description is not null)
                            {
                                __builder.OpenElement(88, "div");
                                __builder.AddAttribute(89, "class", "family-description");
                                __builder.AddContent(90, (MarkupString)(family.Description));
                                __builder.CloseElement();
                            }
                            __builder.CloseElement();
                            __builder.AddMarkupContent(91, "\r\n                            ");
                            __builder.OpenElement(92, "div");
                            __builder.AddAttribute(93, "class", "articles");
                            // Only enabled items (IsDisable false) are drawn, in Order sequence.
                            // The nested conditions that follow hide an item when HideInEvent is
                            // set, or when a HideIn flag matches the current delivery method.
                            foreach (var item in family.Items.Where(w => w.IsDisable is false).OrderBy(o => o.Order))
                            {
                                if (item.HideInEvent is false)
                                {
                                    // HideInSaleLocation hides the item only when the method is
                                    // InLocal. With Delivery or TakeAway the second operand is
                                    // true and the item passes this test.
                                    if (item.HideInSaleLocation is false || OrderState.Order.DeliveryMethodSelected != DeliveryMethods.InLocal)
                                    {
                                        // HideInDelivery only matters under Delivery. An item with
                                        // HideInDelivery true is still shown for TakeAway and
                                        // InLocal.
                                        if (item.HideInDelivery is false || OrderState.Order.DeliveryMethodSelected != DeliveryMethods.Delivery)
                                        {
                                            // HideInTakeAway only matters under TakeAway. An item
                                            // passing all four tests is drawn as one article.
                                            if (item.HideInTakeAway is false || OrderState.Order.DeliveryMethodSelected != DeliveryMethods.TakeAway)
                                            {
                                                __builder.OpenElement(94, "article");
                                                // Clicking anywhere on the article opens ExtraDialog
                                                // for this item through OpenExtraDialog. The foreach
                                                // variable is fresh on each iteration, so each
                                                // lambda keeps its own item.
                                                __builder.AddAttribute(95, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenExtraDialog(item)));
                                                // Null and empty ImageUrl both count as no picture.
                                                // The same test decides below whether the img is
                                                // drawn, so the class and the image agree.
                                                __builder.AddAttribute(96, "class", item.ImageUrl is null || item.ImageUrl == "" ? "no-picture" : "picture");
                                                // Title wrapper holding the h4 with badges and name,
                                                // and the cart counter.
                                                __builder.OpenElement(97, "div");
                                                __builder.AddAttribute(98, "class", "article-title-wrapper");
                                                __builder.OpenElement(99, "h4");
                                                __builder.AddAttribute(100, "class", "article-title");
                                                // Badges are written before the name inside the h4,
                                                // NUEVO first and then TOP, and both can appear
                                                // together.
                                                if (item.NewItem)
                                                {
                                                    __builder.AddMarkupContent(101, "<span class=\"name-tag new-item\">¡NUEVO!</span>");
                                                }
                                                if (item.TopSale)
                                                {
                                                    __builder.AddMarkupContent(102, "<span class=\"name-tag top-sale\">TOP</span>");
                                                }
                                                // The item name is rendered as raw markup, like
                                                // family names.
                                                __builder.AddContent(103, (MarkupString)item.Name);
                                                __builder.CloseElement();
                                                // Sums Quantity over every order line for this item,
                                                // so one item spread over several lines is counted
                                                // as a whole: lines of 2 and 1 show 3. When the sum
                                                // is 0 the counter is left out. The sum is computed
                                                // once for the test and again for display.
                                                if (OrderState.Order.OrderLines.Where(s => s.ItemId == item.Id).Sum(s => s.Quantity) > 0)
                                                {
                                                    __builder.OpenElement(104, "span");
                                                    __builder.AddAttribute(105, "class", "shopping-cart-counter");
                                                    __builder.AddContent(106, OrderState.Order.OrderLines.Where(s => s.ItemId == item.Id).Sum(s => s.Quantity));
                                                    __builder.AddMarkupContent(107, " <i class=\"fas fa-shopping-cart\"></i>");
                                                    __builder.CloseElement();
                                                }
                                                __builder.CloseElement();
                                                // The image block is drawn only for a non-empty
                                                // ImageUrl, which is placed in src as it stands.
                                                if (item.ImageUrl is not null && item.ImageUrl != "")
                                                {
                                                    __builder.OpenElement(108, "div");
                                                    __builder.AddAttribute(109, "class", "article-image");
                                                    __builder.OpenElement(110, "img");
                                                    __builder.AddAttribute(111, "src", item.ImageUrl);
                                                    __builder.CloseElement();
                                                    __builder.CloseElement();
                                                }
                                                __builder.OpenElement(112, "p");
                                                __builder.AddAttribute(113, "class", "article-description");
                                                // The description is always drawn and is inserted as
                                                // raw markup.
                                                __builder.AddContent(114, (MarkupString)(item.Description));
                                                __builder.CloseElement();
                                                // The price is hidden entirely when HidePrices is
                                                // set. Otherwise GetPriceByDeliveryMethods picks the
                                                // price with the current delivery method, and
                                                // ItemHelper.GetFormattedBasePrice formats it.
                                                if (restaurantConfigResponse.HidePrices is false)
                                                {
                                                    __builder.OpenElement(115, "span");
                                                    __builder.AddAttribute(116, "class", "article-price");
                                                    __builder.AddContent(117, ItemHelper.GetFormattedBasePrice(item.GetPriceByDeliveryMethods(OrderState.Order.DeliveryMethodSelected)));
                                                    __builder.CloseElement();
                                                }
                                                // Dietary tags are independent flags, each drawn as
                                                // a tooltip span in a fixed order: vegan, spicy,
                                                // gluten-free, no fructose, no lactose, halal,
                                                // kosher.
                                                if (item.Vegan)
                                                {
                                                    __builder.AddMarkupContent(118, "<span tooltip=\"Vegano\" flow=\"down\"><div class=\"tag tag-vegan\"></div></span>");
                                                }
                                                if (item.Spicy)
                                                {
                                                    __builder.AddMarkupContent(119, "<span tooltip=\"Picante\" flow=\"down\"><div class=\"tag tag-Spicy\"></div></span>");
                                                }
                                                if (item.GlutenFree)
                                                {
                                                    __builder.AddMarkupContent(120, "<span tooltip=\"Sin gluten\" flow=\"down\"><div class=\"tag tag-GlutenFree\"></div></span>");
                                                }
                                                if (item.NoFructose)
                                                {
                                                    __builder.AddMarkupContent(121, "<span tooltip=\"Sin fructosa\" flow=\"down\"><div class=\"tag tag-NoFructose\"></div></span>");
                                                }
                                                if (item.NoLactose)
                                                {
                                                    __builder.AddMarkupContent(122, "<span tooltip=\"Sin lactosa\" flow=\"down\"><div class=\"tag tag-NoLactose\"></div></span>");
                                                }
                                                if (item.HalalFood)
                                                {
                                                    __builder.AddMarkupContent(123, "<span tooltip=\"Halal\" flow=\"down\"><div class=\"tag tag-Halal\"></div></span>");
                                                }
                                                if (item.KosherFood)
                                                {
                                                    __builder.AddMarkupContent(124, "<span tooltip=\"Kosher\" flow=\"down\"><div class=\"tag tag-Kosher\"></div></span>");
                                                }
                                                // Closes the article. Everything from the title
                                                // wrapper to the tags lives inside it.
                                                __builder.CloseElement();
                                            }
                                        }
                                    }
                                }
                            }
                            // Closes the articles div and then the section. counter advances after
                            // both, so the next family gets the next id.
                            __builder.CloseElement();
                            __builder.CloseElement();
                            counter++;
                        }
                    }
                    // Ends main, which exists only in the loaded state.
                    __builder.CloseElement();
                }
                // The footer and the sticky cart bar below are drawn both while loading and once
                // loaded, but not while processing. socialMediaUrls goes to FooterSection's
                // socialMediaUrlsView parameter.
                __builder.OpenComponent<FooterSection>(125);
                __builder.AddAttribute(126, "socialMediaUrlsView", socialMediaUrls);
                __builder.CloseComponent();
                __builder.AddMarkupContent(127, "\r\n    ");
                __builder.OpenElement(128, "footer");
                __builder.AddAttribute(129, "class", "sticky-footer");
                // The promo footer is nested inside the sticky footer and appears only when
                // DeliveryPromoAd is neither null nor empty. The cart summary repeats the same
                // text.
                if (string.IsNullOrEmpty(OrderState.DeliveryPromoAd) is false)
                {
                    __builder.OpenElement(130, "footer");
                    __builder.AddAttribute(131, "class", "promo-footer");
                    __builder.AddContent(132, OrderState.DeliveryPromoAd);
                    __builder.CloseElement();
                }
                __builder.OpenElement(133, "button");
                __builder.AddAttribute(134, "class", "button");
                // The button opens the cart dialog whatever the order holds. The cart dialog's own
                // footer handles an empty order.
                __builder.AddAttribute(135, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenCartDialog()));
                // While IsCalculating is true, a five-bar spinner replaces the item count and the
                // total.
                if (IsCalculating == true)
                {
                    __builder.AddMarkupContent(136, "<div class=\"spinner\"><div class=\"rect1\"></div>\r\n                    <div class=\"rect2\"></div>\r\n                    <div class=\"rect3\"></div>\r\n                    <div class=\"rect4\"></div>\r\n                    <div class=\"rect5\"></div></div>");
                }
                else
                {
                    __builder.OpenElement(137, "span");
                    __builder.AddAttribute(138, "class", "badge");
                    // The badge is the sum of Quantity over all order lines, not the number of
                    // lines. Two lines with quantities 2 and 3 show 5, and an empty order shows 0.
                    __builder.AddContent(139, OrderState.Order.OrderLines.Sum(s => s.Quantity));
                    __builder.CloseElement();
                    __builder.AddMarkupContent(140, "\r\n                ");
                    __builder.AddMarkupContent(141, "<span class=\"weight-100\">VER PEDIDO</span>\r\n                <i class=\"fas fa-shopping-cart\"></i>\r\n                ");
                    __builder.OpenElement(142, "span");
                    // The total text is empty when prices are hidden or when GetTotalPrice is 0 or
                    // less. Otherwise it is the total formatted with currency. GetTotalPrice is
                    // called twice.
                    __builder.AddContent(143, restaurantConfigResponse.HidePrices ? "" : OrderState.Order.GetTotalPrice() > 0 ? OrderState.Order.GetTotalPrice().ToStringWithCurrency() : "");
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Event picker. It is checked outside the processing/loading/loaded split, so it can
            // appear over any of the three page states.
            if (ShowEventSelectDialog)
            {
                __builder.OpenElement(144, "div");
                __builder.AddAttribute(145, "id", "modal-wrapper");
                __builder.AddAttribute(146, "class", "active");
                __builder.OpenElement(147, "div");
                __builder.AddAttribute(148, "id", "choose-service");
                __builder.AddAttribute(149, "class", "modal active");
                __builder.OpenElement(150, "div");
                __builder.AddAttribute(151, "class", "modal-body");
                __builder.AddMarkupContent(152, "<h3 class=\"mb\">Selecciona evento</h3>");
                // With no events, the list is replaced by a message saying that no special event
                // is running.
                if (restaurantScheduleEventResponses.Count() == 0)
                {
                    __builder.AddMarkupContent(153, "<h3 class=\"mb\">Actualmente no tenemos ningún evento especial en marcha. Gracias!</h3>");
                }
                else
                {
                    __builder.OpenElement(154, "ul");
                    // Events are listed by EndPreOrderSell ascending, so the one whose pre-order
                    // sale closes first is at the top. Each name is raw markup, and a click calls
                    // SetEvent with that event.
                    foreach (var scheduleEvent in restaurantScheduleEventResponses.OrderBy(o => o.EndPreOrderSell))
                    {
                        __builder.OpenElement(155, "li");
                        __builder.AddAttribute(156, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SetEvent(scheduleEvent)));
                        __builder.AddAttribute(157, "style", " border-bottom: 1px solid #CCC;");
                        __builder.OpenElement(158, "h2");
                        __builder.AddAttribute(159, "class", "date-button");
                        __builder.AddContent(160, (MarkupString)(scheduleEvent.EventName));
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Tells the customer the order was not completed. It offers a close button, an
            // optional pay-later path and a way back to the cart.
            if (ShowNoStripeWarningDialog)
            {
                __builder.OpenElement(161, "div");
                __builder.AddAttribute(162, "id", "modal-wrapper");
                __builder.AddAttribute(163, "class", "active");
                __builder.OpenElement(164, "div");
                __builder.AddAttribute(165, "class", "modal active");
                __builder.OpenElement(166, "div");
                __builder.AddAttribute(167, "class", "modal-body");
                __builder.OpenElement(168, "div");
                __builder.AddAttribute(169, "class", "close-button");
                // The close button and "Volver al pedido" both call CloseNoStripeWarningDialog.
                __builder.AddAttribute(170, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseNoStripeWarningDialog()));
                __builder.CloseElement();
                __builder.AddMarkupContent(171, "\r\n                ");
                __builder.AddMarkupContent(172, "<h3 class=\"mb\">Tu pedido no se ha completado, vuelve a intentarlo o utiliza otro método de pago si está disponible, disculpen las molestias.</h3>");
                __builder.CloseElement();
                __builder.AddMarkupContent(173, "\r\n            ");
                __builder.OpenElement(174, "div");
                __builder.AddAttribute(175, "class", "modal-footer");
                // "Pagar después" is offered when paying later is enabled for the order's service
                // (cash on delivery, at pickup, or not disabled at a sale location). Otherwise the
                // dialog only returns the customer to the cart.
                if ((OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery && restaurantConfigResponse.EnablePayCashInDelivery) || (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.TakeAway && restaurantConfigResponse.EnablePayCashInTakeAway) || (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.InLocal && restaurantConfigResponse.DisablePayCash is false))
                {
                    __builder.OpenElement(176, "button");
                    __builder.AddAttribute(177, "class", "add-to-cart");
                    __builder.AddAttribute(178, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
                    {
                        // Sets cash before calling HandleValidSubmit directly. No EditForm
                        // surrounds this dialog, so the call does not come through a form submit.
                        OrderState.Order.PayMethodSelected = PayMethodsEnum.CashPayment;
                        await HandleValidSubmit();
                    }));
                    __builder.AddMarkupContent(179, "Pagar después");
                    __builder.CloseElement();
                }
                __builder.OpenElement(180, "button");
                __builder.AddAttribute(181, "class", "cancel-add-to-cart");
                __builder.AddAttribute(182, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseNoStripeWarningDialog()));
                __builder.AddContent(183, "Volver al pedido");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Service picker with one big button per service the selected event offers. If the
            // event offers neither service, only the heading is drawn. Each button calls
            // SetDeliveryMethod with its method; InLocal is never offered here.
            if (ShowConfigureOrderDialog)
            {
                __builder.OpenElement(184, "div");
                __builder.AddAttribute(185, "id", "modal-wrapper");
                __builder.AddAttribute(186, "class", "active");
                __builder.OpenElement(187, "div");
                __builder.AddAttribute(188, "id", "choose-service");
                __builder.AddAttribute(189, "class", "modal active");
                __builder.OpenElement(190, "div");
                __builder.AddAttribute(191, "class", "modal-body");
                __builder.AddMarkupContent(192, "<h3 class=\"mb\">Elige un servicio</h3>");
                if (restaurantScheduleEventResponseSelected.DeliveryAvaliable)
                {
                    __builder.OpenElement(193, "div");
                    __builder.AddAttribute(194, "class", "big-button delivery");
                    __builder.AddAttribute(195, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SetDeliveryMethod(DeliveryMethods.Delivery)));
                    __builder.AddMarkupContent(196, "<span>Domicilio</span>");
                    __builder.CloseElement();
                }
                if (restaurantScheduleEventResponseSelected.TakeAwayAvaliable)
                {
                    __builder.OpenElement(197, "div");
                    __builder.AddAttribute(198, "class", "big-button takeaway");
                    __builder.AddAttribute(199, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SetDeliveryMethod(DeliveryMethods.TakeAway)));
                    __builder.AddMarkupContent(200, "<span>Recoger</span>");
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Address entry with map search. Saved addresses with coordinates come first, then a
            // preview map of the last chosen place, the autocomplete input, any error and the
            // Siguiente button.
            if (_showAddressAutocomplete)
            {
                __builder.OpenElement(201, "div");
                __builder.AddAttribute(202, "id", "modal-wrapper");
                __builder.AddAttribute(203, "class", "active");
                __builder.OpenElement(204, "div");
                __builder.AddAttribute(205, "id", "choose-service");
                __builder.AddAttribute(206, "class", "modal active");
                __builder.OpenElement(207, "div");
                __builder.AddAttribute(208, "id", "address-autocomplete");
                __builder.AddAttribute(209, "style", "display: flex;flex-direction: column;align-content: center;gap: 1rem");
                __builder.AddAttribute(210, "class", "modal-body");
                __builder.OpenElement(211, "div");
                __builder.AddAttribute(212, "class", "close-button");
                // The close button calls CloseAddressAutocompleteDialog, passed as a method group.
                __builder.AddAttribute(213, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CloseAddressAutocompleteDialog));
                __builder.CloseElement();
                __builder.AddMarkupContent(214, "\r\n                ");
                __builder.AddMarkupContent(215, "<h3 class=\"mb\">Introduce tu dirección</h3>");
                if (_clientAddresses is not null)
                {
                    // Saved addresses without Coordinates are left out. The filtered list is built
                    // once, so the Any test below does not run the filter again.
                    var checkClientAddresses = _clientAddresses.Where(e => e.Coordinates is not null).ToList();
                    foreach (var address in checkClientAddresses)
                    {
                        __builder.OpenElement(216, "div");
                        // Picking a saved address calls SetClientAddress with it, the same handler
                        // the postal-code dialog uses.
                        __builder.AddAttribute(217, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SetClientAddress(address)));
                        __builder.OpenElement(218, "h2");
                        __builder.AddContent(219, address.AddressAlia);
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    // The separator appears only when at least one saved address was listed.
                    if (checkClientAddresses.Any())
                    {
                        __builder.AddMarkupContent(220, "<hr style=\"width: 100%\">");
                    }
                }
                // Preview map for the place last returned by the autocomplete. Coordinates use
                // InvariantCulture, so the decimal separator is always a dot. A latitude of 40.5
                // is written as 40.5, not as 40,5 as a Spanish culture would write it, which would
                // clash with the comma between latitude and longitude in the markers value.
                if (_autoCompleteAddress is not null)
                {
                    __builder.OpenElement(221, "img");
                    __builder.AddAttribute(222, "alt", "Address Preview");
                    __builder.AddAttribute(223, "src", $"https://maps.googleapis.com/maps/api/staticmap?style=feature:poi|element:labels|visibility:off&key=YOUR_GOOGLE_MAPS_API_KEY&markers=color:red%7C{_autoCompleteAddress.LatLng.Lat.ToString(CultureInfo.InvariantCulture)},{_autoCompleteAddress.LatLng.Lng.ToString(CultureInfo.InvariantCulture)}&size=480x360&scale=2&zoom=17&format=png&maptype=roadmap");
                    __builder.CloseElement();
                }
                // The autocomplete gets _polygonZones as its Bounds and reports a chosen place to
                // AutocompletePlaceChanged through OnPlaceChanged.
                __builder.OpenComponent<GoogleMapAutocomplete>(224);
                __builder.AddAttribute(225, "Bounds", _polygonZones);
                __builder.AddAttribute(226, "OnPlaceChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<GoogleMapAutocomplete.PlaceAddress>(this, AutocompletePlaceChanged));
                // Blazor fills _googleMapAutocomplete after this component has rendered. It is
                // unset until the dialog has been drawn once, and it points to a new instance each
                // time the dialog is opened again.
                __builder.AddComponentReferenceCapture(227, (__value) => {
                    _googleMapAutocomplete = (GoogleMapAutocomplete)__value;
                });
                __builder.CloseComponent();
                // The error heading is drawn whenever _placeErrorMsg is not null, so an empty
                // string still yields an empty h5.
                if (_placeErrorMsg is not null)
                {
                    __builder.OpenElement(228, "h5");
                    __builder.AddAttribute(229, "style", "color: orangered");
                    __builder.AddContent(230, _placeErrorMsg);
                    __builder.CloseElement();
                }
                // Siguiente appears only once _selectedPolygonZone is set, and it calls
                // SetAutocompletePlace.
                if (_selectedPolygonZone is not null)
                {
                    __builder.OpenElement(231, "button");
                    __builder.AddAttribute(232, "disabled", _selectedPolygonZone == null);
                    __builder.AddAttribute(233, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, SetAutocompletePlace));
                    __builder.AddContent(234, "Siguiente");
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Postal-code picker: saved addresses with a known code, then every configured code,
            // with scroll buttons above and below the list.
            if (ShowPostalCodeDialog)
            {
                // Calls the JS function isScrollVisible on every render while this dialog is open.
                // The task is discarded, so rendering does not wait for it.
                _ = JS.InvokeVoidAsync("isScrollVisible");
                __builder.OpenElement(236, "div");
                __builder.AddAttribute(237, "id", "modal-wrapper");
                __builder.AddAttribute(238, "class", "active");
                __builder.OpenElement(239, "div");
                __builder.AddAttribute(240, "id", "choose-service");
                __builder.AddAttribute(241, "class", "modal active");
                __builder.OpenElement(242, "button");
                __builder.AddAttribute(243, "class", "up-button");
                // The scroll buttons call the JS functions scrollUp and scrollDown without
                // awaiting them, so the click handler returns at once.
                __builder.AddAttribute(244, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { JS.InvokeVoidAsync("scrollUp"); }));
                __builder.AddAttribute(245, "id", "scrollUpButton");
                __builder.CloseElement();
                __builder.AddMarkupContent(246, "\r\n            ");
                __builder.OpenElement(247, "div");
                __builder.AddAttribute(248, "id", "postal-code-list");
                __builder.AddAttribute(249, "class", "modal-body");
                __builder.OpenElement(250, "div");
                __builder.AddAttribute(251, "class", "close-button");
                // The close button calls ClosePostalCodeDialog, passed as a method group.
                __builder.AddAttribute(252, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ClosePostalCodeDialog));
                __builder.CloseElement();
                __builder.AddMarkupContent(253, "\r\n                ");
                __builder.AddMarkupContent(254, "<h3 class=\"mb\">Elige código postal</h3>\r\n                ");
                __builder.OpenElement(255, "ul");
                if (_clientAddresses is not null)
                {
                    // Saved addresses are offered only when their PostalCode equals one of the
                    // configured postal codes. With 28001 and 28002 configured, an address in
                    // 28003 is not listed. The match compares PostalCode values only.
                    var checkClientAddresses = _clientAddresses.Where(e => restaurantConfigResponse.PostalCodeConfigurationResponse.Any(w => w.PostalCode == e.PostalCode)).ToList();
                    foreach (var address in checkClientAddresses)
                    {
                        __builder.OpenElement(256, "li");
                        __builder.AddAttribute(257, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SetClientAddress(address)));
                        __builder.OpenElement(258, "h2");
                        __builder.AddAttribute(259, "class", "postal-code-button");
                        __builder.AddContent(260, address.AddressAlia);
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    if (checkClientAddresses.Any())
                    {
                        __builder.AddMarkupContent(261, "<hr>");
                    }
                }
                // Every configured code is listed, enabled or not, sorted by PostalCode.
                foreach (var postalCode in restaurantConfigResponse.PostalCodeConfigurationResponse.OrderBy(o => o.PostalCode))
                {
                    // Disabled codes stay visible but cannot be picked. Clicking one toggles
                    // ShowDisabledMessage on that configuration object, so the open or closed
                    // state lives in restaurantConfigResponse and lasts across renders for as long
                    // as that object is kept.
                    if (postalCode.IsDisabled)
                    {
                        __builder.OpenElement(262, "li");
                        __builder.AddAttribute(263, "class", "postal-code-button disable");
                        __builder.AddAttribute(264, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => postalCode.ShowDisabledMessage = !postalCode.ShowDisabledMessage));
                        __builder.OpenElement(265, "h2");
                        __builder.AddContent(266, postalCode.PostalCode);
                        __builder.AddMarkupContent(267, " <i class=\"fas fa-info-circle\"></i>");
                        __builder.CloseElement();
                        if (postalCode.ShowDisabledMessage)
                        {
                            __builder.OpenElement(268, "p");
                            __builder.AddAttribute(269, "class", "disable-message");
                            // Uses a fixed message when DisabledMessage is null or empty. Either
                            // text is rendered as raw markup.
                            __builder.AddContent(270, (MarkupString)(string.IsNullOrEmpty(postalCode.DisabledMessage) ? "Esta zona de reparto no está disponible actualmente."
                                                : postalCode.DisabledMessage));
                            __builder.CloseElement();
                        }
                        __builder.CloseElement();
                    }
                    else
                    {
                        __builder.OpenElement(271, "li");
                        // Enabled codes call SetPostalCode with the whole configuration entry.
                        __builder.AddAttribute(272, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SetPostalCode(postalCode)));
                        __builder.OpenElement(273, "h2");
                        __builder.AddAttribute(274, "class", "postal-code-button");
                        __builder.AddContent(275, postalCode.PostalCode);
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(276, "\r\n            ");
                __builder.OpenElement(277, "button");
                __builder.AddAttribute(278, "class", "down-button");
                __builder.AddAttribute(279, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { JS.InvokeVoidAsync("scrollDown"); }));
                __builder.AddAttribute(280, "id", "scrollDownButton");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }

            // ExtraDialog is always part of the tree, unlike the other dialogs; ShowExtraDialog is
            // passed to it as a parameter instead of gating it here. It receives the item chosen
            // by OpenExtraDialog, the current delivery method, toppingManager and
            // ToppingManagerValid. It reports back through AddToOrder and CloseDialog.
            __builder.OpenComponent<ExtraDialog>(281);
            __builder.AddAttribute(282, "AddToOrder", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, AddToOrder));
            __builder.AddAttribute(283, "deliveryMethodSelected", OrderState.Order.DeliveryMethodSelected);
            __builder.AddAttribute(284, "selectedItem", selectedItem);
            __builder.AddAttribute(285, "ShowExtraDialog", ShowExtraDialog);
            __builder.AddAttribute(286, "toppingManager", toppingManager);
            __builder.AddAttribute(287, "ToppingManagerValid", ToppingManagerValid);
            __builder.AddAttribute(288, "CloseDialog", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, CloseExtraDialog));
            __builder.CloseComponent();

            // Cart dialog: order lines with quantity controls, promotions and discounts, totals,
            // an optional coupon entry, and a footer whose button depends on the state of the
            // order.
            if (ShowCartDialog)
            {
                __builder.OpenElement(289, "div");
                __builder.AddAttribute(290, "id", "modal-wrapper");
                __builder.AddAttribute(291, "class", "active");
                __builder.OpenElement(292, "div");
                __builder.AddAttribute(293, "id", "cart");
                __builder.AddAttribute(294, "class", "modal cart active");
                __builder.OpenElement(295, "div");
                __builder.AddAttribute(296, "class", "modal-body");
                __builder.OpenElement(297, "div");
                __builder.AddAttribute(298, "class", "close-button");
                __builder.AddAttribute(299, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseCartDialog()));
                __builder.CloseElement();
                __builder.AddMarkupContent(300, "\r\n                ");
                __builder.AddMarkupContent(301, "<h3>Pedido</h3>\r\n                ");
                __builder.OpenElement(302, "div");
                __builder.AddAttribute(303, "class", "resume mb");
                __builder.OpenElement(304, "div");
                __builder.AddAttribute(305, "class", "resume-header");
                __builder.AddMarkupContent(306, "<div class=\"resume-amount\">Ctd.</div>\r\n                        ");
                __builder.AddMarkupContent(307, "<div>Artículo</div>");
                // When prices are hidden, the Precio header and every price cell below are left
                // out together.
                if (restaurantConfigResponse.HidePrices is false)
                {
                    __builder.AddMarkupContent(308, "<div class=\"resume-price\">Precio</div>");
                }
                __builder.CloseElement();
                // Lines are drawn in stored order. The minus and plus controls pass the line
                // object itself to MinusQuantity and PlusQuantity.
                foreach (var line in OrderState.Order.OrderLines)
                {
                    __builder.OpenElement(309, "div");
                    __builder.AddAttribute(310, "class", "resume-item");
                    __builder.OpenElement(311, "div");
                    __builder.OpenElement(312, "div");
                    __builder.AddAttribute(313, "class", "resume-amount-selector");
                    __builder.OpenElement(314, "div");
                    __builder.AddAttribute(315, "style", "color: #2196F3;");
                    __builder.AddAttribute(316, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => MinusQuantity(line)));
                    __builder.AddMarkupContent(317, "<i class=\"fas fa-minus\"></i>");
                    __builder.CloseElement();
                    __builder.AddMarkupContent(318, "\r\n                                    ");
                    __builder.AddContent(319, line.Quantity);
                    __builder.AddMarkupContent(320, "\r\n                                    ");
                    __builder.OpenElement(321, "div");
                    __builder.AddAttribute(322, "style", "color: #2196F3;");
                    __builder.AddAttribute(323, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => PlusQuantity(line)));
                    __builder.AddMarkupContent(324, "<i class=\"fas fa-plus\"></i>");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(325, "\r\n                            ");
                    __builder.OpenElement(326, "div");
                    __builder.OpenElement(327, "span");
                    __builder.AddAttribute(328, "class", "resume-item-title");
                    __builder.AddContent(329, line.Name);
                    __builder.CloseElement();
                    __builder.CloseElement();
                    if (restaurantConfigResponse.HidePrices is false)
                    {
                        // With a line discount, the undiscounted total from
                        // GetFormattedTotalPriceWithoutDiscount is shown above the discounted one
                        // from GetFormattedTotalPrice. Without a discount, only the latter is
                        // shown.
                        if (line.Discount > 0)
                        {
                            __builder.OpenElement(330, "div");
                            __builder.AddAttribute(331, "class", "resume-price");
                            __builder.OpenElement(332, "div");
                            __builder.AddAttribute(333, "class", "resume-price resume-price-discount");
                            __builder.AddContent(334, line.GetFormattedTotalPriceWithoutDiscount());
                            __builder.CloseElement();
                            __builder.AddMarkupContent(335, "\r\n                                        ");
                            __builder.AddContent(336, line.GetFormattedTotalPrice());
                            __builder.CloseElement();
                        }
                        else
                        {
                            __builder.OpenElement(337, "div");
                            __builder.AddAttribute(338, "class", "resume-price");
                            __builder.AddContent(339, line.GetFormattedTotalPrice());
                            __builder.CloseElement();
                        }
                    }
                    __builder.CloseElement();
                    // Toppings are listed under their line, sorted by OrderLineToppingOrder, as
                    // quantity, name and, when prices show, Price formatted with currency.
                    if (line.Toppings.Count > 0)
                    {
                        foreach (var topping in line.Toppings.OrderBy(o => o.OrderLineToppingOrder))
                        {
                            __builder.OpenElement(340, "div");
                            __builder.AddAttribute(341, "class", "table-topping");
                            __builder.OpenElement(342, "div");
                            __builder.AddAttribute(343, "class", "col-topping");
                            __builder.AddAttribute(344, "style", "text-align: right;");
                            __builder.AddContent(345, topping.Quantity);
                            __builder.CloseElement();
                            __builder.AddMarkupContent(346, "\r\n                                    ");
                            __builder.OpenElement(347, "div");
                            __builder.AddAttribute(348, "class", "col-topping");
                            __builder.AddContent(349, topping.Name);
                            __builder.CloseElement();
                            if (restaurantConfigResponse.HidePrices is false)
                            {
                                __builder.OpenElement(350, "div");
                                __builder.AddAttribute(351, "class", "col-topping");
                                __builder.AddContent(352, topping.Price.ToStringWithCurrency());
                                __builder.CloseElement();
                            }
                            __builder.CloseElement();
                        }
                    }
                }
                __builder.CloseElement();
                __builder.AddMarkupContent(353, "\r\n                ");
                __builder.OpenElement(354, "div");
                __builder.AddAttribute(355, "class", "resume mb");
                // Promotion rows follow, grouped by kind. NxM rows show a minus amount,
                // delivery-cost rows show DeliveryCost, fixed-price rows show FixedPrice, and
                // free-from-X rows show the name only.
                if (OrderState.Order.OrderPromotionNxMList.Count > 0)
                {
                    foreach (var promotion in OrderState.Order.OrderPromotionNxMList)
                    {
                        __builder.OpenElement(356, "div");
                        __builder.AddAttribute(357, "class", "resume-subtotal resume-promotion");
                        __builder.OpenElement(358, "div");
                        __builder.AddContent(359, promotion.Name);
                        __builder.CloseElement();
                        __builder.AddMarkupContent(360, "\r\n                                ");
                        __builder.OpenElement(361, "div");
                        __builder.AddAttribute(362, "class", "resume-price");
                        __builder.AddContent(363, "- ");
                        __builder.AddContent(364, promotion.Discount.ToStringWithCurrency());
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                }
                if (OrderState.Order.OrderPromotionSetDeliveryCostList.Count > 0)
                {
                    foreach (var promotion in OrderState.Order.OrderPromotionSetDeliveryCostList)
                    {
                        __builder.OpenElement(365, "div");
                        __builder.AddAttribute(366, "class", "resume-subtotal resume-promotion");
                        __builder.OpenElement(367, "div");
                        __builder.AddContent(368, promotion.Name);
                        __builder.CloseElement();
                        __builder.AddMarkupContent(369, "\r\n                                ");
                        __builder.OpenElement(370, "div");
                        __builder.AddAttribute(371, "class", "resume-price");
                        __builder.AddContent(372, promotion.DeliveryCost.ToStringWithCurrency());
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                }
                if (OrderState.Order.OrderPromotionSetFixedPriceList.Count > 0)
                {
                    foreach (var promotion in OrderState.Order.OrderPromotionSetFixedPriceList)
                    {
                        __builder.OpenElement(373, "div");
                        __builder.AddAttribute(374, "class", "resume-subtotal resume-promotion");
                        __builder.OpenElement(375, "div");
                        __builder.AddContent(376, promotion.Name);
                        __builder.CloseElement();
                        __builder.AddMarkupContent(377, "\r\n                                ");
                        __builder.OpenElement(378, "div");
                        __builder.AddAttribute(379, "class", "resume-price");
                        __builder.AddContent(380, promotion.FixedPrice.ToStringWithCurrency());
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                }
                if (OrderState.Order.OrderPromotionFreeFromXList.Count > 0)
                {
                    foreach (var promotion in OrderState.Order.OrderPromotionFreeFromXList)
                    {
                        __builder.OpenElement(381, "div");
                        __builder.AddAttribute(382, "class", "resume-subtotal resume-promotion");
                        __builder.OpenElement(383, "div");
                        __builder.AddContent(384, promotion.Name);
                        __builder.CloseElement();
                        if (restaurantConfigResponse.HidePrices is false)
                        {
                            // For free-from-X promotions, the price cell is written empty, and
                            // only when prices are shown.
                            __builder.AddMarkupContent(385, "<div class=\"resume-price\"></div>");
                        }
                        __builder.CloseElement();
                    }
                }
                // A percentage discount shows the subtotal from GetSubTotal and then the
                // percentage as a plain number, so DiscountPercent 10 reads "10 %".
                if (OrderState.Order.DiscountPercent > 0)
                {
                    __builder.OpenElement(386, "div");
                    __builder.AddAttribute(387, "class", "resume-subtotal");
                    __builder.AddMarkupContent(388, "<div>Pedido sin descuento</div>\r\n                            ");
                    __builder.OpenElement(389, "div");
                    __builder.AddAttribute(390, "class", "resume-price");
                    __builder.AddContent(391, OrderState.Order.GetSubTotal().ToStringWithCurrency());
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(392, "\r\n                        ");
                    __builder.OpenElement(393, "div");
                    __builder.AddAttribute(394, "class", "resume-subtotal resume-promotion");
                    __builder.AddMarkupContent(395, "<div>Descuento</div>\r\n                            ");
                    __builder.OpenElement(396, "div");
                    __builder.AddAttribute(397, "class", "resume-price");
                    __builder.AddContent(398, OrderState.Order.DiscountPercent);
                    __builder.AddContent(399, " %");
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                // An amount discount shows the same subtotal row and then the discount amount,
                // both hidden when HidePrices is set. If DiscountPercent and Discount are both
                // above 0, both blocks appear.
                if (OrderState.Order.Discount > 0)
                {
                    __builder.OpenElement(400, "div");
                    __builder.AddAttribute(401, "class", "resume-subtotal");
                    __builder.AddMarkupContent(402, "<div>Pedido sin descuento</div>");
                    if (restaurantConfigResponse.HidePrices is false)
                    {
                        __builder.OpenElement(403, "div");
                        __builder.AddAttribute(404, "class", "resume-price");
                        __builder.AddContent(405, OrderState.Order.GetSubTotal().ToStringWithCurrency());
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                    __builder.AddMarkupContent(406, "\r\n                        ");
                    __builder.OpenElement(407, "div");
                    __builder.AddAttribute(408, "class", "resume-subtotal resume-promotion");
                    __builder.AddMarkupContent(409, "<div>Descuento</div>");
                    if (restaurantConfigResponse.HidePrices is false)
                    {
                        __builder.OpenElement(410, "div");
                        __builder.AddAttribute(411, "class", "resume-price");
                        __builder.AddContent(412, OrderState.Order.Discount.ToStringWithCurrency());
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                }
                // Each product surcharge is listed by name with its BasePrice.
                if (OrderState.Order.OrderProductSurcharges.Count > 0)
                {
                    foreach (var surcharge in OrderState.Order.OrderProductSurcharges)
                    {
                        __builder.OpenElement(413, "div");
                        __builder.AddAttribute(414, "class", "resume-subtotal");
                        __builder.OpenElement(415, "div");
                        __builder.AddContent(416, surcharge.Name);
                        __builder.CloseElement();
                        __builder.AddMarkupContent(417, "\r\n                                ");
                        __builder.OpenElement(418, "div");
                        __builder.AddAttribute(419, "class", "resume-price");
                        __builder.AddContent(420, surcharge.BasePrice.ToStringWithCurrency());
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                }
                // The Pedido row always appears. Its amount comes from GetTotalPrice, while the
                // Total row below uses GetTotalPriceWithShippingCosts.
                __builder.OpenElement(421, "div");
                __builder.AddAttribute(422, "class", "resume-subtotal");
                __builder.AddMarkupContent(423, "<div>Pedido</div>");
                if (restaurantConfigResponse.HidePrices is false)
                {
                    __builder.OpenElement(424, "div");
                    __builder.AddAttribute(425, "class", "resume-price");
                    __builder.AddContent(426, OrderState.Order.GetTotalPrice().ToStringWithCurrency());
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                // The shipping row appears only for Delivery.
                if (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery)
                {
                    __builder.OpenElement(427, "div");
                    __builder.AddAttribute(428, "class", "resume-tax");
                    __builder.AddMarkupContent(429, "<div class=\"resume-fill-content\">Gastos de envío</div>\r\n                            ");
                    __builder.OpenElement(430, "div");
                    __builder.AddAttribute(431, "class", "resume-price");
                    // Shipping reads GRATIS when FreeFrom is above 0 and the order total reaches
                    // it. With FreeFrom 20, a total of 25 gives GRATIS and a total of 15 gives
                    // ShippingCosts. With FreeFrom 0 it is never free. The cast to object gives
                    // both branches of the conditional a common type.
                    __builder.AddContent(432, OrderState.FreeFrom > 0 && OrderState.Order.GetTotalPrice() >= OrderState.FreeFrom ? "GRATIS" : (object)OrderState.Order.ShippingCosts);
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                // The Total row is dropped when prices are hidden.
                if (restaurantConfigResponse.HidePrices is false)
                {
                    __builder.OpenElement(433, "div");
                    __builder.AddAttribute(434, "class", "resume-total");
                    __builder.AddMarkupContent(435, "<div>Total</div>\r\n                            ");
                    __builder.OpenElement(436, "div");
                    __builder.AddAttribute(437, "class", "resume-price");
                    __builder.AddContent(438, OrderState.Order.GetTotalPriceWithShippingCosts().ToStringWithCurrency());
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                if (string.IsNullOrEmpty(OrderState.DeliveryPromoAd) is false)
                {
                    __builder.OpenElement(439, "div");
                    __builder.AddAttribute(440, "class", "resume-shipping-ad");
                    __builder.AddContent(441, OrderState.DeliveryPromoAd);
                    __builder.CloseElement();
                }
                // Coupon entry appears only when NumCoupon is above 0.
                if (restaurantConfigResponse.NumCoupon > 0)
                {
                    __builder.AddMarkupContent(442, "<h2 class=\"mb\">Código promocional</h2>");
                    if (couponNotValid)
                    {
                        __builder.AddMarkupContent(443, "<div class=\"validation-message\">El cupón no es válido</div>");
                    }
                    __builder.OpenElement(444, "input");
                    // The invalid class is added while couponNotValid is true, next to the message
                    // above.
                    __builder.AddAttribute(445, "class", "mb side-to-side " + (couponNotValid ? "invalid" : ""));
                    __builder.AddAttribute(446, "type", "text");
                    __builder.AddAttribute(447, "placeholder", "Introduce código de promoción");
                    // Manual two-way binding: value is formatted from OrderState.CouponCode,
                    // onchange writes it back, and SetUpdatesAttributeName tells the renderer that
                    // the browser changes value itself. onchange fires when the field loses focus
                    // or Enter is pressed, not on each keystroke.
                    __builder.AddAttribute(448, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(OrderState.CouponCode));
                    __builder.AddAttribute(449, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => OrderState.CouponCode = __value, OrderState.CouponCode));
                    __builder.SetUpdatesAttributeName("value");
                    __builder.CloseElement();
                    if (couponMessage is not null && couponMessage != "")
                    {
                        __builder.OpenElement(450, "h4");
                        __builder.AddAttribute(451, "class", "mb");
                        __builder.AddContent(452, couponMessage);
                        __builder.CloseElement();
                    }
                    __builder.OpenElement(453, "button");
                    __builder.AddAttribute(454, "class", "pay-button");
                    // ApplyCoupon runs with whatever CouponCode holds at the moment of the click.
                    __builder.AddAttribute(455, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ApplyCoupon()));
                    __builder.AddMarkupContent(456, "\r\n                        Aplicar Cupón\r\n                        ");
                    __builder.AddMarkupContent(457, "<span style=\"color: white;\"><i class=\"fas fa-tag\"></i></span>");
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.AddMarkupContent(458, "\r\n            ");
                __builder.OpenElement(459, "div");
                __builder.AddAttribute(460, "class", "modal-footer");
                // Footer buttons are tried in order and the first match wins: an empty order, a
                // subtotal of 0, an order below the event minimum, then Siguiente. A cart whose
                // lines all cost nothing hits the second case even if it is also below the
                // minimum. The first three buttons only close the cart.
                if (OrderState.Order.OrderLines.Any() is false)
                {
                    __builder.OpenElement(461, "button");
                    __builder.AddAttribute(462, "class", "pay-button");
                    __builder.AddAttribute(463, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseCartDialog()));
                    __builder.AddMarkupContent(464, "\r\n                        Tienes que pedir algo para continuar\r\n                        ");
                    __builder.AddMarkupContent(465, "<span style=\"color: tomato;\"><i class=\"fas fa-window-close\"></i></span>");
                    __builder.CloseElement();
                }
                else if (OrderState.Order.GetSubTotal() == 0)
                {
                    __builder.OpenElement(466, "button");
                    __builder.AddAttribute(467, "class", "pay-button");
                    __builder.AddAttribute(468, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseCartDialog()));
                    __builder.AddMarkupContent(469, "\r\n                        El importe del depedido debe ser superior\r\n                        ");
                    __builder.AddMarkupContent(470, "<span style=\"color: tomato;\"><i class=\"fas fa-window-close\"></i></span>");
                    __builder.CloseElement();
                }
                else if (IsBelowEventMinimum)
                {
                    __builder.OpenElement(471, "button");
                    __builder.AddAttribute(472, "class", "pay-button");
                    __builder.AddAttribute(473, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseCartDialog()));
                    __builder.AddMarkupContent(474, "\r\n                        Pedido mínimo ");
                    __builder.AddContent(475, restaurantScheduleEventResponseSelected.MinAmount.ToStringWithCurrency());
                    __builder.AddMarkupContent(476, "\r\n                        ");
                    __builder.AddMarkupContent(477, "<span style=\"color: tomato;\"><i class=\"fas fa-window-close\"></i></span>");
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(478, "button");
                    __builder.AddAttribute(479, "class", "pay-button");
                    // Only this last case moves forward, through NextShowCartDialog.
                    __builder.AddAttribute(480, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => NextShowCartDialog()));
                    __builder.AddContent(481, "Siguiente");
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Picker for the number of diners.
            if (ShowNumberDiners)
            {
                __builder.OpenElement(482, "div");
                __builder.AddAttribute(483, "id", "modal-wrapper");
                __builder.AddAttribute(484, "class", "active");
                __builder.OpenElement(485, "div");
                __builder.AddAttribute(486, "id", "choose-service");
                __builder.AddAttribute(487, "class", "modal active");
                __builder.OpenElement(488, "div");
                __builder.AddAttribute(489, "class", "modal-body");
                __builder.OpenElement(490, "div");
                __builder.AddAttribute(491, "class", "close-button");
                // The close button calls CloseNumberDiners without setting a number.
                __builder.AddAttribute(492, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseNumberDiners()));
                __builder.CloseElement();
                __builder.AddMarkupContent(493, "\r\n                ");
                __builder.AddMarkupContent(494, "<h3 class=\"mb\">¿Cuantos comensales?</h3>\r\n                ");
                __builder.OpenElement(495, "ul");
                // The loop offers 1 to 20 diners. The number is copied into a local so that each
                // click handler keeps its own value.
                for (int index = 0; index < 20; index++)
                {
                    var numComensal = index + 1;
                    __builder.OpenElement(496, "li");
                    __builder.AddAttribute(497, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SetNumberDiners(numComensal)));
                    __builder.OpenElement(498, "h2");
                    __builder.AddAttribute(499, "class", "postal-code-button");
                    // The label reads, for example, "3 comensal " and uses the singular word for
                    // every count.
                    __builder.AddContent(500, numComensal);
                    __builder.AddContent(501, " comensal ");
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Time picker listing the selected event's dates that allow the current method, sorted
            // by EventDate. For InLocal neither branch runs and the list stays empty.
            if (ShowTimeDialog)
            {
                __builder.OpenElement(502, "div");
                __builder.AddAttribute(503, "id", "modal-wrapper");
                __builder.AddAttribute(504, "class", "active");
                __builder.OpenElement(505, "div");
                __builder.AddAttribute(506, "id", "choose-service");
                __builder.AddAttribute(507, "class", "modal active");
                __builder.OpenElement(508, "div");
                __builder.AddAttribute(509, "class", "modal-body");
                __builder.OpenElement(510, "div");
                __builder.AddAttribute(511, "class", "close-button");
                __builder.AddAttribute(512, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseShowTimeDialog()));
                __builder.CloseElement();
                __builder.AddMarkupContent(513, "\r\n                ");
                __builder.AddMarkupContent(514, "<h3 class=\"mb\">¿Para cuándo es tu pedido?</h3>\r\n                ");
                __builder.OpenElement(515, "ul");
                if (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery)
                {
                    foreach (var availablesHour in restaurantScheduleEventResponseSelected.ScheduleEventDates.Where(w => w.DeliveryAvaliable).OrderBy(o => o.EventDate))
                    {
                        __builder.OpenElement(516, "li");
                        // SetHour gets the date entry itself; EventDateName is only its display
                        // text.
                        __builder.AddAttribute(517, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SetHour(availablesHour)));
                        __builder.OpenElement(518, "h2");
                        __builder.AddAttribute(519, "class", "postal-code-button");
                        __builder.AddContent(520, availablesHour.EventDateName);
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                }
                else if (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.TakeAway)
                {
                    foreach (var availablesHour in restaurantScheduleEventResponseSelected.ScheduleEventDates.Where(w => w.TakeAwayAvaliable).OrderBy(o => o.EventDate))
                    {
                        __builder.OpenElement(521, "li");
                        __builder.AddAttribute(522, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SetHour(availablesHour)));
                        __builder.OpenElement(523, "h2");
                        __builder.AddAttribute(524, "class", "postal-code-button");
                        __builder.AddContent(525, availablesHour.EventDateName);
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Customer data form bound to OrderState.Order. OnValidSubmit calls HandleValidSubmit
            // only when validation of the edit context succeeds, and the pay buttons below are
            // submit buttons inside this form.
            if (ShowCustomerData)
            {
                __builder.OpenComponent<EditForm>(526);
                __builder.AddAttribute(527, "Model", OrderState.Order);
                __builder.AddAttribute(528, "OnValidSubmit", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.EditContext>(this, HandleValidSubmit));
                __builder.AddAttribute(529, "autocomplete", "on");
                __builder.AddAttribute(530, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder2) => {
                    __builder2.OpenElement(531, "div");
                    __builder2.AddAttribute(532, "id", "modal-wrapper");
                    __builder2.AddAttribute(533, "class", "active");
                    __builder2.OpenElement(534, "div");
                    __builder2.AddAttribute(535, "id", "customer-data");
                    __builder2.AddAttribute(536, "class", "modal cart active");
                    // The FluentValidationValidator adds FluentValidation to this form's
                    // EditContext. Its reference goes into _fluentValidationValidator, the same
                    // field the pay-selected form writes, so the field holds whichever of the two
                    // rendered last.
                    __builder2.OpenComponent<FluentValidationValidator>(537);
                    __builder2.AddComponentReferenceCapture(538, (__value) => {
                        _fluentValidationValidator = (FluentValidationValidator)__value;
                    });
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(539, "\r\n                ");
                    __builder2.OpenElement(540, "div");
                    __builder2.AddAttribute(541, "class", "modal-body");
                    __builder2.OpenElement(542, "div");
                    __builder2.AddAttribute(543, "class", "close-button");
                    __builder2.AddAttribute(544, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseCustomerDataDialog()));
                    __builder2.CloseElement();
                    // The heading depends on the method; for InLocal no heading is written.
                    if (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.TakeAway)
                    {
                        __builder2.AddMarkupContent(545, "<h4>Déjanos tus datos...</h4>");
                    }
                    else if (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery)
                    {
                        __builder2.AddMarkupContent(546, "<h4>Entrega a...</h4>");
                    }
                    __builder2.AddMarkupContent(547, "<h2 class=\"mb\">Nombre</h2>\r\n                    ");
                    // Each ValidationMessage targets the same property that the InputText below it
                    // binds, so errors appear just above the field they concern.
                    __builder2.OpenComponent<ValidationMessage<string>>(548);
                    __builder2.AddAttribute(549, "For", (Expression<Func<string>>)(() => OrderState.Order.Name));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(550, "\r\n                    ");
                    __builder2.OpenComponent<InputText>(551);
                    // Name, Line2 and Phone lock once a saved address is chosen, meaning
                    // _selectedAddress is set. Line1 and Town also lock when the address came from
                    // the autocomplete.
                    __builder2.AddAttribute(552, "disabled", _selectedAddress != null);
                    __builder2.AddAttribute(553, "id", "Name");
                    __builder2.AddAttribute(554, "name", "name");
                    __builder2.AddAttribute(555, "class", "mb side-to-side");
                    __builder2.AddAttribute(556, "placeholder", "Obligatorio");
                    __builder2.AddAttribute(557, "Value", OrderState.Order.Name);
                    // Value, ValueChanged and ValueExpression together make up a two-way bind. The
                    // input shows the value and writes edits back to the order, and
                    // ValueExpression tells the form which property to validate.
                    __builder2.AddAttribute(558, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => OrderState.Order.Name = __value, OrderState.Order.Name)));
                    __builder2.AddAttribute(559, "ValueExpression", (Expression<Func<string>>)(() => OrderState.Order.Name));
                    __builder2.CloseComponent();
                    // Address fields are requested only for Delivery.
                    if (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery)
                    {
                        __builder2.AddMarkupContent(560, "<h2 class=\"mb\">Dirección</h2>\r\n                        ");
                        __builder2.OpenComponent<ValidationMessage<string>>(561);
                        __builder2.AddAttribute(562, "For", (Expression<Func<string>>)(() => OrderState.Order.DeliveryAddress.Line1));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(563, "\r\n                        ");
                        __builder2.OpenComponent<InputText>(564);
                        __builder2.AddAttribute(565, "disabled", (_selectedAddress != null || _autoCompleteAddress != null));
                        __builder2.AddAttribute(566, "id", "Line1");
                        __builder2.AddAttribute(567, "name", "address-line1");
                        __builder2.AddAttribute(568, "class", "mb side-to-side");
                        __builder2.AddAttribute(569, "placeholder", "Calle y número(Ej: Calle del sombrete 15)");
                        __builder2.AddAttribute(570, "Value", OrderState.Order.DeliveryAddress.Line1);
                        __builder2.AddAttribute(571, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => OrderState.Order.DeliveryAddress.Line1 = __value, OrderState.Order.DeliveryAddress.Line1)));
                        __builder2.AddAttribute(572, "ValueExpression", (Expression<Func<string>>)(() => OrderState.Order.DeliveryAddress.Line1));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(573, "\r\n                        ");
                        __builder2.OpenComponent<ValidationMessage<string>>(574);
                        __builder2.AddAttribute(575, "For", (Expression<Func<string>>)(() => OrderState.Order.DeliveryAddress.Line2));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(576, "\r\n                        ");
                        __builder2.OpenComponent<InputText>(577);
                        __builder2.AddAttribute(578, "id", "Line2");
                        __builder2.AddAttribute(579, "disabled", _selectedAddress != null);
                        __builder2.AddAttribute(580, "name", "address-line2");
                        __builder2.AddAttribute(581, "class", "mb side-to-side");
                        __builder2.AddAttribute(582, "placeholder", "Piso y puerta (Ej: 1º E)");
                        __builder2.AddAttribute(583, "Value", OrderState.Order.DeliveryAddress.Line2);
                        __builder2.AddAttribute(584, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => OrderState.Order.DeliveryAddress.Line2 = __value, OrderState.Order.DeliveryAddress.Line2)));
                        __builder2.AddAttribute(585, "ValueExpression", (Expression<Func<string>>)(() => OrderState.Order.DeliveryAddress.Line2));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(586, "\r\n                        ");
                        __builder2.AddMarkupContent(587, "<h2 class=\"mb\">Código postal</h2>\r\n                        ");
                        __builder2.OpenComponent<ValidationMessage<string>>(588);
                        __builder2.AddAttribute(589, "For", (Expression<Func<string>>)(() => OrderState.Order.DeliveryAddress.PostalCode));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(590, "\r\n                        ");
                        __builder2.OpenComponent<InputText>(591);
                        __builder2.AddAttribute(592, "id", "PostalCode");
                        __builder2.AddAttribute(593, "name", "postal-code");
                        __builder2.AddAttribute(594, "class", "mb side-to-side input-disable");
                        __builder2.AddAttribute(595, "placeholder", "Obligatorio");
                        // The postal code field is always disabled, so it can only show a value
                        // set elsewhere. The input-disable class marks it as such.
                        __builder2.AddAttribute(596, "disabled", true);
                        __builder2.AddAttribute(597, "Value", OrderState.Order.DeliveryAddress.PostalCode);
                        __builder2.AddAttribute(598, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => OrderState.Order.DeliveryAddress.PostalCode = __value, OrderState.Order.DeliveryAddress.PostalCode)));
                        __builder2.AddAttribute(599, "ValueExpression", (Expression<Func<string>>)(() => OrderState.Order.DeliveryAddress.PostalCode));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(600, "\r\n                        ");
                        __builder2.AddMarkupContent(601, "<h2 class=\"mb\">Población</h2>\r\n                        ");
                        __builder2.OpenComponent<ValidationMessage<string>>(602);
                        __builder2.AddAttribute(603, "For", (Expression<Func<string>>)(() => OrderState.Order.DeliveryAddress.Town));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(604, "\r\n                        ");
                        __builder2.OpenComponent<InputText>(605);
                        __builder2.AddAttribute(606, "disabled", (_selectedAddress != null || _autoCompleteAddress != null));
                        __builder2.AddAttribute(607, "id", "Town");
                        __builder2.AddAttribute(608, "name", "Town");
                        __builder2.AddAttribute(609, "class", "mb side-to-side");
                        __builder2.AddAttribute(610, "placeholder", "Obligatorio");
                        __builder2.AddAttribute(611, "Value", OrderState.Order.DeliveryAddress.Town);
                        __builder2.AddAttribute(612, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => OrderState.Order.DeliveryAddress.Town = __value, OrderState.Order.DeliveryAddress.Town)));
                        __builder2.AddAttribute(613, "ValueExpression", (Expression<Func<string>>)(() => OrderState.Order.DeliveryAddress.Town));
                        __builder2.CloseComponent();
                    }
                    __builder2.AddMarkupContent(614, "<h2 class=\"mb\">Correo electrónico</h2>\r\n                    ");
                    __builder2.OpenComponent<ValidationMessage<string>>(615);
                    __builder2.AddAttribute(616, "For", (Expression<Func<string>>)(() => OrderState.Order.Mail));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(617, "\r\n                    ");
                    __builder2.OpenComponent<InputText>(618);
                    __builder2.AddAttribute(619, "id", "Mail");
                    // Mail is locked when _disableEmailInput is true, independently of the address
                    // flags.
                    __builder2.AddAttribute(620, "disabled", _disableEmailInput);
                    __builder2.AddAttribute(621, "name", "email");
                    __builder2.AddAttribute(622, "class", "mb side-to-side");
                    __builder2.AddAttribute(623, "placeholder", "Obligatorio");
                    __builder2.AddAttribute(624, "Value", OrderState.Order.Mail);
                    __builder2.AddAttribute(625, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => OrderState.Order.Mail = __value, OrderState.Order.Mail)));
                    __builder2.AddAttribute(626, "ValueExpression", (Expression<Func<string>>)(() => OrderState.Order.Mail));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(627, "\r\n                    ");
                    __builder2.AddMarkupContent(628, "<h2 class=\"mb\">Número de teléfono</h2>\r\n                    ");
                    __builder2.OpenComponent<ValidationMessage<string>>(629);
                    __builder2.AddAttribute(630, "For", (Expression<Func<string>>)(() => OrderState.Order.Phone));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(631, "\r\n                    ");
                    // Phone has two messages, one for Phone and one for PhoneTrim, so rules
                    // written against either property show here.
                    __builder2.OpenComponent<ValidationMessage<string>>(632);
                    __builder2.AddAttribute(633, "For", (Expression<Func<string>>)(() => OrderState.Order.PhoneTrim));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(634, "\r\n                    ");
                    __builder2.OpenComponent<InputText>(635);
                    __builder2.AddAttribute(636, "disabled", _selectedAddress != null);
                    __builder2.AddAttribute(637, "id", "Phone");
                    __builder2.AddAttribute(638, "name", "mobile");
                    __builder2.AddAttribute(639, "class", "mb side-to-side");
                    __builder2.AddAttribute(640, "placeholder", "Obligatorio");
                    __builder2.AddAttribute(641, "Value", OrderState.Order.Phone);
                    __builder2.AddAttribute(642, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => OrderState.Order.Phone = __value, OrderState.Order.Phone)));
                    __builder2.AddAttribute(643, "ValueExpression", (Expression<Func<string>>)(() => OrderState.Order.Phone));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(644, "\r\n                    ");
                    __builder2.AddMarkupContent(645, "<h2 class=\"mb\">Comentario</h2>\r\n                    ");
                    // The comment field has no validation message.
                    __builder2.OpenComponent<InputTextArea>(646);
                    __builder2.AddAttribute(647, "class", "mb side-to-side");
                    __builder2.AddAttribute(648, "placeholder", "Por ejemplo el timbre no funciona...");
                    __builder2.AddAttribute(649, "Value", OrderState.Order.Comment);
                    __builder2.AddAttribute(650, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => OrderState.Order.Comment = __value, OrderState.Order.Comment)));
                    __builder2.AddAttribute(651, "ValueExpression", (Expression<Func<string>>)(() => OrderState.Order.Comment));
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(652, "\r\n                ");
                    __builder2.OpenElement(653, "div");
                    __builder2.AddAttribute(654, "class", "modal-footer");
                    // Same first-match rule as the cart footer, without the zero-subtotal case:
                    // empty order, then below the event minimum, otherwise the consent options and
                    // pay buttons.
                    if (OrderState.Order.OrderLines.Any() is false)
                    {
                        __builder2.OpenElement(655, "button");
                        __builder2.AddAttribute(656, "class", "pay-button");
                        __builder2.AddAttribute(657, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseCartDialog()));
                        __builder2.AddMarkupContent(658, "\r\n                            Tienes que pedir algo para continuar\r\n                            ");
                        __builder2.AddMarkupContent(659, "<span style=\"color: tomato;\"><i class=\"fas fa-window-close\"></i></span>");
                        __builder2.CloseElement();
                    }
                    else if (IsBelowEventMinimum)
                    {
                        __builder2.OpenElement(660, "button");
                        __builder2.AddAttribute(661, "class", "pay-button");
                        __builder2.AddAttribute(662, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseCartDialog()));
                        __builder2.AddMarkupContent(663, "\r\n                            Pedido mínimo ");
                        __builder2.AddContent(664, restaurantScheduleEventResponseSelected.MinAmount.ToStringWithCurrency());
                        __builder2.AddMarkupContent(665, "\r\n                            ");
                        __builder2.AddMarkupContent(666, "<span style=\"color: tomato;\"><i class=\"fas fa-window-close\"></i></span>");
                        __builder2.CloseElement();
                    }
                    else
                    {
                        __builder2.OpenElement(667, "label");
                        __builder2.AddAttribute(668, "class", "communication-check-container");
                        __builder2.AddMarkupContent(669, "\r\n                            Quiero recibir comunicaciones, ofertas y promociones de este restaurante.\r\n                            ");
                        __builder2.OpenElement(670, "input");
                        __builder2.AddAttribute(671, "type", "checkbox");
                        // Marketing consent checkbox bound to ComercialContactAcepted with the
                        // same manual binding as the coupon field, on checked instead of value.
                        __builder2.AddAttribute(672, "checked", Microsoft.AspNetCore.Components.BindConverter.FormatValue(OrderState.Order.ComercialContactAcepted));
                        __builder2.AddAttribute(673, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => OrderState.Order.ComercialContactAcepted = __value, OrderState.Order.ComercialContactAcepted));
                        __builder2.SetUpdatesAttributeName("checked");
                        __builder2.CloseElement();
                        __builder2.AddMarkupContent(674, "\r\n                            <span class=\"communication-checkmark\"></span>");
                        __builder2.CloseElement();
                        // With IsRedsys, the customer ticks a policy checkbox bound to
                        // IsPolicyCheck. Without it, a plain notice is shown further down instead.
                        if (IsRedsys)
                        {
                            __builder2.OpenElement(675, "label");
                            __builder2.AddAttribute(676, "class", "communication-check-container");
                            __builder2.AddMarkupContent(677, "\r\n                                ** He leído y acepto los ");
                            __builder2.OpenElement(678, "a");
                            __builder2.AddAttribute(679, "href", "events#");
                            // The policy links all use href "events#" and open their dialogs
                            // through OpenTermsConditions, OpenPrivacyPolitics and
                            // OpenCookiesPolicy.
                            __builder2.AddAttribute(680, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OpenTermsConditions));
                            __builder2.AddMarkupContent(681, "términos y condiciones");
                            __builder2.CloseElement();
                            __builder2.AddMarkupContent(682, ", así como la ");
                            __builder2.OpenElement(683, "a");
                            __builder2.AddAttribute(684, "href", "events#");
                            __builder2.AddAttribute(685, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OpenPrivacyPolitics));
                            __builder2.AddMarkupContent(686, "política de privacidad");
                            __builder2.CloseElement();
                            __builder2.AddContent(687, " y la ");
                            __builder2.OpenElement(688, "a");
                            __builder2.AddAttribute(689, "href", "events#");
                            __builder2.AddAttribute(690, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OpenCookiesPolicy));
                            __builder2.AddMarkupContent(691, "política de cookies");
                            __builder2.CloseElement();
                            __builder2.AddMarkupContent(692, ".\r\n                                ");
                            __builder2.OpenElement(693, "input");
                            __builder2.AddAttribute(694, "type", "checkbox");
                            __builder2.AddAttribute(695, "checked", Microsoft.AspNetCore.Components.BindConverter.FormatValue(IsPolicyCheck));
                            __builder2.AddAttribute(696, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => IsPolicyCheck = __value, IsPolicyCheck));
                            __builder2.SetUpdatesAttributeName("checked");
                            __builder2.CloseElement();
                            __builder2.AddMarkupContent(697, "\r\n                                <span class=\"communication-checkmark\"></span>");
                            __builder2.CloseElement();
                        }
                        // Both payment buttons appear when cash is enabled for the chosen method
                        // and card payment for it is not disabled. Delivery with
                        // EnablePayCashInDelivery true and DisablePayCreditCardInDelivery true
                        // falls to the cash-only branch, and with cash disabled it falls to the
                        // card-only Siguiente. InLocal matches neither test and always gets
                        // Siguiente.
                        if ((OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery && restaurantConfigResponse.EnablePayCashInDelivery && restaurantConfigResponse.DisablePayCreditCardInDelivery is false) ||
                            (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.TakeAway && restaurantConfigResponse.EnablePayCashInTakeAway && restaurantConfigResponse.DisablePayCreditCardInTakeAway is false))
                        {
                            __builder2.OpenElement(698, "button");
                            __builder2.AddAttribute(699, "type", "submit");
                            __builder2.AddAttribute(700, "class", "pay-button");
                            // The click only records the pay method. Since the button is of type
                            // submit, the browser's submit follows the click and the EditForm
                            // decides whether HandleValidSubmit runs, so the method is already set
                            // when that handler reads it.
                            __builder2.AddAttribute(701, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () =>
                            {
                                OrderState.Order.PayMethodSelected = PayMethodsEnum.PayNowWithCard;
                            }));
                            __builder2.AddMarkupContent(702, "\r\n                                Pagar ahora\r\n                                ");
                            __builder2.AddMarkupContent(703, "<span style=\"color: tomato;\"><i class=\"fa fa-mobile\"></i></span>");
                            __builder2.CloseElement();
                            __builder2.AddMarkupContent(704, "  <hr>\r\n                            ");
                            __builder2.OpenElement(705, "button");
                            __builder2.AddAttribute(706, "type", "submit");
                            __builder2.AddAttribute(707, "class", "pay-button");
                            __builder2.AddAttribute(708, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () =>
                            {
                                OrderState.Order.PayMethodSelected = PayMethodsEnum.CashPayment;
                            }));
                            __builder2.AddMarkupContent(709, "\r\n                                Pagar en la entrega\r\n                                ");
                            __builder2.AddMarkupContent(710, "<span style=\"color: tomato;\"><i class=\"fa fa-money-bill\"></i> <i class=\"fa fa-credit-card\"></i></span>");
                            __builder2.CloseElement();
                        }
                        else if ((OrderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery && restaurantConfigResponse.EnablePayCashInDelivery) ||
                            (OrderState.Order.DeliveryMethodSelected == DeliveryMethods.TakeAway && restaurantConfigResponse.EnablePayCashInTakeAway))
                        {
                            __builder2.OpenElement(711, "button");
                            __builder2.AddAttribute(712, "type", "submit");
                            __builder2.AddAttribute(713, "class", "pay-button");
                            __builder2.AddAttribute(714, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () =>
                            {
                                OrderState.Order.PayMethodSelected = PayMethodsEnum.CashPayment;
                            }));
                            __builder2.AddContent(715, "Pagar en la entrega");
                            __builder2.CloseElement();
                        }
                        else
                        {
                            __builder2.OpenElement(716, "button");
                            __builder2.AddAttribute(717, "type", "submit");
                            __builder2.AddAttribute(718, "class", "pay-button");
                            __builder2.AddAttribute(719, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () =>
                            {
                                OrderState.Order.PayMethodSelected = PayMethodsEnum.PayNowWithCard;
                            }));
                            __builder2.AddContent(720, "Siguiente");
                            __builder2.CloseElement();
                        }
                        // Shown instead of the policy checkbox when IsRedsys is false.
                        if (IsRedsys is false)
                        {
                            __builder2.OpenElement(721, "p");
                            __builder2.AddAttribute(722, "class", "privacy-container");
                            __builder2.AddContent(723, "Al continuar, aceptas nuestros ");
                            __builder2.OpenElement(724, "a");
                            __builder2.AddAttribute(725, "href", "events#");
                            __builder2.AddAttribute(726, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OpenTermsConditions));
                            __builder2.AddMarkupContent(727, "términos y condiciones");
                            __builder2.CloseElement();
                            __builder2.AddContent(728, ". Por favor, lee nuestra ");
                            __builder2.OpenElement(729, "a");
                            __builder2.AddAttribute(730, "href", "events#");
                            __builder2.AddAttribute(731, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OpenPrivacyPolitics));
                            __builder2.AddMarkupContent(732, "política de privacidad");
                            __builder2.CloseElement();
                            __builder2.AddContent(733, " y ");
                            __builder2.OpenElement(734, "a");
                            __builder2.AddAttribute(735, "href", "events#");
                            __builder2.AddAttribute(736, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OpenCookiesPolicy));
                            __builder2.AddMarkupContent(737, "nuestra política de cookies");
                            __builder2.CloseElement();
                            __builder2.AddContent(738, ".");
                            __builder2.CloseElement();
                        }
                    }
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                }));
                __builder.CloseComponent();
            }
            // Shorter completion form with only mail, marked optional, and comment, followed by
            // payment buttons chosen from the local payment settings.
            if (ShowPaySelected)
            {
                __builder.OpenComponent<EditForm>(739);
                __builder.AddAttribute(740, "Model", OrderState.Order);
                __builder.AddAttribute(741, "OnValidSubmit", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.EditContext>(this, HandleValidSubmit));
                __builder.AddAttribute(742, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder2) => {
                    __builder2.OpenElement(743, "div");
                    __builder2.AddAttribute(744, "id", "modal-wrapper");
                    __builder2.AddAttribute(745, "class", "active");
                    __builder2.OpenElement(746, "div");
                    __builder2.AddAttribute(747, "id", "customer-data");
                    __builder2.AddAttribute(748, "class", "modal cart active");
                    // Same captured field as in the customer data form.
                    __builder2.OpenComponent<FluentValidationValidator>(749);
                    __builder2.AddComponentReferenceCapture(750, (__value) => {
                        _fluentValidationValidator = (FluentValidationValidator)__value;
                    });
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(751, "\r\n\r\n                ");
                    __builder2.OpenElement(752, "div");
                    __builder2.AddAttribute(753, "class", "modal-body");
                    __builder2.OpenElement(754, "div");
                    __builder2.AddAttribute(755, "class", "close-button");
                    __builder2.AddAttribute(756, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseShowPaySelectedDialog()));
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(757, "\r\n                    ");
                    __builder2.AddMarkupContent(758, "<h4 class=\"mb\">TERMINANDO PEDIDO...</h4>\r\n                    ");
                    __builder2.AddMarkupContent(759, "<h2 class=\"mb\">Correo electrónico</h2>\r\n                    ");
                    __builder2.OpenComponent<ValidationMessage<string>>(760);
                    __builder2.AddAttribute(761, "For", (Expression<Func<string>>)(() => OrderState.Order.Mail));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(762, "\r\n                    ");
                    __builder2.OpenComponent<InputText>(763);
                    __builder2.AddAttribute(764, "id", "Mail");
                    __builder2.AddAttribute(765, "name", "email");
                    // The mail lock works as in the customer data form.
                    __builder2.AddAttribute(766, "disabled", _disableEmailInput);
                    __builder2.AddAttribute(767, "class", "mb side-to-side");
                    __builder2.AddAttribute(768, "placeholder", "Opcional");
                    __builder2.AddAttribute(769, "Value", OrderState.Order.Mail);
                    __builder2.AddAttribute(770, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => OrderState.Order.Mail = __value, OrderState.Order.Mail)));
                    __builder2.AddAttribute(771, "ValueExpression", (Expression<Func<string>>)(() => OrderState.Order.Mail));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(772, "\r\n                    ");
                    __builder2.AddMarkupContent(773, "<h2 class=\"mb\">Comentario</h2>\r\n                    ");
                    __builder2.OpenComponent<InputTextArea>(774);
                    __builder2.AddAttribute(775, "class", "mb side-to-side");
                    __builder2.AddAttribute(776, "placeholder", "Por ejemplo quitar algo...");
                    __builder2.AddAttribute(777, "Value", OrderState.Order.Comment);
                    __builder2.AddAttribute(778, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => OrderState.Order.Comment = __value, OrderState.Order.Comment)));
                    __builder2.AddAttribute(779, "ValueExpression", (Expression<Func<string>>)(() => OrderState.Order.Comment));
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(780, "\r\n                ");
                    __builder2.OpenElement(781, "div");
                    __builder2.AddAttribute(782, "class", "modal-footer");
                    // The policy checkbox is shown only with IsRedsys, as in the customer data
                    // form.
                    if (IsRedsys)
                    {
                        __builder2.OpenElement(783, "label");
                        __builder2.AddAttribute(784, "class", "communication-check-container");
                        __builder2.AddMarkupContent(785, "\r\n                            ** He leído y acepto los ");
                        __builder2.OpenElement(786, "a");
                        __builder2.AddAttribute(787, "href", "events#");
                        __builder2.AddAttribute(788, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OpenTermsConditions));
                        __builder2.AddMarkupContent(789, "términos y condiciones");
                        __builder2.CloseElement();
                        __builder2.AddMarkupContent(790, ", así como la ");
                        __builder2.OpenElement(791, "a");
                        __builder2.AddAttribute(792, "href", "events#");
                        __builder2.AddAttribute(793, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OpenPrivacyPolitics));
                        __builder2.AddMarkupContent(794, "política de privacidad");
                        __builder2.CloseElement();
                        __builder2.AddContent(795, " y la ");
                        __builder2.OpenElement(796, "a");
                        __builder2.AddAttribute(797, "href", "events#");
                        __builder2.AddAttribute(798, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OpenCookiesPolicy));
                        __builder2.AddMarkupContent(799, "política de cookies");
                        __builder2.CloseElement();
                        __builder2.AddMarkupContent(800, ".\r\n                            ");
                        __builder2.OpenElement(801, "input");
                        __builder2.AddAttribute(802, "type", "checkbox");
                        __builder2.AddAttribute(803, "checked", Microsoft.AspNetCore.Components.BindConverter.FormatValue(IsPolicyCheck));
                        __builder2.AddAttribute(804, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => IsPolicyCheck = __value, IsPolicyCheck));
                        __builder2.SetUpdatesAttributeName("checked");
                        __builder2.CloseElement();
                        __builder2.AddMarkupContent(805, "\r\n                            <span class=\"communication-checkmark\"></span>");
                        __builder2.CloseElement();
                    }
                    // Both buttons appear only when local card payment and cash are both allowed.
                    // Otherwise one button shows: the card one whenever cash is disabled.
                    if (restaurantConfigResponse.DisablePayCreditCardInLocal is false && restaurantConfigResponse.DisablePayCash is false)
                    {
                        __builder2.OpenElement(806, "button");
                        __builder2.AddAttribute(807, "type", "submit");
                        __builder2.AddAttribute(808, "class", "pay-button");
                        __builder2.AddAttribute(809, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () =>
                        {
                            OrderState.Order.PayMethodSelected = PayMethodsEnum.PayNowWithCard;
                        }));
                        __builder2.AddMarkupContent(810, "\r\n                            Pagar ahora\r\n                            ");
                        __builder2.AddMarkupContent(811, "<span style=\"color: tomato;\"><i class=\"fa fa-mobile\"></i></span>");
                        __builder2.CloseElement();
                        __builder2.AddMarkupContent(812, "  <hr style=\"border-color: transparent;\">\r\n                        ");
                        __builder2.OpenElement(813, "button");
                        __builder2.AddAttribute(814, "type", "submit");
                        __builder2.AddAttribute(815, "class", "pay-button");
                        __builder2.AddAttribute(816, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () =>
                        {
                            OrderState.Order.PayMethodSelected = PayMethodsEnum.CashPayment;
                        }));
                        __builder2.AddMarkupContent(817, "\r\n                            Pagar después\r\n                            ");
                        __builder2.AddMarkupContent(818, "<span style=\"color: tomato;\"><i class=\"fa fa-money-bill\"></i> <i class=\"fa fa-credit-card\"></i></span>");
                        __builder2.CloseElement();
                    }
                    else if (restaurantConfigResponse.DisablePayCash)
                    {
                        __builder2.OpenElement(819, "button");
                        __builder2.AddAttribute(820, "type", "submit");
                        __builder2.AddAttribute(821, "class", "pay-button");
                        __builder2.AddAttribute(822, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () =>
                        {
                            OrderState.Order.PayMethodSelected = PayMethodsEnum.PayNowWithCard;
                        }));
                        __builder2.AddMarkupContent(823, "\r\n                            Pagar\r\n                            ");
                        __builder2.AddMarkupContent(824, "<span style=\"color: tomato;\"><i class=\"fa fa-mobile\"></i></span>");
                        __builder2.CloseElement();
                    }
                    else if (restaurantConfigResponse.DisablePayCreditCardInLocal)
                    {
                        __builder2.OpenElement(825, "button");
                        __builder2.AddAttribute(826, "type", "submit");
                        __builder2.AddAttribute(827, "class", "pay-button");
                        __builder2.AddAttribute(828, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () =>
                        {
                            OrderState.Order.PayMethodSelected = PayMethodsEnum.CashPayment;
                        }));
                        __builder2.AddMarkupContent(829, "\r\n                            Enviar pedido\r\n                            ");
                        __builder2.AddMarkupContent(830, "<span style=\"color: tomato;\"><i class=\"fa fa-paper-plane\"></i></span>");
                        __builder2.CloseElement();
                    }
                    if (IsRedsys is false)
                    {
                        __builder2.OpenElement(831, "p");
                        __builder2.AddAttribute(832, "class", "privacy-container");
                        __builder2.AddContent(833, "Al continuar, aceptas nuestros ");
                        __builder2.OpenElement(834, "a");
                        __builder2.AddAttribute(835, "href", "events#");
                        __builder2.AddAttribute(836, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OpenTermsConditions));
                        __builder2.AddMarkupContent(837, "términos y condiciones");
                        __builder2.CloseElement();
                        __builder2.AddContent(838, ". Por favor, lee nuestra ");
                        __builder2.OpenElement(839, "a");
                        __builder2.AddAttribute(840, "href", "events#");
                        __builder2.AddAttribute(841, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OpenPrivacyPolitics));
                        __builder2.AddMarkupContent(842, "política de privacidad");
                        __builder2.CloseElement();
                        __builder2.AddContent(843, " y ");
                        __builder2.OpenElement(844, "a");
                        __builder2.AddAttribute(845, "href", "events#");
                        __builder2.AddAttribute(846, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OpenCookiesPolicy));
                        __builder2.AddMarkupContent(847, "nuestra política de cookies");
                        __builder2.CloseElement();
                        __builder2.AddContent(848, ".");
                        __builder2.CloseElement();
                    }
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                }));
                __builder.CloseComponent();
            }
            // Asks how a pay-later order will be paid. The two buttons pass PaymentTypeEnum.Cash
            // or PaymentTypeEnum.DataPhone to SetDelayedPaymentMethod.
            if (SelectDelayedPaymentMethod)
            {
                __builder.OpenElement(849, "div");
                __builder.AddAttribute(850, "id", "modal-wrapper");
                __builder.AddAttribute(851, "class", "active");
                __builder.OpenElement(852, "div");
                __builder.AddAttribute(853, "id", "delayed-payment");
                __builder.AddAttribute(854, "class", "modal cart active");
                __builder.OpenElement(855, "div");
                __builder.AddAttribute(856, "class", "modal-body");
                __builder.OpenElement(857, "div");
                __builder.AddAttribute(858, "class", "close-button");
                // Closing calls CloseSelectDelayedPaymentMethod without picking a payment type.
                __builder.AddAttribute(859, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseSelectDelayedPaymentMethod()));
                __builder.CloseElement();
                __builder.AddMarkupContent(860, "\r\n                ");
                __builder.AddMarkupContent(861, "<h2>¿Vas a pagar en efectivo o con tarjeta?</h2>");
                __builder.CloseElement();
                __builder.AddMarkupContent(862, "\r\n            ");
                __builder.OpenElement(863, "div");
                __builder.AddAttribute(864, "class", "modal-footer");
                __builder.OpenElement(865, "button");
                __builder.AddAttribute(866, "class", "pay-button");
                __builder.AddAttribute(867, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SetDelayedPaymentMethod(PaymentTypeEnum.Cash)));
                __builder.AddMarkupContent(868, "\r\n                    Pagar en efectivo\r\n                    ");
                __builder.AddMarkupContent(869, "<span style=\"color: tomato;\"><i class=\"fa fa-money-bill\"></i></span>");
                __builder.CloseElement();
                __builder.AddMarkupContent(870, "\r\n                <hr style=\"border-color: transparent;\">\r\n                ");
                __builder.OpenElement(871, "button");
                __builder.AddAttribute(872, "class", "pay-button");
                __builder.AddAttribute(873, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SetDelayedPaymentMethod(PaymentTypeEnum.DataPhone)));
                __builder.AddMarkupContent(874, "\r\n                    Pagar con tarjeta\r\n                    ");
                __builder.AddMarkupContent(875, "<span style=\"color: tomato;\"><i class=\"fa fa-credit-card\"></i></span>");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Confirmation before removing a line. The question reads orderLineViewToDelete.Name
            // without a null check, so that field must be set whenever SureDelete is true.
            if (SureDelete)
            {
                __builder.OpenElement(876, "div");
                __builder.AddAttribute(877, "id", "modal-wrapper");
                __builder.AddAttribute(878, "class", "active");
                __builder.OpenElement(879, "div");
                __builder.AddAttribute(880, "id", "choose-service");
                __builder.AddAttribute(881, "class", "modal active");
                __builder.OpenElement(882, "div");
                __builder.AddAttribute(883, "class", "modal-body");
                __builder.OpenElement(884, "div");
                __builder.AddAttribute(885, "class", "close-button");
                __builder.AddAttribute(886, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseSureDelete()));
                __builder.CloseElement();
                __builder.AddMarkupContent(887, "\r\n                ");
                __builder.OpenElement(888, "h3");
                __builder.AddAttribute(889, "class", "mb");
                __builder.AddContent(890, "¿Estás seguro de que quieres quitar " + orderLineViewToDelete.Name + "?");
                __builder.CloseElement();
                __builder.AddMarkupContent(891, "\r\n                ");
                __builder.OpenElement(892, "div");
                __builder.OpenElement(893, "button");
                // Sí calls RemoveFromOrder; No and the close button both call CloseSureDelete.
                __builder.AddAttribute(894, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => RemoveFromOrder()));
                __builder.AddMarkupContent(895, "Sí");
                __builder.CloseElement();
                __builder.AddMarkupContent(896, "\r\n                    ");
                __builder.OpenElement(897, "button");
                __builder.AddAttribute(898, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseSureDelete()));
                __builder.AddContent(899, "No");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Policy dialogs are separate components, each closed through its own Close callback.
            // They come after the forms in document order.
            if (ShowPrivacyPolitics)
            {
                __builder.OpenComponent<PrivatePolicy>(900);
                __builder.AddAttribute(901, "Close", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ClosePrivacyPolitics));
                __builder.CloseComponent();
            }
            if (ShowTermsConditions)
            {
                __builder.OpenComponent<TermsAndConditions>(902);
                __builder.AddAttribute(903, "Close", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, CloseTermsConditions));
                __builder.CloseComponent();
            }
            if (ShowCookiesPolicy)
            {
                __builder.OpenComponent<CookiesPolicy>(904);
                __builder.AddAttribute(905, "Close", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, CloseCookiesPolicy));
                __builder.CloseComponent();
            }
            // The bank gateway's form, which GoRedsys submits once PayStripe has filled it.
            __builder.OpenElement(906, "div");
            // Hidden wrapper, so the form and its inputs are never shown.
            __builder.AddAttribute(907, "style", "display: none;");
            __builder.OpenElement(908, "form");
            __builder.AddAttribute(909, "name", "frm");
            __builder.AddAttribute(910, "id", "frmRedsys");
            // Before request is set, the null-conditional yields null, and Blazor leaves out an
            // attribute whose value is null. The form then has no action and the hidden fields
            // have no value until a render after request is assigned.
            __builder.AddAttribute(911, "action", request?.ConnectionUrl);
            __builder.AddAttribute(912, "method", "POST");
            __builder.OpenElement(913, "input");
            __builder.AddAttribute(914, "type", "hidden");
            __builder.AddAttribute(915, "name", "Ds_SignatureVersion");
            // The three hidden inputs carry the signature version, merchant parameters and
            // signature under the names Ds_SignatureVersion, Ds_MerchantParameters and
            // Ds_Signature. Those names are the field names sent in the POST.
            __builder.AddAttribute(916, "value", request?.Ds_SignatureVersion);
            __builder.CloseElement();
            __builder.OpenElement(917, "input");
            __builder.AddAttribute(918, "type", "hidden");
            __builder.AddAttribute(919, "name", "Ds_MerchantParameters");
            __builder.AddAttribute(920, "value", request?.Ds_MerchantParameters);
            __builder.CloseElement();
            __builder.OpenElement(921, "input");
            __builder.AddAttribute(922, "type", "hidden");
            __builder.AddAttribute(923, "name", "Ds_Signature");
            __builder.AddAttribute(924, "value", request?.Ds_Signature);
            __builder.CloseElement();
            // Hidden submit input inside the form.
            __builder.AddMarkupContent(925, "<input type=\"submit\" value=\"Enviar\" style=\"display: none;\">");
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
