namespace PeltaLin.Shared;

/// <summary>
/// Whether the guest pays now online or later (on delivery, at pickup or at the table).
/// </summary>
public enum PayMethodsEnum
{
    PayNowWithCard,
    CashPayment
}
