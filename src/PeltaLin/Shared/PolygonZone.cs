using System.Text.Json;

namespace PeltaLin.Shared;

/// <summary>
/// A delivery zone drawn on the map, with its minimum, shipping and free-from amounts.
/// </summary>
public class PolygonZone
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int Priority { get; set; }
    public decimal MinAmount { get; set; }
    public decimal FreeFrom { get; set; }
    public decimal DeliveryCost { get; set; }
    public string Warning { get; set; }
    public List<DeliveryConfigurationRule> PolygonZoneConfigurationRules { get; set; }
    public string Polygons { get; set; }

    /// <summary>
    /// The zone's outlines, read from Polygons: a JSON list of paths, each a list of points.
    /// </summary>
    public List<List<LatLng>> GetPolygons()
    {
        return string.IsNullOrEmpty(Polygons) ? new() : JsonSerializer.Deserialize<List<List<LatLng>>>(Polygons, new JsonSerializerOptions(JsonSerializerDefaults.Web));
    }
}
