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
using PeltaLin.Client.Helper;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.View;
using System;
using System.Net.Http.Json;
using System.Text.Json;
using System.Web;

namespace PeltaLin.Client.Pages;

public partial class Index
{
}
