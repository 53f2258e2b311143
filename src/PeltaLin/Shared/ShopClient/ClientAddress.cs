/*
 * A saved customer address with contact data and coordinates, and a way to copy it so that edits
 * to the copy leave the original alone.
 */
using System.Text.Json;
using PeltaLin.Shared;

namespace PeltaLin.Shared.ShopClient;

/// <summary>
/// An address a signed-in customer keeps.
/// </summary>
public class ClientAddress
{
    public int Id { get; set; }
    public string AddressAlia { get; set; }
    public string ContactName { get; set; }
    public string Phone { get; set; }
    public string Line1 { get; set; }
    public string Line2 { get; set; }
    public string Town { get; set; }
    public string PostalCode { get; set; }
    public LatLng Coordinates { get; set; }

    /// <summary>
    /// Serializes to JSON and back, so the copy's Coordinates is a separate object too; only
    /// properties the serializer writes and reads are carried over.
    /// </summary>
    public ClientAddress CloneWithJson()
    {
        return JsonSerializer.Deserialize<ClientAddress>(JsonSerializer.Serialize(this));
    }
}
