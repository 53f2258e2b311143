using System.Globalization;

namespace PeltaLin;

public static class DecimalExtensions
{
    private static readonly CultureInfo Spanish = CultureInfo.GetCultureInfo("es-ES");

    /// <summary>
    /// Formats an amount as euros in Spanish style, for example "12,50 €".
    /// </summary>
    public static string ToStringWithCurrency(this decimal value)
    {
        return value.ToString("C", Spanish);
    }
}
