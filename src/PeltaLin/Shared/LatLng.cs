namespace PeltaLin.Shared;

/// <summary>
/// A point on the map.
/// </summary>
public class LatLng
{
    public decimal Lat { get; set; }
    public decimal Lng { get; set; }
}
