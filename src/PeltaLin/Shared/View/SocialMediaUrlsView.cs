/*
 * One link for each social site, plus the web and map links, each a plain string that may be left
 * unset.
 */
namespace PeltaLin.Shared.View;

/// <summary>
/// The restaurant's social links.
/// </summary>
public class SocialMediaUrlsView
{
    public string InstagramUrl { get; set; }
    public string FaceBoookUrl { get; set; }
    public string TwitterUrl { get; set; }
    public string TripadvisorUrl { get; set; }
    public string WebUrl { get; set; }
    public string GoogleMaps { get; set; }
}
