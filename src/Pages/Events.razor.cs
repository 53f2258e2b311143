/*
 * Holds the state of the page routed at /events: a public bool flag for each dialog or panel it
 * can show, plus private state for coupons, the signed-in user's claims and email, saved client
 * addresses, polygon zones, Google Maps address autocomplete and a Redsys request.
 */
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text.Json;
using Blazored.FluentValidation;
using Blazored.LocalStorage;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json.Linq;
using NodaTime;
using PeltaLin.Client.Pages.Components;
using PeltaLin.Client.Validators;
using PeltaLin.Shared;
using PeltaLin.Shared.ShopClient;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Components.Authorization;
using PeltaLin.Client.Shared;


namespace PeltaLin.Client.Pages
{
    [Route("/events")]
    public partial class Events : ComponentBase
    {
        /// <summary>
        /// These flags are plain public fields, not parameters or properties, so assigning one
        /// raises no change notification and schedules no render by itself.
        /// </summary>
        public bool ShowConfigureOrderDialog;
        public bool ShowEventSelectDialog;
        public bool ShowExtraDialog;
        public bool ShowCartDialog;
        public bool ShowTimeDialog;
        public bool ShowPostalCodeDialog;
        public bool ShowSaleLocationDialog;
        public bool ShowCustomerData;
        public bool ShowPaySelected;
        public bool ShowNumberDiners;
        public bool ShowPrivacyPolitics;

        public bool ShowTermsConditions;
        public bool ShowCookiesPolicy;

        /// <summary>
        /// The backend's client, taken from HttpClientHelper when the page starts.
        /// </summary>
        private HttpClient client;
        /// <summary>
        /// Everything from here on is private, so only this partial class sees it.
        /// </summary>
        private bool _showAddressAutocomplete;
        private GoogleMapAutocomplete _googleMapAutocomplete;
        private string couponMessage;
        public bool ShowNoStripeWarningDialog;

        public bool SelectDelayedPaymentMethod;
        public bool SureDelete;
        private ToppingManager toppingManager;
        private FluentValidationValidator _fluentValidationValidator;
        private bool couponNotValid;
        private bool IsMultibrand;
        private string searchInput;
        private string _userEmail;
        private bool _disableEmailInput;
        private List<ClientAddress> _clientAddresses;
        private ClaimsPrincipal user;
        private ClientAddress _selectedAddress;
        /// <summary>
        /// Polygon mode, its zones and the chosen zone are kept together with the autocomplete
        /// address and the place error message.
        /// </summary>
        private bool _isPolygonMode;
        private List<PolygonZone> _polygonZones;
        private GoogleMapAutocomplete.PlaceAddress _autoCompleteAddress;
        private PolygonZone _selectedPolygonZone;
        private string _placeErrorMsg;
        /// <summary>
        /// These three fields have no access modifier, which makes them private in C#.
        /// </summary>
        bool IsRedsys;
        bool IsPolicyCheck;
        RedsysRequest request;
    }
}
