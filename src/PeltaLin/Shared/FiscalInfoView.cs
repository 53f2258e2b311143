/*
 * Holds the restaurant's fiscal data as a property bag with no behavior: eleven string properties,
 * each settable and null until filled, so readers must handle a missing value such as an absent
 * URL or phone.
 */
namespace PeltaLin.Shared;

/// <summary>
/// The restaurant's legal and fiscal data.
/// </summary>
public class FiscalInfoView
{
    public string Taxname { get; set; }
    public string CIF { get; set; }
    public string FiscalAddress { get; set; }
    public string PostalCode { get; set; }
    public string Town { get; set; }
    public string Province { get; set; }
    public string Country { get; set; }
    public string Email { get; set; }
    public string CommercialName { get; set; }
    public string URL { get; set; }
    public string Phone { get; set; }
}
