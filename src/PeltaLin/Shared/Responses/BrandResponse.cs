namespace PeltaLin.Shared.Responses;

/// <summary>
/// A brand of a restaurant that sells under several, with its families.
/// </summary>
public class BrandResponse
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string Color { get; set; }
    public string Logo { get; set; }
    public string BrandCSS { get; set; }
    public IEnumerable<FamilyResponse> Families { get; set; } = new List<FamilyResponse>();
    public IEnumerable<MenuDayFamilyResponse> MenuDayFamilies { get; set; } = new List<MenuDayFamilyResponse>();
}
