/*
 * A signed-in user's delivery-address page: it lists the user's addresses as cards and lets them
 * add, edit or delete them through the server's ClientAddress API. OnInitializedAsync loads the
 * restaurant config first. When that config has polygon zones enabled, it also loads the zones,
 * and adding or editing goes through an autocomplete dialog before the form. The place picked
 * there must have a street number and postal code and must fall inside one of the zones.
 * SetAutocompletePlace then copies it into the shared form model and opens the form. Each save,
 * update or delete ends by reloading the list with Refresh.
 */
using Blazored.FluentValidation;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Pages.Components;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.ShopClient;
using System.Globalization;
using System.Linq.Expressions;
using System.Net.Http.Json;
using System.Security.Claims;
using static PeltaLin.Client.Pages.Components.GoogleMapAutocomplete;

namespace PeltaLin.Client.Pages
{
    /// <summary>
    /// Only authenticated users reach this page, so the ClientAddress calls run for a signed-in
    /// user.
    /// </summary>
    [Authorize]
    [Route("/MyAddress")]
    public class MyAddress : ComponentBase
    {
        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private NavigationManager _navigationManager { get; set; }

        /// <summary>
        /// Every request in this component takes its HttpClient from GetClient() on this helper.
        /// </summary>
        [Inject]
        private HttpClientHelper _HttpClientHelper { get; set; }

        /// <summary>
        /// The addresses shown as cards. Refresh replaces the whole list after each change and
        /// never edits it in place.
        /// </summary>
        private List<ClientAddress> _clientAddresses = new();

        /// <summary>
        /// The single model shared by both dialogs. AddNewAddress and ShowEdit replace it,
        /// SetAutocompletePlace writes the chosen place into it, and the EditForm binds to it. An
        /// Id of 0 makes SubmitNewAddress POST it, and any other Id makes it PUT.
        /// </summary>
        private ClientAddress _newClientAddress = new();
        /// <summary>
        /// Shows the address form. It is set directly when polygon zones are off, or by
        /// SetAutocompletePlace after the autocomplete step.
        /// </summary>
        private bool _showAddNewAddress;

        /// <summary>
        /// The sequence numbers passed to the builder are fixed per source position, because
        /// Blazor's diffing matches frames by them. Calls inside loops reuse the same numbers on
        /// each pass.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "header");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "header-container");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "brand");
            // Clicking the brand block goes back to the site root.
            builder.AddAttribute(5, "onclick", new Action(() => _navigationManager.NavigateTo("/")));
            builder.AddMarkupContent(6, "<div class=\"brand-logo\"></div>\r\n            <span class=\"brand-name\"></span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(7, "\r\n\r\n");

            builder.OpenElement(8, "main");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "d--f jc--c fw--w margin--lr");
            builder.AddMarkupContent(11, "<div class=\"d--f fd--c jc--fs fb--0\"></div>\r\n    ");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "fg--1");
            builder.AddMarkupContent(14, "<h2>Dirección de entrega</h2>\r\n        ");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "d--f fd--c jc--c");

            // Each card's callbacks capture that iteration's own address variable. Update opens
            // that address for editing and Delete removes it by its Id.
            foreach (var address in _clientAddresses)
            {
                builder.OpenComponent<AddAddressCard>(17);
                builder.AddAttribute(18, "Update", EventCallback.Factory.Create(this, () => ShowEdit(address)));
                builder.AddAttribute(19, "Delete", EventCallback.Factory.Create(this, () => DeleteAddress(address.Id)));
                builder.AddAttribute(20, "ClientAddress", address);
                builder.CloseComponent();
                builder.AddMarkupContent(21, "\r\n                <hr>");
            }

            // One button opens whichever add dialog the config calls for.
            builder.OpenElement(22, "button");
            builder.AddAttribute(23, "onclick", new Action(AddNewAddress));
            builder.AddMarkupContent(24, "AÑADIR DIRECCIÓN");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Autocomplete dialog, used only in polygon-zone mode. It stays open until a valid
            // place is confirmed or the close button is clicked.
            if (_showAddressAutocomplete)
            {
                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "id", "modal-wrapper");
                builder.AddAttribute(27, "class", "active");
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "id", "choose-service");
                builder.AddAttribute(30, "class", "modal active");
                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "id", "address-autocomplete");
                builder.AddAttribute(33, "style", "display: flex;flex-direction: column;align-content: center;gap: 1rem");
                builder.AddAttribute(34, "class", "modal-body");
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "class", "close-button");
                builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseAddressAutocompleteDialog));
                builder.CloseElement();
                builder.AddMarkupContent(38, "\r\n                ");
                builder.AddMarkupContent(39, "<h3 class=\"mb\">Introduce tu dirección</h3>");

                // The preview appears only once AutocompletePlaceChanged has accepted a place
                // inside a zone.
                if (_autoCompleteAddress != null)
                {
                    // Invariant culture keeps '.' as the decimal separator. Under a Spanish
                    // culture 40.41 would format as "40,41", which would clash with the comma that
                    // separates latitude from longitude in the markers value.
                    var lat = _autoCompleteAddress.LatLng.Lat.ToString(CultureInfo.InvariantCulture);
                    var lng = _autoCompleteAddress.LatLng.Lng.ToString(CultureInfo.InvariantCulture);

                    builder.OpenElement(40, "img");
                    builder.AddAttribute(41, "alt", "Address Preview");
                    builder.AddAttribute(42, "src", $"https://maps.googleapis.com/maps/api/staticmap?style=feature:poi|element:labels|visibility:off&key=YOUR_GOOGLE_MAPS_API_KEY&markers=color:red%7C{lat},{lng}&size=480x360&scale=2&zoom=17&format=png&maptype=roadmap");
                    builder.CloseElement();
                }

                // The zones go in as Bounds, and the component reports picks through
                // OnPlaceChanged.
                builder.OpenComponent<GoogleMapAutocomplete>(43);
                builder.AddAttribute(44, "Bounds", _polygonZones);
                builder.AddAttribute(45, "OnPlaceChanged", EventCallback.Factory.Create<PlaceAddress>(this, AutocompletePlaceChanged));
                // The captured reference is what AutocompletePlaceChanged uses to test a point
                // against each zone. It is only set while this dialog is rendered.
                builder.AddComponentReferenceCapture(46, value => _googleMapAutocomplete = (GoogleMapAutocomplete)value);
                builder.CloseComponent();

                // Holds the reason the last pick was rejected, either a missing number or outside
                // every zone.
                if (_placeErrorMsg != null)
                {
                    builder.OpenElement(47, "h5");
                    builder.AddAttribute(48, "style", "color: orangered");
                    builder.AddContent(49, _placeErrorMsg);
                    builder.CloseElement();
                }

                // The Siguiente button appears only after a place has matched a zone. Clicking it
                // moves on to the form.
                if (_selectedPolygonZone != null)
                {
                    builder.OpenElement(50, "button");
                    builder.AddAttribute(51, "disabled", _selectedPolygonZone == null);
                    builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SetAutocompletePlace));
                    builder.AddContent(53, "Siguiente");
                    builder.CloseElement();
                }

                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Form dialog. OnValidSubmit fires only after the FluentValidation validator and the
            // built-in checks pass.
            if (_showAddNewAddress)
            {
                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "id", "modal-wrapper");
                builder.AddAttribute(56, "class", _showAddNewAddress ? "active" : "");
                builder.OpenElement(57, "div");
                builder.AddAttribute(58, "id", "new-address");
                builder.AddAttribute(59, "class", _showAddNewAddress ? "modal active" : "modal");
                builder.OpenComponent<EditForm>(60);
                builder.AddAttribute(61, "Model", _newClientAddress);
                builder.AddAttribute(62, "style", "text-align: left;");
                builder.AddAttribute(63, "class", "modal-body column-gap");
                builder.AddAttribute(64, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitNewAddress));
                builder.AddAttribute(65, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
                {
                    formBuilder.OpenElement(66, "div");
                    formBuilder.AddAttribute(67, "class", "close-button");
                    // Closing the form only hides it. The model and the autocomplete state stay as
                    // they were until the next AddNewAddress, ShowEdit or successful submit.
                    formBuilder.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _showAddNewAddress = false));
                    formBuilder.CloseElement();
                    formBuilder.AddMarkupContent(69, "\r\n                ");
                    formBuilder.OpenComponent<FluentValidationValidator>(70);
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(71, "\r\n                ");
                    formBuilder.OpenComponent<ValidationSummary>(72);
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(73, "\r\n                    ");

                    formBuilder.AddMarkupContent(74, "<label>\r\n                        Nombre de dirección:\r\n                    </label>\r\n                    ");
                    formBuilder.OpenComponent<InputText>(75);
                    formBuilder.AddAttribute(76, "Value", _newClientAddress.AddressAlia);
                    formBuilder.AddAttribute(77, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _newClientAddress.AddressAlia = value));
                    // InputText needs ValueExpression to tie the field to the model property for
                    // validation messages. It throws when rendered without one.
                    formBuilder.AddAttribute(78, "ValueExpression", (Expression<Func<string>>)(() => _newClientAddress.AddressAlia));
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(79, "\r\n                    ");

                    formBuilder.AddMarkupContent(80, "<label>\r\n                        Línea 1:\r\n                    </label>\r\n                    ");
                    formBuilder.OpenComponent<InputText>(81);
                    formBuilder.AddAttribute(82, "disabled", _autoCompleteAddress != null);
                    formBuilder.AddAttribute(83, "Value", _newClientAddress.Line1);
                    formBuilder.AddAttribute(84, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _newClientAddress.Line1 = value));
                    formBuilder.AddAttribute(85, "ValueExpression", (Expression<Func<string>>)(() => _newClientAddress.Line1));
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(86, "\r\n                    ");

                    formBuilder.AddMarkupContent(87, "<label>\r\n                        Línea 2:\r\n                    </label>\r\n                    ");
                    formBuilder.OpenComponent<InputText>(88);
                    formBuilder.AddAttribute(89, "Value", _newClientAddress.Line2);
                    formBuilder.AddAttribute(90, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _newClientAddress.Line2 = value));
                    formBuilder.AddAttribute(91, "ValueExpression", (Expression<Func<string>>)(() => _newClientAddress.Line2));
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(92, "\r\n                    ");

                    formBuilder.AddMarkupContent(93, "<label>\r\n                        Población:\r\n                    </label>\r\n                    ");
                    formBuilder.OpenComponent<InputText>(94);
                    formBuilder.AddAttribute(95, "disabled", _autoCompleteAddress != null);
                    formBuilder.AddAttribute(96, "Value", _newClientAddress.Town);
                    formBuilder.AddAttribute(97, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _newClientAddress.Town = value));
                    formBuilder.AddAttribute(98, "ValueExpression", (Expression<Func<string>>)(() => _newClientAddress.Town));
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(99, "\r\n                    ");

                    formBuilder.AddMarkupContent(100, "<label>\r\n                        Código Postal:\r\n                    </label>");
                    // In polygon-zone mode the postal code comes from the autocomplete, so it is a
                    // text box, locked after a pick. Otherwise the user picks one of the postal
                    // codes listed in the restaurant config.
                    if (_restaurantConfigResponse.IsPolygonZoneEnabled)
                    {
                        formBuilder.OpenComponent<InputText>(101);
                        formBuilder.AddAttribute(102, "disabled", _autoCompleteAddress != null);
                        formBuilder.AddAttribute(103, "Value", _newClientAddress.PostalCode);
                        formBuilder.AddAttribute(104, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _newClientAddress.PostalCode = value));
                        formBuilder.AddAttribute(105, "ValueExpression", (Expression<Func<string>>)(() => _newClientAddress.PostalCode));
                        formBuilder.CloseComponent();
                    }
                    else
                    {
                        formBuilder.OpenElement(106, "select");
                        // Together with the onchange binder and SetUpdatesAttributeName, this does
                        // by hand what @bind does on a select: the chosen option writes
                        // PostalCode, and the renderer keeps the value attribute in sync.
                        formBuilder.AddAttribute(107, "value", BindConverter.FormatValue(_newClientAddress.PostalCode));
                        formBuilder.AddAttribute(108, "onchange", EventCallback.Factory.CreateBinder(this, new Action<string>(value => _newClientAddress.PostalCode = value), _newClientAddress.PostalCode));
                        formBuilder.SetUpdatesAttributeName("value");
                        // An empty first choice, so the select shows no code until one is chosen.
                        formBuilder.AddMarkupContent(109, "<option value=\"\"></option>");

                        // One option per configured postal code, each using the code as both value
                        // and label.
                        foreach (var postalCodeConfiguration in _restaurantConfigResponse.PostalCodeConfigurationResponse)
                        {
                            formBuilder.OpenElement(109, "option");
                            formBuilder.AddAttribute(110, "value", postalCodeConfiguration.PostalCode);
                            formBuilder.AddContent(111, postalCodeConfiguration.PostalCode);
                            formBuilder.CloseElement();
                        }

                        formBuilder.CloseElement();
                    }

                    formBuilder.AddMarkupContent(112, "<label>\r\n                        Nombre de contacto:\r\n                    </label>\r\n                    ");
                    formBuilder.OpenComponent<InputText>(113);
                    formBuilder.AddAttribute(114, "Value", _newClientAddress.ContactName);
                    formBuilder.AddAttribute(115, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _newClientAddress.ContactName = value));
                    formBuilder.AddAttribute(116, "ValueExpression", (Expression<Func<string>>)(() => _newClientAddress.ContactName));
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(117, "\r\n                    ");

                    formBuilder.AddMarkupContent(118, "<label>\r\n                        Teléfono:\r\n                    </label>\r\n                    ");
                    formBuilder.OpenComponent<InputText>(119);
                    formBuilder.AddAttribute(120, "Value", _newClientAddress.Phone);
                    formBuilder.AddAttribute(121, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _newClientAddress.Phone = value));
                    formBuilder.AddAttribute(122, "ValueExpression", (Expression<Func<string>>)(() => _newClientAddress.Phone));
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(123, "\r\n                ");

                    formBuilder.AddMarkupContent(124, "<button type=\"submit\">Guardar</button>");
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }

            // The style block is emitted as raw markup on every render, after the page content.
            builder.AddMarkupContent(125, ScopedStyles);
        }

        /// <summary>
        /// The order matters. The config decides whether zones are fetched, and both come before
        /// the address list. Until the first request completes, _restaurantConfigResponse is null,
        /// which is why AddNewAddress checks it.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            var client = _HttpClientHelper.GetClient();

            _restaurantConfigResponse = await client.GetFromJsonAsync<RestaurantConfigResponse>("Restaurant/GetRestaurantConfig");

            if (_restaurantConfigResponse.IsPolygonZoneEnabled)
            {
                client = _HttpClientHelper.GetClient();
                // Zones are loaded only in polygon-zone mode. When the mode is off, _polygonZones
                // stays null.
                _polygonZones = await client.GetFromJsonAsync<List<PolygonZone>>($"api/PolygonZone");
            }

            await Refresh();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// Invoked only by the form's OnValidSubmit. The model's Id chooses between creating and
        /// updating.
        /// </summary>
        public async Task SubmitNewAddress()
        {
            if (_newClientAddress.Id == 0)
            {
                var client = _HttpClientHelper.GetClient();

                // EnsureSuccessStatusCode throws on a non-success status, so the reset below is
                // skipped.
                var response = await client.PostAsJsonAsync("api/ClientAddress", _newClientAddress);
                response.EnsureSuccessStatusCode();
            }
            else
            {
                // Update already reloads the list on success. The Refresh at the end of this
                // method then loads it again.
                await Update(_newClientAddress.Id, _newClientAddress);
            }

            // This reset has to happen after a successful request. EnsureSuccessStatusCode throws
            // on a failed POST or PUT, and the dialog then stays open with its input intact.
            _showAddNewAddress = false;
            _newClientAddress = new ClientAddress();

            // Clears the autocomplete state so the next dialog opens without an old preview or
            // zone.
            _selectedPolygonZone = null;
            _autoCompleteAddress = null;
            _showAddressAutocomplete = false;

            await Refresh();
        }

        /// <summary>
        /// Replaces the list with the server's current addresses. The new list shows after the
        /// calling handler or lifecycle method finishes and Blazor re-renders.
        /// </summary>
        public async Task Refresh()
        {
            var client = _HttpClientHelper.GetClient();

            _clientAddresses = await client.GetFromJsonAsync<List<ClientAddress>>("api/ClientAddress");
        }

        public void AddNewAddress()
        {
            // The dialog to open depends on the config, so a click before it has loaded does nothing.
            if (_restaurantConfigResponse is null)
                return;
            // A fresh blank model, so nothing from an earlier edit carries over.
            _newClientAddress = new ClientAddress();

            // The config decides the first step: the zone-checked autocomplete, or straight to the
            // form.
            if (_restaurantConfigResponse.IsPolygonZoneEnabled)
            {
                _showAddressAutocomplete = true;
            }
            else
            {
                _showAddNewAddress = true;
            }
        }

        public async Task ShowEdit(ClientAddress address)
        {
            // The form model becomes the value returned by CloneWithJson, and its Id carries over.
            // That Id is what later sends the save down the PUT path.
            _newClientAddress = address.CloneWithJson();
            
            if (_restaurantConfigResponse.IsPolygonZoneEnabled)
            {
                _showAddressAutocomplete = true;
            }
            else
            {
                _showAddNewAddress = true;
            }
        }

        /// <summary>
        /// Like the POST path, a failed PUT throws before the list is reloaded.
        /// </summary>
        public async Task Update(int id, ClientAddress address)
        {
            HttpClient client = _HttpClientHelper.GetClient();

            // The id goes in the route and the full address in the JSON body.
            var response = await client.PutAsJsonAsync($"api/ClientAddress/{id}", address);
            response.EnsureSuccessStatusCode();

            await Refresh();
        }

        /// <summary>
        /// A failed delete throws at EnsureSuccessStatusCode, and the list is not reloaded.
        /// </summary>
        public async Task DeleteAddress(int id)
        {
            HttpClient client = _HttpClientHelper.GetClient();

            var response = await client.DeleteAsync($"api/ClientAddress/{id}");
            response.EnsureSuccessStatusCode();
            await Refresh();
        }

        /// <summary>
        /// Shows the autocomplete dialog. AddNewAddress and ShowEdit set it in zone mode;
        /// CloseAddressAutocompleteDialog, SetAutocompletePlace and a successful submit clear it.
        /// </summary>
        private bool _showAddressAutocomplete;
        private GoogleMapAutocomplete _googleMapAutocomplete;

        /// <summary>
        /// The last place that passed the checks in AutocompletePlaceChanged. It is null when no
        /// pick was made or the last pick was rejected.
        /// </summary>
        private PlaceAddress? _autoCompleteAddress;

        private List<PolygonZone>? _polygonZones;
        private string _placeErrorMsg;
        /// <summary>
        /// The zone that contained the accepted place. It is set together with
        /// _autoCompleteAddress, and both are cleared on each rejection.
        /// </summary>
        private PolygonZone? _selectedPolygonZone;
        private RestaurantConfigResponse _restaurantConfigResponse;

        /// <summary>
        /// Drops the accepted place, which hides the preview and unlocks the form fields, and
        /// closes the dialog without opening the form.
        /// </summary>
        private void CloseAddressAutocompleteDialog()
        {
            _autoCompleteAddress = null;

            _showAddressAutocomplete = false;
        }
        
        /// <summary>
        /// A place is accepted only when it has both a postal code and a street number and lies
        /// inside a loaded zone. Every rejection sets an error message and clears both the place
        /// and the zone.
        /// </summary>
        private async Task AutocompletePlaceChanged(PlaceAddress address)
        {
            // A place without a postal code or a street number, such as a street picked with no
            // house number, is rejected with a request for the number.
            if (address.PostalCode == null || address.StreetNumber == null)
            {
                _placeErrorMsg = $"Introduzca el número";

                _selectedPolygonZone = null;
                _autoCompleteAddress = null;

                return;
            }
            
            // Zones are checked one at a time in list order, each with its own awaited InPolygon
            // call, and the first match wins. For example, with zones A and B and a point inside
            // only B: A returns false, B returns true, so B is selected and the error is cleared.
            foreach (var polygonZone in _polygonZones)
            {
                if (await _googleMapAutocomplete.InPolygon(address.LatLng, polygonZone.GetPolygons()))
                {
                    _placeErrorMsg = null;

                    _selectedPolygonZone = polygonZone;
                    _autoCompleteAddress = address;

                    return;
                }
            }

            // Reached only when no zone contains the point.
            _placeErrorMsg = $"Dirección fuera de la zona";

            _selectedPolygonZone = null;
            _autoCompleteAddress = null;
        }

        /// <summary>
        /// Run by the Siguiente button. The guard makes a click do nothing unless both a place and
        /// its zone are set.
        /// </summary>
        private void SetAutocompletePlace()
        {
            if (_autoCompleteAddress == null || _selectedPolygonZone == null)
            {
                return;
            }

            var address = _autoCompleteAddress;

            // Builds the line as route, comma, number. For example, route "Calle Mayor" and number
            // "5" give "Calle Mayor, 5".
            _newClientAddress.Line1 = $"{address.Route}, {address.StreetNumber}";
            _newClientAddress.Town = address.Locality;
            _newClientAddress.PostalCode = address.PostalCode;
            // The coordinates are stored with the address along with the text fields.
            _newClientAddress.Coordinates = address.LatLng;

            // Swaps the dialogs so the form opens holding the copied place.
            _showAddressAutocomplete = false;
            _showAddNewAddress = true;
        }

        /// <summary>
        /// Flex-layout utility classes used by the page markup above. The d--f and d--if classes
        /// also add padding, a gap and a maximum width.
        /// </summary>
        private const string ScopedStyles = """
            <style scoped>
            /* Flexbox
            // ================================================== */
            .d--f  { 
            display: flex; 
            padding: 1rem;
            gap: 1rem;
            max-width: 74rem;
            }
            .d--if { 
            display: inline-flex;
            padding: 1rem;
            gap: 1rem;
            max-width: 74rem;
             }

            .margin--lr
            {
            margin-right: auto;
            margin-left: auto;
            }

            input[disabled] {
              filter: brightness(85%);
            }

            /* Flex direction */
            .fd--r  { flex-direction: row; } /* Default */
            .fd--rr { flex-direction: row-reverse; }
            .fd--c  { flex-direction: column; }
            .fd--cr { flex-direction: column-reverse; }


            /* Flex wrap */
            .fw--n  { flex-wrap: nowrap; } /* Default */
            .fw--w  { flex-wrap: wrap; }
            .fw--wr { flex-wrap: wrap-reverse; }


            /* Justify content */
            .jc--fe { justify-content: flex-end; }
            .jc--fs { justify-content: flex-start; } /* Default */
            .jc--c  { justify-content: center; }
            .jc--sa { justify-content: space-around; }
            .jc--sb { justify-content: space-between; }


            /* Align items */
            .ai--fs { align-items: flex-start; }
            .ai--c  { align-items: center; }
            .ai--fe { align-items: flex-end; }
            .ai--s  { align-items: stretch; } /* Default */
            .ai--b  { align-items: baseline; }


            /* Flex grow */
            .fg--0 { flex-grow: 0; } /* Default */
            .fg--1 { flex-grow: 1; }


            /* Flex shrink */
            .fs--0 { flex-shrink: 0; }
            .fs--1 { flex-shrink: 1; } /* Default */


            /* Flex basis */
            .fb--a { flex-basis: auto; } /* Default */
            .fb--0 { flex-basis: 0; }


            /* Align self */
            .as--a  { align-self: auto; } /* Default */
            .as--fs { align-self: flex-start; }
            .as--c  { align-self: center; }
            .as--fe { align-self: flex-end; }
            .as--s  { align-self: stretch; }
            .as--b  { align-self: baseline }

            </style>
            """;
    }
}
