// Stand-in for the restaurant platform's backend: the restaurant's website and digital menu data,
// and the brands it sells under when started with Backend:MultiBrand=true.
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.View;

namespace PeltaLin.Backend;

public partial class Seed
{
    public bool IsAdvancedPlan { get; set; }
    public bool ShowTranslateSelector { get; set; }
    public RestaurantView WebsiteRestaurantInfo { get; set; }
    public List<SeedBrand> MultiBrands { get; set; } = new();

    /// <summary>
    /// Makes the restaurant sell under its several brands: each brand gets the families (and day
    /// menu families) it names, and each of those families lists the brand.
    /// </summary>
    public void SellUnderBrands()
    {
        foreach (var brand in MultiBrands)
        {
            var tag = new BrandResponse { Id = brand.Id, Name = brand.Name };
            brand.Families = Families.Where(f => brand.FamilyIds.Contains(f.Id)).ToList();
            brand.MenuDayFamilies = MenuDayFamilies.Where(f => brand.FamilyIds.Contains(f.Id)).ToList();
            foreach (var family in brand.Families)
                family.Brands = family.Brands.Append(tag).ToList();
            foreach (var family in brand.MenuDayFamilies)
                family.Brands.Add(tag);
        }
        Brands = MultiBrands.Cast<BrandResponse>().ToList();
    }
}

/// <summary>A brand and the ids of the families it sells.</summary>
public class SeedBrand : BrandResponse
{
    public List<int> FamilyIds { get; set; } = new();
}
