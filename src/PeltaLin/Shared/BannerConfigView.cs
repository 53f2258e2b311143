namespace PeltaLin.Shared;

/// <summary>
/// A banner shown above the menu.
/// </summary>
public class BannerConfigView
{
    public string BannerCode { get; set; }
}
