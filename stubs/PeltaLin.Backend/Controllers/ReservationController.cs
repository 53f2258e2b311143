// Stand-in for the restaurant platform's backend: table reservations, kept in memory.
using Microsoft.AspNetCore.Mvc;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;

namespace PeltaLin.Backend.Controllers;

[ApiController]
[Route("api/Reservation")]
public class ReservationController : ControllerBase
{
    private readonly BackendStore _store;

    public ReservationController(BackendStore store)
    {
        _store = store;
    }

    private Seed Seed => _store.Seed;

    [HttpGet("GetConfig")]
    public IActionResult GetConfig() => Ok(Seed.ReservationConfig);

    [HttpGet("GetSaleCenters")]
    public IActionResult GetSaleCenters() => Ok(Seed.SaleCenters);

    /// <summary>
    /// One entry per shift of the date's weekday, with its times still to come and the seats of
    /// each area that stored reservations already take.
    /// </summary>
    [HttpGet("GetScheduleReservation/{date}")]
    public List<ReservationDayResponse> GetScheduleReservation(DateTime date)
    {
        var now = _store.Now;
        return Seed.ReservationShifts.Where(s => s.Weekdays.Contains((int)date.DayOfWeek))
            .OrderBy(s => s.StartTimeHour).ThenBy(s => s.StartTimeMinutes)
            .Select(shift => new ReservationDayResponse { ReservationTimeList = Times(shift, date.Date).Where(t => t > now).Select(time => new ReservationTime
            {
                Name = shift.Name,
                HourDateTime = time,
                ReservationFee = shift.ReservationFee,
                StartingDinersToFee = shift.StartingDinersToFee,
                ReservationTimeConfigList = shift.Areas.Select(a => new ReservationTimeConfig { SaleCenterId = a.SaleCenterId, MaxDinerNum = a.MaxDinerNum, ReservedDinersInSaleCenter = Booked(time, a.SaleCenterId) }).ToList()
            }).ToList() }).ToList();
    }

    private IEnumerable<DateTime> Times(SeedReservationShift shift, DateTime date)
    {
        var end = date.AddHours(shift.EndTimeHour).AddMinutes(shift.EndTimeMinutes);
        for (var time = date.AddHours(shift.StartTimeHour).AddMinutes(shift.StartTimeMinutes); time <= end; time = time.AddMinutes(Seed.ReservationSlotMinutes))
            yield return time;
    }

    private int Booked(DateTime time, int saleCenterId)
    {
        lock (_store.Reservations)
            return _store.Reservations.Where(r => !r.AwaitingPayment && r.Reservation.Status != ReservationStatus.Cancelled
                && r.Reservation.ReservationDate == time && r.Reservation.SaleCenterId == saleCenterId).Sum(r => r.Reservation.DinerNum);
    }

    /// <summary>
    /// Books a table paid at the restaurant, if any.
    /// </summary>
    [HttpPost("InitiateCashpayment")]
    public InitiateCashpaymentResponse InitiateCashpayment(ReservationView reservation)
    {
        var stored = Store(reservation, false);
        return stored == null ? new InitiateCashpaymentResponse { HasErrors = true } : new InitiateCashpaymentResponse { orderGuid = stored.Guid };
    }

    /// <summary>
    /// Books a table with a deposit, which waits for its payment at the gateway in use. Cancelling
    /// the payment sends the guest back to the booking page.
    /// </summary>
    [HttpPost("initiatepayment")]
    public InitiatepaymentResponse Initiatepayment(ReservationView reservation)
    {
        var stored = reservation.Fee > 0 ? Store(reservation, true) : null;
        if (stored == null)
            return new InitiatepaymentResponse { HasErrors = true };
        var host = $"{Request.Scheme}://{Request.Host}";
        return _store.Payments.Start(new PaymentSession
        {
            Reference = stored.Guid,
            Amount = reservation.Fee,
            Description = $"Fianza de la reserva en {Seed.RestaurantName}",
            SuccessUrl = host + "/LoadingReservations/{CHECKOUT_SESSION_ID}",
            ReturnUrl = $"{host}/ReservationsRedsys/{stored.Guid}",
            CancelUrl = host + "/Reservations"
        }, Seed.RedsysEnabled, host);
    }

    /// <summary>
    /// Confirms the reservation of a paid card checkout session and gives its guid.
    /// </summary>
    [HttpGet("ConfirmPay/{sessionId}")]
    public IActionResult ConfirmPay(string sessionId)
    {
        var session = _store.Payments.Find(sessionId);
        return session?.Paid == true && Paid(session) ? Content(session.Reference, "text/plain") : NotFound();
    }

    /// <summary>
    /// Confirms the reservation that the bank gateway's signed answer says is paid.
    /// </summary>
    [HttpPost("ConfirmPayRedsysInternalCall")]
    public IActionResult ConfirmPayRedsysInternalCall(RedsysRequest answer)
    {
        var session = _store.Payments.PaidSession(answer);
        return session != null && Paid(session) ? Ok() : BadRequest();
    }

    private bool Paid(PaymentSession session)
    {
        var stored = Find(session.Reference);
        if (stored == null)
            return false;
        stored.AwaitingPayment = false;
        stored.Reservation.PayMethodSelected = PayMethodsEnum.PayNowWithCard;
        return true;
    }

    /// <summary>
    /// The reservation, or JSON null when there is none with that guid.
    /// </summary>
    [HttpGet("GetReservationByGuid/{guid}")]
    public IActionResult GetReservationByGuid(string guid)
    {
        var stored = Find(guid);
        return stored == null || stored.AwaitingPayment ? Content("null", "application/json") : Ok(stored.Reservation);
    }

    /// <summary>
    /// Cancels a pending or confirmed reservation that was not paid online.
    /// </summary>
    [HttpGet("CancelReservation/{guid}")]
    public IActionResult CancelReservation(string guid)
    {
        var reservation = Find(guid)?.Reservation;
        if (reservation != null && reservation.Status is ReservationStatus.Pending or ReservationStatus.Confirmed
            && reservation.PayMethodSelected != PayMethodsEnum.PayNowWithCard)
            reservation.Status = ReservationStatus.Cancelled;
        return Ok();
    }

    private StoredReservation Find(string guid)
    {
        lock (_store.Reservations)
            return _store.Reservations.FirstOrDefault(r => r.Guid == guid);
    }

    /// <summary>
    /// Keeps the reservation when it is for a time offered that day and its area still has the
    /// seats; otherwise null.
    /// </summary>
    private StoredReservation Store(ReservationView reservation, bool awaitingPayment)
    {
        lock (_store.Reservations)
        {
            var time = GetScheduleReservation(reservation.ReservationDate).SelectMany(d => d.ReservationTimeList).FirstOrDefault(t => t.HourDateTime == reservation.ReservationDate);
            var area = time?.ReservationTimeConfigList.FirstOrDefault(c => c.SaleCenterId == reservation.SaleCenterId);
            if (time == null || reservation.DinerNum <= 0 || area?.ReservedDinersInSaleCenter + reservation.DinerNum > area?.MaxDinerNum)
                return null;
            reservation.Status = ReservationStatus.Pending;
            reservation.SaleCenterName = Seed.SaleCenters.FirstOrDefault(c => c.Id == reservation.SaleCenterId)?.Name;
            reservation.Mail ??= "";
            reservation.Comments ??= "";
            var stored = new StoredReservation { Guid = Guid.NewGuid().ToString(), Reservation = reservation, AwaitingPayment = awaitingPayment };
            _store.Reservations.Add(stored);
            return stored;
        }
    }
}
