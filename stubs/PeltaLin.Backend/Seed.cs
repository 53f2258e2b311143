// Stand-in for the restaurant platform's backend: the restaurant's data that it starts from.
using PeltaLin.Shared.View;

namespace PeltaLin.Backend;

/// <summary>
/// One restaurant, as read from seed.json.
/// </summary>
public class Seed
{
    public string TimeZone { get; set; }
    public string ThemeCss { get; set; }
    public List<RestaurantsMetaDataView> MetaData { get; set; } = new();
}
