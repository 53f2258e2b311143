/*
 * A menu family with its items and brands and no logic of its own. Items and Brands start as empty
 * collections rather than null. Its disable, exclusivity and hide flags are the same eight that
 * ItemResponse carries, but nothing here combines the two sets.
 */
namespace PeltaLin.Shared.Responses;

/// <summary>
/// A menu family and its items.
/// </summary>
public class FamilyResponse
{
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
    public IEnumerable<BrandResponse> Brands { get; set; } = new List<BrandResponse>();
    public List<ItemResponse> Items { get; set; } = new();
}
