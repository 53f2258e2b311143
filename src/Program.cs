using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using Blazored.LocalStorage;
using FluentValidation;
using Microsoft.AspNetCore.Components.Authorization;
using NodaTime;
using PeltaLin.Backend;
using PeltaLin.Client;
using PeltaLin.Client.Auth;
using PeltaLin.Client.Helper;
using PeltaLin.Server.Services;
using TaltaZa.Client.Areas.Accounts;

// The shop is Spanish: dates and week days are shown in Spanish.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo("es-ES");

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddRazorPages();
// The prerendered pages' persisted state (the whole menu on /Menu) comes back when the circuit starts.
builder.Services.AddServerSideBlazor().AddHubOptions(o => o.MaximumReceiveMessageSize = 1024 * 1024);
builder.Services.AddHttpContextAccessor();
builder.Services.AddHttpClient("TemplateClient");
builder.Services.AddSingleton<IClock>(SystemClock.Instance);
builder.Services.AddScoped<HttpClientHelper>();
builder.Services.AddScoped<OrderState>();
builder.Services.AddScoped<RestaurantTimeService>();
builder.Services.AddBlazoredLocalStorage();
builder.Services.AddAuthorizationCore();
builder.Services.AddScoped<AuthenticationStateProvider, TokenAuthenticationStateProvider>();
builder.Services.AddScoped<IAuthService, AuthService>();
builder.Services.AddSingleton<JwtSecurityTokenHandler>();
builder.Services.AddSingleton<JwtBearerValidationService>();
builder.Services.AddValidatorsFromAssemblyContaining<Program>();

// The restaurant platform's backend answers on this same host (stubs/PeltaLin.Backend).
builder.Services.AddSingleton<BackendStore>();
builder.Services.AddControllers().AddApplicationPart(typeof(BackendStore).Assembly);

var app = builder.Build();

app.MapStaticAssets();
app.UseRouting();
app.MapControllers();
app.MapBlazorHub();
app.MapFallbackToPage("/_Host");

app.Run();

public partial class Program { }
