/*
 * Books tables through the Reservations page and the reservation API, and checks both the manage
 * page and the backend's stored bookings. Each page test finds a dinner day at its own offset,
 * picks time, party size and area with Pick, fills the contact form and submits it. Book posts
 * straight to the API, either to fill seats or to get a reservation to manage. Deposit bookings
 * hand over to the card or bank gateway through a JavaScript call. The tests follow that call with
 * the gateway's pay endpoint, or check that it happens only once the terms checkbox is ticked.
 */
using System.Net.Http.Json;
using Bunit;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using PeltaLin.Backend;
using PeltaLin.Client;
using PeltaLin.Client.Helper;
using PeltaLin.Client.Pages;
using PeltaLin.Shared;

namespace PeltaLin.Tests;

/// <summary>
/// Table reservations: booking with and without a deposit, viewing and cancelling. Each test books
/// on its own day, as the backend's bookings are shared by the class.
/// </summary>
public class ReservationTests : IClassFixture<ShopFactory>
{
    private readonly ShopFactory _factory;

    public ReservationTests(ShopFactory factory)
    {
        _factory = factory;
    }

    /// <summary>The first day from daysOn days on with the seed's dinner shift (Tuesday to Saturday).</summary>
    internal static async Task<DateTime> DinnerDay(ShopPage page, int daysOn)
    {
        var time = page.Get<RestaurantTimeService>();
        // UpdateIANA is awaited before Now is read, so the day is counted from the restaurant's
        // current time.
        await time.UpdateIANA();
        // Any seven days in a row hold a day that is neither Sunday nor Monday, so First always
        // finds one. The result lies within two days of daysOn, and the offsets ReservationTests
        // passes are 7 apart, so no two of its tests get the same day.
        return Enumerable.Range(daysOn, 7).Select(d => time.Now.Date.AddDays(d)).First(d => d.DayOfWeek is not (DayOfWeek.Sunday or DayOfWeek.Monday));
    }

    /// <summary>
    /// Opens /Reservations on the day.
    /// </summary>
    internal static IRenderedComponent<Reservations> Open(ShopPage page, DateTime day)
    {
        var cut = page.Render<Reservations>();
        // The date input is waited for, up to ten seconds, before the day is set in yyyy-MM-dd
        // form.
        cut.WaitForElement("#txtStartDate", TimeSpan.FromSeconds(10)).Change(day.ToString("yyyy-MM-dd"));
        return cut;
    }

    /// <summary>Clicks the time, size or area buttons with these texts, in turn.</summary>
    internal static void Pick(IRenderedComponent<Reservations> cut, params string[] texts)
    {
        foreach (var text in texts)
            cut.Click("label.button-grid", l => l.TextContent == text);
    }

    /// <summary>
    /// Button text is trimmed before the exact match.
    /// </summary>
    internal static void Click<T>(IRenderedComponent<T> cut, string text) where T : IComponent => cut.Click("button", b => b.TextContent.Trim() == text);

    /// <summary>Clicks the form's button with this text, which submits the form, as a browser does.</summary>
    private static void Submit(IRenderedComponent<Reservations> cut, string text)
    {
        Click(cut, text);
        cut.Find("form").Submit();
    }

    internal static void FillContact(IRenderedComponent<Reservations> cut)
    {
        cut.Find("#ReservationName").Change("Ana Pérez");
        cut.Find("#ReservationPhone").Change("600 123 456");
        cut.Find("#ReservationMail").Change("ana@example.com");
    }

    /// <summary>The last segment of the address the page goes to, once it is under path.</summary>
    private static string NavigatedTo<T>(ShopPage page, IRenderedComponent<T> cut, string path) where T : IComponent
    {
        var nav = page.Services.GetRequiredService<NavigationManager>();
        // Case is ignored, as the pages are checked under both /managereservation/ and
        // /ManageReservation/.
        cut.WaitForAssertion(() => Assert.Contains(path, nav.Uri, StringComparison.OrdinalIgnoreCase));
        // Returns everything after the last slash, here the reservation guid.
        return nav.Uri[(nav.Uri.LastIndexOf('/') + 1)..];
    }

    [Fact]
    public async Task CashBookingAsksForTheContactDataAndEndsOnItsManagePage()
    {
        using var page = new ShopPage(_factory);
        var day = await DinnerDay(page, 2);
        // A time picked on another day is cleared when the day changes.
        var cut = Open(page, day.AddDays(7));
        Pick(cut, "13:30");
        // Changing to the dinner day clears the 13:30 picked on the day a week later.
        cut.Find("#txtStartDate").Change(day.ToString("yyyy-MM-dd"));
        Pick(cut, "4", "Salón");
        // With no time picked, Siguiente stays disabled.
        Assert.True(cut.FindAll("button").Single(b => b.TextContent.Trim() == "Siguiente").HasAttribute("disabled"));
        Pick(cut, "13:30");
        Click(cut, "Siguiente");

        Submit(cut, "Reservar");
        // Submitting with empty contact fields shows the name and phone messages instead of
        // booking.
        Assert.Contains("Introduce tu nombre", cut.Markup);
        Assert.Contains("Introduce tu número de teléfono", cut.Markup);
        FillContact(cut);
        Submit(cut, "Reservar");

        var guid = NavigatedTo(page, cut, "/managereservation/");
        var stored = page.Get<BackendStore>().Reservations.Single(r => r.Guid == guid).Reservation;
        // The booking is stored as 13:30 on the day, 4 diners, area 2 (shown as Salón) and cash.
        Assert.Equal((day.AddHours(13.5), 4, 2, PayMethodsEnum.CashPayment), (stored.ReservationDate, stored.DinerNum, stored.SaleCenterId.Value, stored.PayMethodSelected));
        var manage = page.Render<ManageReservation>(p => p.Add(m => m.ReservationGuid, guid));
        manage.WaitForAssertion(() => Assert.Contains("Ana Pérez", manage.Markup));
        Assert.Contains("4 comensales - Salón", manage.Markup);
        Assert.Contains("Cancelar reserva", manage.Markup);
    }

    [Fact]
    public async Task DepositBookingIsPaidAtTheCardCheckoutAndCannotThenBeCancelledByTheGuest()
    {
        using var page = new ShopPage(_factory);
        var day = await DinnerDay(page, 9);
        var cut = Open(page, day);
        Pick(cut, "20:30", "6", "Terraza");
        // 6 diners on the Terraza at 20:30 ask for a deposit of 10,00 € each, 60,00 € in all.
        Assert.Contains("Esta reserva requiere una fianza de 10,00 € por comensal", cut.Markup);
        Click(cut, "Siguiente");
        Assert.Contains("60,00 €", cut.Markup);
        FillContact(cut);
        Submit(cut, "Pagar con tarjeta");

        cut.WaitForAssertion(() => Assert.Single(page.JSInterop.Invocations["striperedirect"]));
        // The card payment hands over through exactly one striperedirect call, whose first
        // argument is the session id.
        var sessionId = (string)page.JSInterop.Invocations["striperedirect"][0].Arguments[0];
        var paid = await page.Get<HttpClientHelper>().GetClient().PostAsync($"payment-gateway/checkout/{sessionId}/pay", null);
        // Paying redirects to the reservations' loading page, which goes on to the booking's
        // manage page.
        Assert.EndsWith("/LoadingReservations/" + sessionId, paid.Headers.Location.ToString());
        var loading = page.Render<LoadingReservations>(p => p.Add(l => l.CHECKOUT_SESSION_ID, sessionId));
        var guid = NavigatedTo(page, loading, "/ManageReservation/");

        var manage = page.Render<ManageReservation>(p => p.Add(m => m.ReservationGuid, guid));
        manage.WaitForAssertion(() => Assert.Contains("Pago online", manage.Markup));
        Assert.Contains("60,00 €", manage.Markup);
        Assert.Contains("Para cancelar o modificar tu reserva ponte en contacto con nosotros.", manage.Markup);
        // Once a deposit is paid online, the guest is told to get in touch and is offered no
        // cancel button.
        Assert.DoesNotContain("Cancelar reserva", manage.Markup);
    }

    private static async Task<string> Book(ShopPage page, DateTime time, int diners, int saleCenterId)
    {
        // Posts a cash booking straight to the reservation API without going through the page. The
        // answer is read as InitiateCashpaymentResponse, whose orderGuid holds the reservation
        // guid.
        var response = await page.Get<HttpClientHelper>().GetClient().PostAsJsonAsync("api/reservation/InitiateCashpayment", new ReservationView
        {
            Name = "Luis", PhoneNumber = "600000000", Mail = "luis@example.com", DinerNum = diners, SaleCenterId = saleCenterId,
            ReservationDate = time, PayMethodSelected = PayMethodsEnum.CashPayment
        });
        return (await response.Content.ReadFromJsonAsync<PeltaLin.Shared.Responses.InitiateCashpaymentResponse>()).orderGuid;
    }

    [Fact]
    public async Task GuestSeesTheBookingAndCancelsIt()
    {
        using var page = new ShopPage(_factory);
        var guid = await Book(page, (await DinnerDay(page, 16)).AddHours(14), 3, 2);

        var manage = page.Render<ManageReservation>(p => p.Add(m => m.ReservationGuid, guid));
        manage.WaitForAssertion(() => Assert.Contains("Recuerda, ¡te contactaremos para confirmar tu reserva!", manage.Markup));
        Assert.Contains("3 comensales - Salón", manage.Markup);
        // The first click opens the confirmation. The second, on a button with the same text,
        // cancels the booking.
        Click(manage, "Cancelar reserva");
        Assert.Contains("¿Quieres cancelar tu reserva?", manage.Markup);
        Click(manage, "Cancelar reserva");

        manage.WaitForAssertion(() => Assert.Contains("Tu reserva ha sido cancelada", manage.Markup));
        Assert.DoesNotContain("Cancelar reserva", manage.Markup);
        // The backend's stored copy is marked Cancelled as well.
        Assert.Equal(ReservationStatus.Cancelled, page.Get<BackendStore>().Reservations.Single(r => r.Guid == guid).Reservation.Status);
    }

    [Fact]
    public async Task AFailedCancelLeavesThePromptUp()
    {
        using var page = new ShopPage(_factory);
        var guid = await Book(page, (await DinnerDay(page, 37)).AddHours(14), 2, 2);
        var manage = page.Render<ManageReservation>(p => p.Add(m => m.ReservationGuid, guid));
        manage.WaitForAssertion(() => Assert.Contains("Cancelar reserva", manage.Markup));
        Click(manage, "Cancelar reserva");
        // The connection to the backend is gone.
        page.Get<HttpClientHelper>().Dispose();
        // The confirming click's request can't reach the backend, so the prompt is expected to
        // stay up.
        Click(manage, "Cancelar reserva");

        manage.WaitForAssertion(() => Assert.Contains("¿Quieres cancelar tu reserva?", manage.Markup));
    }

    [Fact]
    public async Task UnknownReservationIsNotFound()
    {
        using var page = new ShopPage(_factory);
        // A fresh random guid matches no booking.
        var manage = page.Render<ManageReservation>(p => p.Add(m => m.ReservationGuid, Guid.NewGuid().ToString()));
        manage.WaitForAssertion(() => Assert.Contains("¡Algo salió mal! No podemos encontrar tu reserva.", manage.Markup));
    }

    [Fact]
    public async Task BookedSeatsLowerWhatTheNextGuestIsOfferedUntilTheAreaIsFull()
    {
        using var page = new ShopPage(_factory);
        var day = await DinnerDay(page, 23);
        // 5 seats in area 1 at 21:00 are taken before the page opens.
        await Book(page, day.AddHours(21), 5, 1);

        var cut = Open(page, day);
        Pick(cut, "21:00", "4");
        // For 4 diners, one area has 3 seats left and the other has 20. The Terraza, with too few,
        // can't be chosen.
        Assert.Contains("quedan 3 libres", cut.Markup);
        Assert.Contains("quedan 20 libres", cut.Markup);
        Assert.True(cut.FindAll("label.button-grid").Single(l => l.TextContent == "Terraza").QuerySelector("input").HasAttribute("disabled"));

        // 3 more seats fill that area. Setting the date again makes the page load the seats anew.
        await Book(page, day.AddHours(21), 3, 1);
        cut.Find("#txtStartDate").Change(day.ToString("yyyy-MM-dd"));
        Pick(cut, "21:00", "1");
        // The full area shows COMPLETO and stays disabled even for one diner.
        Assert.Contains("COMPLETO", cut.Markup);
        Assert.True(cut.FindAll("label.button-grid").Single(l => l.TextContent == "Terraza").QuerySelector("input").HasAttribute("disabled"));
    }

    [Fact]
    public async Task DepositIsAskedFromTheThresholdOnAndDroppedForASmallerGroup()
    {
        using var page = new ShopPage(_factory);
        var cut = Open(page, await DinnerDay(page, 30));
        Pick(cut, "22:00", "5", "Salón");
        // 5 diners in the Salón at 22:00 are asked for no deposit and end on Reservar.
        Assert.DoesNotContain("fianza", cut.Markup);
        Click(cut, "Siguiente");
        Assert.DoesNotContain("Precio de la fianza", cut.Markup);
        Assert.Contains("Reservar", cut.Markup);

        // The back button returns to the time, size and area choices.
        cut.Click(".reservation-back-button", _ => true);
        Pick(cut, "6", "Salón");
        Click(cut, "Siguiente");
        Assert.Contains("Precio de la fianza", cut.Markup);
        // 6 diners reach the deposit: 6 × 10,00 € = 60,00 €.
        Assert.Contains("60,00 €", cut.Markup);

        cut.Click(".reservation-back-button", _ => true);
        // Going back to 2 diners drops the deposit again.
        Pick(cut, "2", "Salón");
        Click(cut, "Siguiente");
        Assert.DoesNotContain("Precio de la fianza", cut.Markup);
        Assert.Contains("Reservar", cut.Markup);
    }
}

/// <summary>
/// A deposit paid through the bank gateway (Redsys-like), whose terms must be accepted first.
/// </summary>
public class RedsysReservationTests : IClassFixture<RedsysShopFactory>
{
    private readonly RedsysShopFactory _factory;

    public RedsysReservationTests(RedsysShopFactory factory)
    {
        _factory = factory;
    }

    /// <summary>
    /// Uses the same party, area and day offset as the card deposit test, on a backend started with
    /// the bank gateway.
    /// </summary>
    [Fact]
    public async Task DepositIsPaidOnlyOnceTheTermsAreAccepted()
    {
        using var page = new ShopPage(_factory);
        var cut = ReservationTests.Open(page, await ReservationTests.DinnerDay(page, 9));
        ReservationTests.Pick(cut, "20:30", "6", "Terraza");
        ReservationTests.Click(cut, "Siguiente");
        ReservationTests.FillContact(cut);
        // A click on a submit button submits its form, as in a browser; the task ends with the submit.
        await Pay(cut);
        // Without the accepted terms, the page makes no GoRedsys call.
        Assert.Empty(page.JSInterop.Invocations["GoRedsys"]);

        // The terms box is the last checkbox on the page.
        cut.FindAll("input[type=checkbox]").Last().Change(true);
        await Pay(cut);
        cut.WaitForAssertion(() => page.JSInterop.VerifyInvoke("GoRedsys"));
    }

    /// <summary>
    /// Exactly one Pagar con tarjeta button must be on the page, or Single throws.
    /// </summary>
    private static Task Pay(IRenderedComponent<Reservations> cut) =>
        cut.FindAll("button").Single(b => b.TextContent.Trim() == "Pagar con tarjeta").ClickAsync(new());
}
