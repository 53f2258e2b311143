/*
 * Holds the client-side state of the order being built: the order itself, the chosen delivery area
 * and its amounts, promotions, coupon fields and the promo message shown to the user. Selecting a
 * polygon zone or a postal code copies that area's minimum, free-from threshold and delivery cost
 * into shared fields and sets a base shipping cost. ApplyPostalCodeRule then reads those same
 * fields, with the order total, to lower shipping by the best tier reached and to word the message
 * about the next tier. ClearTicket starts a fresh order and blanks the amounts and text fields.
 */
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;

namespace PeltaLin.Client;

public class OrderState
{
    public OrderView Order { get; private set; } = new();
    public PolygonZone? polygonZoneSelected { get; private set; }
    public bool IsOrderRestaurant;
    public ClientView? client;
    public RestaurantScheduleDayConfigResponse restaurantScheduleDayConfigSelected { get; set; } = new();

    public PostalCodeConfigurationResponse postalCodeConfigurationSelected { get; private set; }

    public decimal MinAmount;
    /// <summary>
    /// Copied from whichever area was selected last; zero means no free-delivery threshold, since
    /// every check tests it only when above zero.
    /// </summary>
    public decimal FreeFrom;
    /// <summary>
    /// Full delivery cost before tier discounts; the promo wording measures the next tier against
    /// this value, not the current shipping cost.
    /// </summary>
    public decimal DeliveryCost;
    public string PostalCode;
    public string PostalCodeWarning;

    public string GetFormattedMinAmount()
    {
        return MinAmount.ToStringWithCurrency();
    }

    public string GetFormattedFreeFrom()
    {
        return FreeFrom.ToStringWithCurrency();
    }

    public int SelectedBrand { get; set; }
    public bool IsNotAcumulablePromos { get; set; }

    public string DeliveryPromoAd { get; set; }

    //Promociones
    public List<PromotionNxM> promotionNxMs = new();
    public List<PromotionSetDeliveryCost> promotionSetDeliveryCost = new();
    public List<PromotionSetFixedPrice> promotionSetFixedPrice = new();
    public List<PromotionFreeFromX> promotionFreeFromX = new();

    public List<BrandResponse> brands = new();
    public List<ProductSurchargeView> ProductSurchargeList = new();

    //Coupon Text Box
    public string CouponCode { get; set; }
    public string CouponCodeMsj { get; set; }
    public string CouponCodeError { get; set; }


    public bool IsCouponApplied { get; set; }

    public string SaleLocationsName { get; set; }

    public int SelectedQuantity { get; set; }


    public void RemoveOrderLine(OrderLineView orderLine)
    {
        Order.OrderLines.Remove(orderLine);
    }
    /// <summary>
    /// A line at quantity 1 or lower is removed instead of decremented, so this never leaves a line
    /// at zero.
    /// </summary>
    public void SubtractOrderLine(OrderLineView orderLine)
    {
        if (orderLine.Quantity < 2)
        {
            RemoveOrderLine(orderLine);
            return;
        }

        orderLine.Quantity--;
    }
    public void ReplaceOrder(OrderView order)
    {
        Order = order;
    }

    /// <summary>
    /// Changes shipping and the promo message for delivery orders only. Reaching a positive
    /// FreeFrom makes shipping free and returns early. If the order has any delivery-cost
    /// promotion, shipping and the message are left as they were.
    /// </summary>
    public void ApplyPostalCodeRule()
    {
        if (Order.DeliveryMethodSelected == DeliveryMethods.Delivery)
        {
            var total = Order.GetTotalPrice();

            //Check FreeFrom
            if (FreeFrom > 0)
            {
                if (total >= FreeFrom)
                {
                    Order.ShippingCosts = 0;
                    DeliveryPromoAd = "";
                    return;
                }
            }

            if (Order.OrderPromotionSetDeliveryCostList.Count == 0)
            {
                Order.ShippingCosts = DeliveryCost;

                //Check postalcode rule
                if (postalCodeConfigurationSelected?.PostalCodeConfigurationRulesResponse is not null)
                {
                    // A tier counts as reached only when its InitAmount is strictly below the
                    // total, and among reached tiers the largest discount wins, not the highest
                    // threshold. With tiers (20, 1) and (40, 3) and a total of exactly 40, only
                    // the first applies.
                    var postalCodeRulesResponse = postalCodeConfigurationSelected.PostalCodeConfigurationRulesResponse.Where(w => w.InitAmount < total).OrderByDescending(o => o.Discount);
                    var postalCodeRulesResponseApply = postalCodeRulesResponse.FirstOrDefault();
                    if (postalCodeRulesResponseApply is not null)
                    {
                        // Clamped so shipping never goes negative: cost 4 with discount 5 gives 0.
                        Order.ShippingCosts = Order.ShippingCosts - postalCodeRulesResponseApply.Discount > 0 ? Order.ShippingCosts - postalCodeRulesResponseApply.Discount : 0;
                    }

                    // Fewer reached tiers than tiers overall means some tier has InitAmount at or
                    // above the total, so the First call below always finds one.
                    var rules = postalCodeConfigurationSelected.PostalCodeConfigurationRulesResponse.Count();
                    var rulesToApply = postalCodeRulesResponse.Count();

                    //Check adds
                    if (rules > rulesToApply)
                    {
                        // The next tier is the lowest one not reached yet.
                        var nextRule = postalCodeConfigurationSelected.PostalCodeConfigurationRulesResponse.OrderBy(o => o.InitAmount).First(w => w.InitAmount >= total);

                        // This only decides the wording: tiers do not add up, so when the next
                        // tier's discount would bring the full delivery cost to zero or below, the
                        // message promises free delivery. With cost 4 and the next tier (40, 3),
                        // shipping there is 1, so the message offers to save 3.
                        var nextTierShipping = DeliveryCost - nextRule.Discount > 0 ? DeliveryCost - nextRule.Discount : 0;
                        // With a total of 32 and a next tier at 40, this is 8.
                        var leftAmount = nextRule.InitAmount - total;

                        DeliveryPromoAd = $"¡Añade {leftAmount.ToStringWithCurrency()} a tu pedido y {(nextTierShipping > 0 ? $"ahorra {nextRule.Discount.ToStringWithCurrency()} en el envío" : " tendrás el envío GRATIS")}!";
                    }
                    else if (FreeFrom > 0 && total < FreeFrom)
                    {
                        // Once every tier is reached, the message falls back to the free-from
                        // threshold when one is set and not yet met.
                        DeliveryPromoAd = "¡Añade " + (FreeFrom - total).ToStringWithCurrency() + " a tu pedido y tendrás el envío GRATIS!";
                    }
                    else
                    {
                        DeliveryPromoAd = "";
                    }
                }
                //Poligon zone
                if (polygonZoneSelected?.PolygonZoneConfigurationRules is not null)
                {
                    // Same tier rules for the polygon zone. When a postal configuration is also
                    // selected, this discount comes off the already reduced shipping cost and this
                    // block's message replaces the postal-code one.
                    var polygonZoneRulesResponse = polygonZoneSelected.PolygonZoneConfigurationRules.Where(w => w.InitAmount < total).OrderByDescending(o => o.Discount);
                    var rulesApply = polygonZoneRulesResponse.FirstOrDefault();
                    if (rulesApply is not null)
                    {
                        Order.ShippingCosts = Order.ShippingCosts - rulesApply.Discount > 0 ? Order.ShippingCosts - rulesApply.Discount : 0;
                    }

                    var rules = polygonZoneSelected.PolygonZoneConfigurationRules.Count();
                    var rulesToApply = polygonZoneRulesResponse.Count();

                    //Check adds
                    if (rules > rulesToApply)
                    {
                        var nextRule = polygonZoneSelected.PolygonZoneConfigurationRules.OrderBy(o => o.InitAmount).First(w => w.InitAmount >= total);

                        var nextTierShipping = DeliveryCost - nextRule.Discount > 0 ? DeliveryCost - nextRule.Discount : 0;
                        var leftAmount = nextRule.InitAmount - total;

                        DeliveryPromoAd = $"¡Añade {leftAmount.ToStringWithCurrency()} a tu pedido y {(nextTierShipping > 0 ? $"ahorra {nextRule.Discount.ToStringWithCurrency()} en el envío" : " tendrás el envío GRATIS")}!";
                    }
                    else if (FreeFrom > 0 && total < FreeFrom)
                    {
                        DeliveryPromoAd = "¡Añade " + (FreeFrom - total).ToStringWithCurrency() + " a tu pedido y tendrás el envío GRATIS!";
                    }
                    else
                    {
                        DeliveryPromoAd = "";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shipping becomes the zone's full cost, or zero when the current total already meets a
    /// positive free-from threshold; tier discounts are left to ApplyPostalCodeRule. The selected
    /// postal configuration is kept.
    /// </summary>
    public void SetPolygonZone(PolygonZone zone)
    {
        polygonZoneSelected = zone;
        Order.PolygonZoneId = zone.Id;
        MinAmount = zone.MinAmount;
        FreeFrom = zone.FreeFrom;
        DeliveryCost = zone.DeliveryCost;
        Order.ShippingCosts = zone.DeliveryCost;
        if (Order.GetTotalPrice() >= zone.FreeFrom && zone.FreeFrom > 0)
        {
            Order.ShippingCosts = 0;
        }
    }

    /// <summary>
    /// Works like SetPolygonZone, and also stores the disabled message as the warning and writes
    /// the code into the delivery address. The selected polygon zone is kept.
    /// </summary>
    public void SetPostalCode(PostalCodeConfigurationResponse postalCodeConfigurationResponse)
    {
        postalCodeConfigurationSelected = postalCodeConfigurationResponse;
        PostalCode = postalCodeConfigurationResponse.PostalCode;
        Order.DeliveryAddress.PostalCode = postalCodeConfigurationResponse.PostalCode;
        PostalCodeWarning = postalCodeConfigurationResponse.DisabledMessage;
        MinAmount = postalCodeConfigurationResponse.MinAmount;
        FreeFrom = postalCodeConfigurationResponse.FreeFrom;
        DeliveryCost = postalCodeConfigurationResponse.DeliveryCost;
        Order.ShippingCosts = postalCodeConfigurationResponse.DeliveryCost;

        if (Order.GetTotalPrice() >= FreeFrom && FreeFrom > 0)
        {
            Order.ShippingCosts = 0;
        }
    }

    /// <summary>
    /// The selected zone and postal configuration, the client and the promotion, brand and
    /// surcharge lists are not reset here.
    /// </summary>
    public void ClearTicket()
    {
        Order = new();
        MinAmount = default(decimal);
        FreeFrom = default(decimal);
        DeliveryCost = default(decimal);
        PostalCode = "";
        PostalCodeWarning = "";
        CouponCode = "";
        CouponCodeMsj = "";
        CouponCodeError = "";
        IsCouponApplied = false;
        SaleLocationsName = "";
        DeliveryPromoAd = "";
    }
}
