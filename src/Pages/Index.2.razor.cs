using Blazored.FluentValidation;
using Blazored.LocalStorage;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using NodaTime;
using NodaTime.TimeZones;
using PeltaLin.Client.Auth;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Repository;
using PeltaLin.Client.Services.GeoCoder;
using PeltaLin.Client.Services.RestaurantTime;
using PeltaLin.Shared;
using PeltaLin.Shared.BusinessData;
using PeltaLin.Shared.CalculateOrder;
using PeltaLin.Shared.GeoCoder;
using PeltaLin.Shared.Payments;
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.RestaurantConfigResponses;
using PeltaLin.Shared.RestaurantScheduleDayConfigResponses;
using PeltaLin.Shared.ShopClient.OrderResponses;
using PeltaLin.Shared.View;
using System;
using System.Net.Http.Json;
using System.Text.Json;
using System.Web;

namespace PeltaLin.Client.Pages;

public partial class Index
{
}
