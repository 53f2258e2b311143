/*
 * Client-side model of topping choices for one item. The constructor turns each group response
 * into a group representation whose toppings start with a selection count of zero, copying price
 * and the dietary and allergen flags. The selection counts are public and changed from outside.
 * UpdateState then recomputes each group's full and disabled flags from those counts against
 * MaxSelected and MaxMultipleTopping. GetToppingPrice sums price times count across all groups.
 * Validate marks every group's InError and reports whether all groups reach their MinSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PeltaLin.Shared.Responses;
namespace PeltaLin.Client;
public class ToppingManager

{

    public ToppingGroupRepresentation[] ToppingGroupRepresentations;

 

    /// <summary>
    /// Group i of the result comes from response i, and toppings keep the response order rather
    /// than being sorted by Order. Every group gets the same IsCollapsed value. A null list, or a
    /// group with a null topping list, throws.
    /// </summary>
    public ToppingManager(List<ToppingGroupResponse> toppingGroupResponses, bool isCollapsedRestaurant)

    {

        this.ToppingGroupRepresentations = new ToppingGroupRepresentation[toppingGroupResponses.Count()];

        for (int i = 0; i < toppingGroupResponses.Count(); i++)

        {

            // IsDisableFull starts false and IsMaxToppingReached keeps its default of false until
            // UpdateState runs.
            this.ToppingGroupRepresentations[i] = new ToppingGroupRepresentation()

            {

                Toppings = toppingGroupResponses.ElementAt(i).ToppingResponse.Select(s => new ToppingRepresentation()

                {

                    selected = 0,

                    ToppingId = s.Id,

                    Order = s.Order,

                    Name = s.Name,

                    Price = s.Price,

                    Description = s.Description,

                    IsDisable = s.IsDisable,

                    IsDisableFull = false,

                    Vegan = s.Vegan,

                    HalalFood = s.HalalFood,

                    KosherFood = s.KosherFood,

                    GlutenFree = s.GlutenFree,

                    NoFructose = s.NoFructose,

                    NoLactose = s.NoLactose,

                    Spicy = s.Spicy,

                    AllergenCelery = s.AllergenCelery,

                    AllergenCrustaceans = s.AllergenCrustaceans,

                    AllergenEggs = s.AllergenEggs,

                    AllergenFish = s.AllergenFish,

                    AllergenGluten = s.AllergenGluten,

                    AllergenLupins = s.AllergenLupins,

                    AllergenMilk = s.AllergenMilk,

                    AllergenMollusks = s.AllergenMollusks,

                    AllergenMustard = s.AllergenMustard,

                    AllergenNuts = s.AllergenNuts,

                    AllergenPeanuts = s.AllergenPeanuts,

                    AllergenSesame = s.AllergenSesame,

                    AllergenSoya = s.AllergenSoya,

                    AllergenSulphites = s.AllergenSulphites

                }).ToArray(),

                ToppingGroupResponse = toppingGroupResponses.ElementAt(i),

                IsCollapsed = isCollapsedRestaurant

            };

        }

    }

    /// <summary>
    /// Example: one topping at 1.50 chosen twice and another at 0.80 chosen once give 1.50×2 +
    /// 0.80×1 = 3.80. Toppings with a count of zero are skipped.
    /// </summary>
    public decimal GetToppingPrice()

    {

        decimal toppingPrice = 0;

        foreach (var item in this.ToppingGroupRepresentations)

        {

            foreach (var topping in item.Toppings.Where(w => w.selected > 0))

            {

                toppingPrice += (topping.Price * topping.selected);

            }

        }

        return toppingPrice;

    }
    /// <summary>
    /// The first loop sets InError on every group, so all failing groups are flagged, not just the
    /// first. The second loop repeats the same test to build the result. Example: a group with
    /// MinSelected 2 and one topping chosen once returns false. Groups with MinSelected of zero or
    /// less always pass.
    /// </summary>
    public bool Validate()
    {

        foreach (var item in this.ToppingGroupRepresentations)

        {

            item.Validate();

        }

        foreach (var group in this.ToppingGroupRepresentations)

        {

            if (group.ToppingGroupResponse.MinSelected > 0)

            {

                var totalSelected = group.Toppings.Where(w => w.selected > 0).Sum(s => s.selected);

                if (group.ToppingGroupResponse.MinSelected > totalSelected)

                    return false;

            }

        }

        return true;

    }

}

public class ToppingGroupRepresentation

{

    /// <summary>
    /// Set by Validate; UpdateState always clears it first, so any change to the selection resets
    /// the error until Validate runs again.
    /// </summary>
    public bool InError { get; set; }

    public bool IsFull { get; set; }

    public bool IsCollapsed { get; set; }

    public ToppingRepresentation[] Toppings { get; set; }

    public ToppingGroupResponse ToppingGroupResponse { get; set; }

 

    /// <summary>
    /// The group is full only when the total count equals MaxSelected exactly. Example: with
    /// MaxSelected 3 and counts 2 and 1, the total is 3, so every unselected topping gets
    /// IsDisableFull. A total above MaxSelected does not match and takes the not-full branch.
    /// </summary>
    public void UpdateState()

    {

        InError = false;

        if (ToppingGroupResponse.MaxSelected == Toppings.Where(w => w.selected > 0).Sum(s => s.selected))

        {

            IsFull = true;

            foreach (var item in Toppings)

            {

                if (item.selected == 0)

                    item.IsDisableFull = true;

                else if (this.ToppingGroupResponse.MaxMultipleTopping > 1)

                    item.IsMaxToppingReached = true;

            }

        }

        else

        {

            IsFull = false;

            foreach (var item in Toppings)

            {

                item.IsDisableFull = false;

                item.IsMaxToppingReached = false;

            }

        }

        // This last pass decides IsMaxToppingReached. With MaxMultipleTopping 2, a topping chosen
        // twice is marked. With MaxMultipleTopping of 1 or less, every topping is cleared.
        if (this.ToppingGroupResponse.MaxMultipleTopping > 1)

            foreach (var item in Toppings)

            {

                if (item.selected == this.ToppingGroupResponse.MaxMultipleTopping)

                    item.IsMaxToppingReached = true;

            }

        else

            foreach (var item in Toppings)

                item.IsMaxToppingReached = false;

    }

    /// <summary>
    /// Uses the same minimum rule as the manager's Validate, but only sets InError.
    /// </summary>
    public void Validate()

    {

        if (this.ToppingGroupResponse.MinSelected > 0)

        {

            var totalSelected = Toppings.Where(w => w.selected > 0).Sum(s => s.selected);

            if (totalSelected < this.ToppingGroupResponse.MinSelected)

            {

                this.InError = true;

                return;

            }

        }

        this.InError = false;

    }

}

 

public class ToppingRepresentation

{

    /// <summary>
    /// How many times this topping is chosen; 0 means it is not chosen. It can be above 1 in groups
    /// that allow repeats.
    /// </summary>
    public int selected { get; set; }

 

    public int ToppingId { get; set; }

 

    public int Order { get; set; }

 

    public string Name { get; set; }

 

    public decimal Price { get; set; }

 

    public string? Description { get; set; }

 

    /// <summary>
    /// Copied from the response and never changed here. IsDisableFull is separate and is driven
    /// only by UpdateState.
    /// </summary>
    public bool IsDisable { get; set; }

 

    public bool IsDisableFull { get; set; }

    public bool IsMaxToppingReached { get; set; }

 

    public bool AllergenGluten { get; set; }

 

    public bool AllergenCrustaceans { get; set; }

 

    public bool AllergenEggs { get; set; }

 

    public bool AllergenFish { get; set; }

 

    public bool AllergenPeanuts { get; set; }

 

    public bool AllergenSoya { get; set; }

 

    public bool AllergenMilk { get; set; }

 

    public bool AllergenNuts { get; set; }

 

    public bool AllergenCelery { get; set; }

 

    public bool AllergenMustard { get; set; }

 

    public bool AllergenSesame { get; set; }

 

    public bool AllergenSulphites { get; set; }

 

    public bool AllergenLupins { get; set; }

 

    public bool AllergenMollusks { get; set; }

 

    public bool Vegan { get; set; }

 

    public bool NoLactose { get; set; }

 

    public bool NoFructose { get; set; }

 

    public bool GlutenFree { get; set; }

 

    public bool Spicy { get; set; }

 

    public bool KosherFood { get; set; }

 

    public bool HalalFood { get; set; }

}
