namespace PeltaLin.Shared.View;

/// <summary>
/// The shop's head data: page title, description, icon and keywords.
/// </summary>
public class RestaurantsMetaDataView
{
    public string Title { get; set; }
    public string Description { get; set; }
    public string Favicon { get; set; }
    public string Keyword { get; set; }
}
