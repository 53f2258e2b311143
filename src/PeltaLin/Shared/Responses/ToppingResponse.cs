/*
 * One topping's name, price, order and quantity, with diet labels and fourteen allergen flags, one
 * flag per allergen.
 */
namespace PeltaLin.Shared.Responses;

/// <summary>
/// A topping.
/// </summary>
public class ToppingResponse
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public int Order { get; set; }
    public decimal Price { get; set; }
    public bool IsDisable { get; set; }
    public int Quantity { get; set; }
    /// <summary>
    /// Diet labels such as GlutenFree are flags of their own, apart from the allergen flags;
    /// nothing here keeps GlutenFree and AllergenGluten consistent with each other.
    /// </summary>
    public bool Vegan { get; set; }
    public bool Spicy { get; set; }
    public bool GlutenFree { get; set; }
    public bool NoFructose { get; set; }
    public bool NoLactose { get; set; }
    public bool HalalFood { get; set; }
    public bool KosherFood { get; set; }
    public bool AllergenCelery { get; set; }
    public bool AllergenCrustaceans { get; set; }
    public bool AllergenEggs { get; set; }
    public bool AllergenFish { get; set; }
    public bool AllergenGluten { get; set; }
    public bool AllergenLupins { get; set; }
    public bool AllergenMilk { get; set; }
    public bool AllergenMollusks { get; set; }
    public bool AllergenMustard { get; set; }
    public bool AllergenNuts { get; set; }
    public bool AllergenPeanuts { get; set; }
    public bool AllergenSesame { get; set; }
    public bool AllergenSoya { get; set; }
    public bool AllergenSulphites { get; set; }
}
