// Stand-in for the restaurant platform's backend: companies delivered to through their own link,
// and the restaurant's own link for its staff.
using PeltaLin.Shared.ShopClient;

namespace PeltaLin.Backend;

public partial class Seed
{
    /// <summary>The guid of the link through which the restaurant's staff order for a customer.</summary>
    public string RestaurantGuid { get; set; }
    public List<SeedBusinessData> BusinessData { get; set; } = new();
}

/// <summary>A company with the guid of its link.</summary>
public class SeedBusinessData : BusinessData
{
    public string Guid { get; set; }
}
