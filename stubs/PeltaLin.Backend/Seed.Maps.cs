// Stand-in for the restaurant platform's backend: the addresses that the Google Maps stand-in's
// autocomplete suggests.
namespace PeltaLin.Backend;

public partial class Seed
{
    public List<SeedMapAddress> MapAddresses { get; set; } = new();
}

/// <summary>An address the map knows, with its components and its point; a street without a number has none.</summary>
public class SeedMapAddress
{
    public string Route { get; set; }
    public string StreetNumber { get; set; }
    public string Locality { get; set; }
    public string PostalCode { get; set; }
    public decimal Lat { get; set; }
    public decimal Lng { get; set; }
}
