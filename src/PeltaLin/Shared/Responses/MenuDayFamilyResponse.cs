/*
 * One menu family as served on a given weekday, with a hide switch for each sales channel, plus
 * the brands and items it groups.
 */
namespace PeltaLin.Shared.Responses;

/// <summary>
/// A family of a day's menu, for one weekday (0 is Sunday).
/// </summary>
public class MenuDayFamilyResponse
{
    public int Weekday { get; set; }
    public int Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public int Order { get; set; }
    public bool IsDisable { get; set; }
    public bool IsTPVExclusive { get; set; }
    public bool HideInDelivery { get; set; }
    public bool HideInTakeAway { get; set; }
    public bool HideInSaleLocation { get; set; }
    public bool HideInNormalShop { get; set; }
    public bool HideInDigitalMenu { get; set; }
    public bool HideInEvent { get; set; }
    /// <summary>
    /// Starts as an empty list, so code reading a fresh instance can loop over it without a null
    /// check; a setter can still replace it.
    /// </summary>
    public List<BrandResponse> Brands { get; set; } = new();
    public List<ItemResponse> Items { get; set; } = new();
}
