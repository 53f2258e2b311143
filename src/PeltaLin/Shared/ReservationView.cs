/*
 * Holds one reservation with no logic beyond PhoneTrim. SaleCenterId is nullable, so a reservation
 * may name no area, and SaleCenterName is a separate string rather than one looked up from the id.
 */
namespace PeltaLin.Shared;

/// <summary>
/// A table reservation.
/// </summary>
public class ReservationView
{
    public string Name { get; set; }
    public string PhoneNumber { get; set; }
    public string Mail { get; set; }
    public string Comments { get; set; }
    public bool ComercialContactAcepted { get; set; }
    public int DinerNum { get; set; }
    public int? SaleCenterId { get; set; }
    public string SaleCenterName { get; set; }
    public DateTime ReservationDate { get; set; }
    /// <summary>
    /// A plain stored amount; nothing here derives it from a reservation time's fee or the diner
    /// count.
    /// </summary>
    public decimal Fee { get; set; }
    public PayMethodsEnum PayMethodSelected { get; set; }
    public PaymentTypeEnum PaymentTypeEnum { get; set; }
    public ReservationStatus Status { get; set; }
    public string CancelMessage { get; set; }

    /// <summary>
    /// The phone without spaces, as the validation checks it.
    /// </summary>
    public string PhoneTrim => PhoneNumber?.Replace(" ", "");
}
