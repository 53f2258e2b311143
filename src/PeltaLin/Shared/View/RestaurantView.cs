/*
 * The restaurant's phone and postal address, each as a plain string with no formatting or checks.
 */
namespace PeltaLin.Shared.View;

/// <summary>
/// The restaurant's contact data.
/// </summary>
public class RestaurantView
{
    public string Phone { get; set; }
    public string Street { get; set; }
    public string PostalCode { get; set; }
    public string Town { get; set; }
    public string Province { get; set; }
    public string Pais { get; set; }
}
