namespace PeltaLin.Shared;

/// <summary>
/// How the payment is made: cash or card terminal when paying later, Bizum or Apple Pay when paying
/// online.
/// </summary>
public enum PaymentTypeEnum
{
    Cash,
    DataPhone,
    RedsysBizum,
    RedsysApplePay
}
