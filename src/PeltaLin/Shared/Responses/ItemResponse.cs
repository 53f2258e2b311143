/*
 * Describes a menu product: its base price and per-service variations, its visibility flags, diet
 * and allergen flags, and its topping groups. GetPriceByDeliveryMethods is the only logic; it
 * picks the variation of the chosen service and adds it to BasePrice, with no rounding.
 */
using PeltaLin.Shared;

namespace PeltaLin.Shared.Responses;

/// <summary>
/// A product of the menu.
/// </summary>
public class ItemResponse
{
    public int Id { get; set; }
    public int FamilyId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public int Order { get; set; }
    public decimal BasePrice { get; set; }
    /// <summary>
    /// The variations are added to BasePrice, so a negative one lowers the price; for example,
    /// BasePrice 10 with TakeAwayPriceVariation -1.5 gives 8.5 for take-away.
    /// </summary>
    public decimal DeliveryPriceVariation { get; set; }
    public decimal TakeAwayPriceVariation { get; set; }
    public decimal InLocalPriceVariation { get; set; }
    public string ImageUrl { get; set; }
    public string ImageBigUrl { get; set; }
    public bool IsDisable { get; set; }
    public bool IsTPVExclusive { get; set; }
    public bool HideInDelivery { get; set; }
    public bool HideInTakeAway { get; set; }
    public bool HideInSaleLocation { get; set; }
    public bool HideInNormalShop { get; set; }
    public bool HideInDigitalMenu { get; set; }
    public bool HideInEvent { get; set; }
    public bool NewItem { get; set; }
    public bool TopSale { get; set; }
    public bool Vegan { get; set; }
    public bool Spicy { get; set; }
    public bool GlutenFree { get; set; }
    public bool NoFructose { get; set; }
    public bool NoLactose { get; set; }
    public bool HalalFood { get; set; }
    public bool KosherFood { get; set; }
    /// <summary>
    /// Fourteen allergen flags, each a separate bool with no grouping or computed summary.
    /// </summary>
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
    /// <summary>
    /// Starts as an empty list rather than null, so callers can enumerate it without a null check.
    /// </summary>
    public IEnumerable<ToppingGroupResponse> ToppingGroupResponse { get; set; } = new List<ToppingGroupResponse>();

    /// <summary>
    /// The base price plus the variation of the delivery method.
    /// </summary>
    public decimal GetPriceByDeliveryMethods(DeliveryMethods deliveryMethods)
    {
        // The switch covers the three enum members; any other value, such as a cast integer
        // outside them, takes the default arm of 0 and returns BasePrice unchanged. For example,
        // BasePrice 12 with DeliveryPriceVariation 1 gives 13 for Delivery.
        return BasePrice + deliveryMethods switch
        {
            DeliveryMethods.Delivery => DeliveryPriceVariation,
            DeliveryMethods.TakeAway => TakeAwayPriceVariation,
            DeliveryMethods.InLocal => InLocalPriceVariation,
            _ => 0
        };
    }
}
