/*
 * Turns an item's base price into display text through the shared currency-formatting extension.
 */
namespace PeltaLin.Client.Helper;

public static class ItemHelper 
{
    public static string GetFormattedBasePrice(decimal BasePrice)
    {
        return BasePrice.ToStringWithCurrency();
    }
}
