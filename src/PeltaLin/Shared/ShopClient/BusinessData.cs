using TaltaZa.Shared.Abstract;

namespace PeltaLin.Shared.ShopClient;

/// <summary>
/// A company delivered to through its own link.
/// </summary>
public class BusinessData : IdEntity
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string Line1 { get; set; }
    public string Line2 { get; set; }
    public string Town { get; set; }
    public string PostalCode { get; set; }
    public string MailMessage { get; set; }
    public double? Latitude { get; set; }
    public double? Longitude { get; set; }
}
