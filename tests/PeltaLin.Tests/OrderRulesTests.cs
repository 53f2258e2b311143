/*
 * Checks the client-side cart rules without a backend. Each test builds an OrderState by hand and
 * sets its delivery area, promotions, surcharges or toppings. It then runs ApplyPostalCodeRule,
 * PromotionHelper, ProductSurchargeHelper or ToppingManager and compares shipping, discounts,
 * lines and totals with amounts worked out from Burger at 5 and Fries at 3. The helpers below
 * build new items, lines and promotions on each call, so one test's changes never reach another.
 */
using PeltaLin.Client;
using PeltaLin.Client.Helper;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;

namespace PeltaLin.Tests;

/// <summary>
/// The cart's rules: shipping, promotions, surcharges, toppings and the order's totals.
/// </summary>
public class OrderRulesTests
{
    private static ItemResponse Burger => new() { Id = 1, Name = "Burger", BasePrice = 5m };
    private static ItemResponse Fries => new() { Id = 2, Name = "Fries", BasePrice = 3m };

    /// <summary>
    /// Builds a delivery order on a fixed selected day holding the given lines. Each test then sets
    /// its own postal code or zone.
    /// </summary>
    private static OrderState Delivery(params OrderLineView[] lines)
    {
        var state = new OrderState();
        state.restaurantScheduleDayConfigSelected = new RestaurantScheduleDayConfigResponse { DateOfDay = new DateTime(2026, 12, 14) };
        state.Order.DeliveryMethodSelected = DeliveryMethods.Delivery;
        state.Order.OrderLines.AddRange(lines);
        return state;
    }

    /// <summary>
    /// The line takes the item's base price, with no toppings and no discount.
    /// </summary>
    private static OrderLineView Line(ItemResponse item, int quantity) =>
        new() { ItemId = item.Id, Name = item.Name, Price = item.BasePrice, Quantity = quantity };

    /// <summary>Every service and weekday flag of a promotion set on.</summary>
    private static T Everywhere<T>(T promotion)
    {
        // Every property whose name ends in Avaliable is set to true by reflection. The promotion
        // is then open on all services and weekdays, so the test's day and delivery method don't
        // decide whether it applies.
        foreach (var flag in typeof(T).GetProperties().Where(p => p.Name.EndsWith("Avaliable")))
            flag.SetValue(promotion, true);
        return promotion;
    }

    /// <summary>
    /// Minimum 10 and delivery 4, with two tiers: from 20 the delivery costs 1,50 € less, and from
    /// 40 it costs 3,00 € less. freeFrom defaults to 0.
    /// </summary>
    private static PostalCodeConfigurationResponse PostalCode(decimal freeFrom = 0) => new()
    {
        PostalCode = "28001", MinAmount = 10, DeliveryCost = 4, FreeFrom = freeFrom,
        PostalCodeConfigurationRulesResponse = new() { new() { InitAmount = 20, Discount = 1.5m }, new() { InitAmount = 40, Discount = 3 } }
    };

    [Fact]
    public void PostalCodeTiersTakeTheLargestReachedDiscountAndAdvertiseTheNextTier()
    {
        // 5 Burgers make 25, which reaches the tier at 20: 4 − 1,50 = 2,50. The next tier, at 40,
        // is 15 away and saves 3,00.
        var state = Delivery(Line(Burger, 5));
        state.SetPostalCode(PostalCode(freeFrom: 60));

        state.ApplyPostalCodeRule();

        Assert.Equal(2.5m, state.Order.ShippingCosts);
        Assert.Equal("¡Añade 15,00 € a tu pedido y ahorra 3,00 € en el envío!", state.DeliveryPromoAd);

        // 9 Burgers make 45, which is in the tier at 40: 4 − 3 = 1. With no higher tier, the ad
        // points instead to free shipping at 60, which is 15 away.
        state.Order.OrderLines[0].Quantity = 9;
        state.ApplyPostalCodeRule();
        Assert.Equal(1m, state.Order.ShippingCosts);
        Assert.Equal("¡Añade 15,00 € a tu pedido y tendrás el envío GRATIS!", state.DeliveryPromoAd);

        // 12 Burgers make exactly 60, the free-from amount, so shipping is 0 and the ad is empty.
        state.Order.OrderLines[0].Quantity = 12;
        state.ApplyPostalCodeRule();
        Assert.Equal(0m, state.Order.ShippingCosts);
        Assert.Equal("", state.DeliveryPromoAd);
    }

    [Fact]
    public void ZoneGivesItsAmountsAndItsTiers()
    {
        var state = Delivery(Line(Burger, 5));
        // The zone takes the place of the postal code: its id is written on the order, and its
        // minimum, cost and tiers are used.
        state.SetPolygonZone(new PolygonZone
        {
            Id = 7, MinAmount = 15, FreeFrom = 50, DeliveryCost = 3,
            PolygonZoneConfigurationRules = new() { new() { InitAmount = 20, Discount = 1 } }
        });

        state.ApplyPostalCodeRule();

        Assert.Equal(7, state.Order.PolygonZoneId);
        Assert.Equal(15m, state.MinAmount);
        // 25 reaches the zone's only tier, at 20: 3 − 1 = 2. Free shipping from 50 is 25 away.
        Assert.Equal(2m, state.Order.ShippingCosts);
        Assert.Equal("¡Añade 25,00 € a tu pedido y tendrás el envío GRATIS!", state.DeliveryPromoAd);

        // At 50, PromotionHelper.ApplyPromotion gives free shipping. At 45, the test expects the
        // zone's full cost of 3 rather than the tiered 2.
        state.Order.OrderLines[0].Quantity = 10;
        PromotionHelper.ApplyPromotion(state);
        Assert.Equal(0m, state.Order.ShippingCosts);
        state.Order.OrderLines[0].Quantity = 9;
        PromotionHelper.ApplyPromotion(state);
        Assert.Equal(3m, state.Order.ShippingCosts);
    }

    [Fact]
    public void NxMGivesTheCheapestOfEachGroupOfNFree()
    {
        // 4 Burgers at 5 and 3 Fries at 3 make 29. N = 3 over 7 units gives two groups, and each
        // group gets one promotion entry.
        var state = Delivery(Line(Burger, 4), Line(Fries, 3));
        state.SetPostalCode(PostalCode());
        state.promotionNxMs.Add(Everywhere(new PromotionNxM { Id = 3, Name = "3x2", N = 3, Item = new() { Burger, Fries } }));

        PromotionHelper.ApplyPromotion(state);

        Assert.Equal(7, state.Order.OrderLines.Sum(s => s.Quantity));
        Assert.Equal(2, state.Order.OrderPromotionNxMList.Count);
        // The two free units are Fries at 3 each, 6 in all, which leaves 23.
        Assert.Equal(6m, state.Order.OrderPromotionNxMList.Sum(s => s.Discount));
        Assert.Equal(29m - 6m, state.Order.GetSubTotal());
        // The cart's two lines and the five split off from them in one pass each get an id of their own.
        Assert.Equal(7, state.Order.OrderLines.Select(s => s.OrderLineCreationId).Distinct().Count());
    }

    [Fact]
    public void SetDeliveryCostTakesTheCheapestPromotionWithAnItemInTheOrder()
    {
        var state = Delivery(Line(Burger, 1));
        state.SetPostalCode(PostalCode());
        // Envío 1 is cheaper but needs Fries, which the order lacks, so Envío 2 at 2 is the one
        // applied and recorded.
        state.promotionSetDeliveryCost.Add(Everywhere(new PromotionSetDeliveryCost { Id = 4, Name = "Envío 2", DeliveryCost = 2, Item = new() { Burger } }));
        state.promotionSetDeliveryCost.Add(Everywhere(new PromotionSetDeliveryCost { Id = 5, Name = "Envío 1", DeliveryCost = 1, Item = new() { Fries } }));

        PromotionHelper.ApplyPromotion(state);

        Assert.Equal(2m, state.Order.ShippingCosts);
        Assert.Equal(4, Assert.Single(state.Order.OrderPromotionSetDeliveryCostList).PromotionSetDeliveryCostId);
    }

    [Fact]
    public void FixedPriceAppliesToEveryEligibleLine()
    {
        var state = Delivery(Line(Burger, 3), Line(Fries, 2));
        state.SetPostalCode(PostalCode());
        state.promotionSetFixedPrice.Add(Everywhere(new PromotionSetFixedPrice { Id = 6, Name = "A 2,50", PromotionPrice = 2.5m, Item = new() { Burger, Fries } }));

        PromotionHelper.ApplyPromotion(state);

        // Every unit is brought down to 2,50. The 3 Burgers lose 2,50 each (7,50) and the 2 Fries
        // lose 0,50 each (1,00), so 15 + 6 − 8,50 = 12,50.
        Assert.Equal(new[] { 7.5m, 1m }, state.Order.OrderLines.Select(s => s.Discount));
        // Every recorded entry points to the one promotion, however many lines it touched.
        Assert.All(state.Order.OrderPromotionSetFixedPriceList, p => Assert.Equal(6, p.PromotionSetFixedPriceId));
        Assert.Equal(12.5m, state.Order.GetSubTotal());
    }

    [Fact]
    public void FreeFromXAddsTheItemFreeOnceTheTotalIsReached()
    {
        var state = Delivery(Line(Burger, 4));
        state.SetPostalCode(PostalCode());
        state.promotionFreeFromX.Add(Everywhere(new PromotionFreeFromX { Id = 8, Name = "Patatas gratis", X = 20, Item = Fries }));

        PromotionHelper.ApplyPromotion(state);

        // 4 Burgers make 20, the promotion's X, so a Fries line is added at no price and the
        // subtotal stays 20.
        var free = state.Order.OrderLines.Single(s => s.ItemId == Fries.Id);
        Assert.Equal(0m, free.GetTotalPrice());
        Assert.Equal(20m, state.Order.GetSubTotal());
        Assert.Equal(8, Assert.Single(state.Order.OrderPromotionFreeFromXList).PromotionFreeFromXId);
    }

    [Fact]
    public void FreeFromXKeepsTheCustomersLineAndTakesItsOwnFreeLineOutBelowX()
    {
        var state = Delivery(Line(Burger, 3), Line(Fries, 1));
        state.SetPostalCode(PostalCode());
        state.promotionFreeFromX.Add(Everywhere(new PromotionFreeFromX { Id = 8, Name = "Patatas gratis", X = 18, Item = Fries }));

        PromotionHelper.ApplyPromotion(state);
        // 3 Burgers and 1 Fries make exactly 18, which equals X. The customer's own Fries line
        // stays paid as it was, and no extra line is added.
        Assert.Equal(new[] { 3, 1 }, state.Order.OrderLines.Select(s => s.Quantity));
        Assert.Equal(18m, state.Order.GetSubTotal());

        // With the Fries removed, 4 Burgers make 20, and the free Fries line comes in without
        // raising the subtotal.
        state.Order.OrderLines.RemoveAt(1);
        state.Order.OrderLines[0].Quantity = 4;
        PromotionHelper.ApplyPromotion(state);
        Assert.Equal(20m, state.Order.GetSubTotal());
        // 3 Burgers make 15, which is under 18. The promotion's own line and its record are taken
        // out, and the Burger line is left alone.
        state.Order.OrderLines[0].Quantity = 3;
        PromotionHelper.ApplyPromotion(state);
        Assert.Equal(Burger.Id, Assert.Single(state.Order.OrderLines).ItemId);
        Assert.Empty(state.Order.OrderPromotionFreeFromXList);
    }

    [Fact]
    public void OnceOnlyPromotionsStopTheirTypeOnlyOnceApplied()
    {
        var state = Delivery(Line(Burger, 4));
        state.SetPostalCode(PostalCode());
        state.promotionSetFixedPrice.Add(Everywhere(new PromotionSetFixedPrice { Id = 6, Name = "Patatas a 1", PromotionPrice = 1, Item = new() { Fries }, IsOnlyOnce = true }));
        state.promotionSetFixedPrice.Add(Everywhere(new PromotionSetFixedPrice { Id = 7, Name = "Burger a 4", PromotionPrice = 4, Item = new() { Burger } }));
        state.promotionFreeFromX.Add(Everywhere(new PromotionFreeFromX { Id = 8, Name = "Patatas gratis", X = 10, Item = Fries, IsOnlyOnce = true }));
        state.promotionFreeFromX.Add(Everywhere(new PromotionFreeFromX { Id = 9, Name = "Burger gratis", X = 10, Item = Burger }));

        // Promotion 6 is once-only but needs Fries, which the order lacks, so it doesn't block
        // promotion 7: 4 Burgers at 4 make 16. Promotion 8 is once-only and does apply, so
        // promotion 9 of the same type is skipped, and its free Fries add nothing to the 16.
        PromotionHelper.ApplyPromotion(state);

        Assert.Equal(7, Assert.Single(state.Order.OrderPromotionSetFixedPriceList).PromotionSetFixedPriceId);
        Assert.Equal(8, Assert.Single(state.Order.OrderPromotionFreeFromXList).PromotionFreeFromXId);
        Assert.Equal(16m, state.Order.GetSubTotal());
    }

    [Fact]
    public void NonCombinablePromotionStopsTheLaterStrategies()
    {
        var state = Delivery(Line(Burger, 2), Line(Fries, 1));
        state.SetPostalCode(PostalCode());
        state.promotionNxMs.Add(Everywhere(new PromotionNxM { Id = 3, Name = "2x1", N = 2, Item = new() { Burger }, IsNotAcumulable = true }));
        state.promotionSetFixedPrice.Add(Everywhere(new PromotionSetFixedPrice { Id = 6, Name = "A 1", PromotionPrice = 1, Item = new() { Fries } }));

        // The 2x1 is not combinable and it applies, so the fixed-price promotion after it is never
        // applied. The state also records that a non-combinable promotion was used.
        PromotionHelper.ApplyPromotion(state);

        Assert.Single(state.Order.OrderPromotionNxMList);
        Assert.Empty(state.Order.OrderPromotionSetFixedPriceList);
        Assert.True(state.IsNotAcumulablePromos);
    }

    [Fact]
    public void SurchargeIsChargedPerStartedGroupOnlyForItsServices()
    {
        var state = Delivery(Line(Burger, 5), Line(Fries, 1));
        state.ProductSurchargeList.Add(new ProductSurchargeView
        {
            Name = "Envase", BasePrice = 0.2m, NumberProducts = 2, DeliveryAvaliable = true, ItemsInProductSurcharge = new() { Burger }
        });

        // 5 Burgers in groups of 2 start 3 groups (2, 2 and 1), so the surcharge is 3 × 0,20 =
        // 0,60. The Fries are not part of the surcharge.
        ProductSurchargeHelper.Apply(state);
        Assert.Equal("3x Envase", Assert.Single(state.Order.OrderProductSurcharges).Name);
        Assert.Equal(0.6m, state.Order.Surcharges);

        // The surcharge is open only for delivery, so for take-away both its list and its amount
        // are cleared.
        state.Order.DeliveryMethodSelected = DeliveryMethods.TakeAway;
        ProductSurchargeHelper.Apply(state);
        Assert.Empty(state.Order.OrderProductSurcharges);
        Assert.Equal(0m, state.Order.Surcharges);
    }

    [Fact]
    public void ToppingsAddTheirPriceAndRequiredGroupsMustBeChosen()
    {
        var sauce = new ToppingGroupResponse
        {
            Name = "Salsa", MinSelected = 1, MaxSelected = 1,
            ToppingResponse = new List<ToppingResponse> { new() { Id = 1, Price = 0.5m }, new() { Id = 2, Price = 0.8m } }
        };
        var extras = new ToppingGroupResponse
        {
            Name = "Extras", MaxSelected = 3, MaxMultipleTopping = 2,
            ToppingResponse = new List<ToppingResponse> { new() { Id = 3, Price = 1.2m } }
        };
        // Salsa needs exactly one choice. Extras allows up to 3 choices, with any one topping
        // taken at most twice.
        var manager = new ToppingManager(new List<ToppingGroupResponse> { sauce, extras }, false);

        // Choosing only Extras leaves the required Salsa group empty, so validation fails and that
        // group is flagged.
        manager.ToppingGroupRepresentations[1].Toppings[0].selected = 2;
        Assert.False(manager.Validate());
        Assert.True(manager.ToppingGroupRepresentations[0].InError);

        manager.ToppingGroupRepresentations[0].Toppings[1].selected = 1;
        // UpdateState is called after selected is set by hand, before the group's flags are
        // checked.
        manager.ToppingGroupRepresentations[0].UpdateState();
        Assert.True(manager.Validate());
        // 0,80 for the sauce plus 2 × 1,20 for the extra gives 3,20. With Salsa at its maximum of
        // one, the group's other topping is disabled.
        Assert.Equal(3.2m, manager.GetToppingPrice());
        Assert.True(manager.ToppingGroupRepresentations[0].Toppings[0].IsDisableFull);
    }

    [Fact]
    public void OrderTotalsApplyPercentAndFixedCouponsSurchargesAndShipping()
    {
        var line = Line(Burger, 4);
        // Each Burger carries 2 toppings at 0,50, so one unit costs 6 and four units cost 24.
        line.Toppings.Add(new OrderLineToppingView { Price = 0.5m, Quantity = 2 });
        var order = new OrderView { OrderLines = { line }, DiscountPercent = 10, Surcharges = 0.6m, ShippingCosts = 2 };

        Assert.Equal(24m, order.GetSubTotal());
        // 10% of 24 is 2,40. Then 24 − 2,40 + 0,60 surcharge = 22,20, and adding 2 for shipping
        // gives 24,20.
        Assert.Equal(2.4m, order.GetTotalDiscount());
        Assert.Equal(22.2m, order.GetTotalPrice());
        Assert.Equal(24.2m, order.GetTotalPriceWithShippingCosts());

        order.DiscountPercent = 0;
        // With no percent set, the fixed 5 is taken instead: 24 − 5 + 0,60 = 19,60. The line's own
        // total stays 24,00 €.
        order.Discount = 5;
        Assert.Equal(19.6m, order.GetTotalPrice());
        Assert.Equal("24,00 €", line.GetFormattedTotalPrice());
    }
}
