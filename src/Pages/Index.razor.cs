/*
 * Holds the state of a Razor page component as fields only: show flags for dialogs and panels,
 * coupon messages, the signed-in user with saved addresses, delivery-zone and autocomplete data, a
 * business record, payment-provider switches and a payment request object. Reference fields
 * without an initializer start null, and bools start false.
 */
using Blazored.LocalStorage;
using Blazored.FluentValidation;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.JSInterop;
using NodaTime;
using PeltaLin.Shared;
using PeltaLin.Shared.ShopClient;
using System.Net.Http.Json;
using System.Xml.Serialization;
using PeltaLin.Client.Pages.Components;
using static PeltaLin.Client.Pages.Components.GoogleMapAutocomplete;
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;
using System.Web;
using Microsoft.Extensions.Configuration;

namespace PeltaLin.Client.Pages
{
    public partial class Index : ComponentBase
    {
        private bool _showAddressAutocomplete = false;
        /// <summary>
        /// Like every reference field here without an initializer, this starts null until something
        /// assigns it.
        /// </summary>
        private GoogleMapAutocomplete _googleMapAutocomplete;
        HttpClient client;
        string couponMessage = "";
        string couponErrorMessage = "";
        /// <summary>
        /// None of these flags has an initializer, so each starts false and the page opens with all
        /// of them off.
        /// </summary>
        public bool IsKitchenClosed;
        public bool ShowSchedule;
        public bool ShowConfigureOrderDialog;
        public bool ShowDaySelectDialog;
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
        public bool ShowNoStripeWarningDialog;
        public bool SureDelete;
        public bool ShowLoadOrder;
        public bool ShowSetSalesLocation;
        public bool SelectDelayedPaymentMethod;
        public bool ShowOrderRestaurant;
        public bool ShowSearchClientResult;

        /// <summary>
        /// Starts false, as do the private flags below; the explicit false initializers on some of
        /// them set the value bools already default to.
        /// </summary>
        public bool IsQRScan;
        private ToppingManager toppingManager;
        private FluentValidationValidator _fluentValidationValidator;
        private bool couponNotValid = false;
        private bool IsMultibrand = false;
        /// <summary>
        /// Starts as an empty string rather than null, as do the coupon messages above, while the
        /// address list and user below start null.
        /// </summary>
        private string _userEmail = "";
        private bool _disableEmailInput = false;
        private List<ClientAddress> _clientAddresses;
        private ClaimsPrincipal user;
        /// <summary>
        /// Null until the customer picks a saved address; a picked address fills and locks the
        /// customer's name, phone and address.
        /// </summary>
        private ClientAddress _selectedAddress;
        private string searchInput;
        private bool _isPolygonMode = false;
        /// <summary>
        /// Also null until assigned, like the selected zone below.
        /// </summary>
        private List<PolygonZone> _polygonZones;
        /// <summary>
        /// Null until an autocomplete result with a street number falls inside a zone, like the
        /// zone below.
        /// </summary>
        private GoogleMapAutocomplete.PlaceAddress _autoCompleteAddress;
        private PolygonZone _selectedPolygonZone;
        private string _placeErrorMsg;
        /// <summary>
        /// These three switches start false and are separate bools, with no shared field tying them
        /// together.
        /// </summary>
        bool IsRedsys;
        bool IsRedsysBizum;
        bool IsRedsysApplePay;
        private BusinessData _businessData;
        private bool IsPolicyCheck = false;
        /// <summary>
        /// Unlike the other reference fields, this request is created with the component, so it is
        /// not null when the component is constructed.
        /// </summary>
        private PeltaLin.Shared.RedsysRequest request = new PeltaLin.Shared.RedsysRequest();
    }
}
