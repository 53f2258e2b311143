/*
 * Recomputes all promotions on the order held by an OrderState each time ApplyPromotion runs. It
 * first clears the promotion records from the previous pass, resets every line's discount and
 * flag, and resets the shipping cost. It then runs the four strategies in a fixed order: NxM,
 * delivery cost, fixed price and free item. The strategies share the order's lines, the
 * PromotionApplied flag on each line, and the IsNotAcumulablePromos flag on the state; a line
 * marked by one promotion is skipped by every later one in the pass. When a promotion must act on
 * a single unit, a multi-unit line is split into single-unit copies, each with a fresh id from
 * NewOrderLineCreationId, because promotion records point at lines by that id.
 */
using FluentValidation;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Net.Http;
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using System.Linq;
using System;

namespace PeltaLin.Client.Helper
{
    /// <summary>
    /// Keeps no state between calls: the strategy objects are created anew inside each
    /// ApplyPromotion call, and all results are written onto the OrderState passed in.
    /// </summary>
    public static class PromotionHelper
    {

        public static void ApplyPromotions()
        {
           
        }

        /// <summary>
        /// A new line id from the current time in milliseconds, kept above every id already in the
        /// order, so lines made within the same millisecond still get ids of their own.
        /// </summary>
        private static long NewOrderLineCreationId(OrderState orderState)
        {
            // Max over an empty line list gives null, null + 1 stays null, and ?? 0 turns it into
            // 0, so an empty order gets the current time. If the clock reads 1000 and the highest
            // id is 1000, the result is 1001.
            return Math.Max(new DateTimeOffset(DateTime.UtcNow).ToUnixTimeMilliseconds(), orderState.Order.OrderLines.Max(m => (long?)m.OrderLineCreationId) + 1 ?? 0);
        }
        /// <summary>
        /// Rebuilds every promotion result from scratch on each call. Lines that an earlier pass
        /// split or added are not merged back: they stay in OrderLines and are examined again like
        /// any other line.
        /// </summary>
        public static void ApplyPromotion(OrderState orderState)
        {
            // The record lists are emptied because each strategy below adds its records anew, and
            // the old ones would otherwise stay next to the new ones.
            orderState.Order.OrderPromotionNxMList.Clear();
            orderState.Order.OrderPromotionSetDeliveryCostList.Clear();
            orderState.Order.OrderPromotionSetFixedPriceList.Clear();

            // Before the free-item records are dropped, each line they point at that still carries
            // a discount is unmarked.
            foreach (var promo in orderState.Order.OrderPromotionFreeFromXList)
            {
                orderState.Order.OrderLines
                .Where(w => w.Discount > 0
                && w.OrderLineCreationId == promo.OrderLineCreationId)
                .ToList()
                .ForEach(w =>
                {
                    w.PromotionApplied = false;
                });
            }
            orderState.Order.OrderPromotionFreeFromXList.Clear();
            // Cleared so that a non-accumulable promotion from the previous pass does not block
            // promotions in this one.
            orderState.IsNotAcumulablePromos = false;
            // Every line is made eligible again, and its discount is reset to zero, before any
            // strategy looks at it. A line from the cart gets its id here, so that promotion
            // records can link to it.
            foreach (var item in orderState.Order.OrderLines)
            {
                // A free line added by an earlier pass (AddedByPromotion) is reset here as well.
                // It stays in the order with zero discount until PromotionFreeFromXStrategy either
                // discounts it again or removes it. Until then, the strategies that run before it
                // see it as an ordinary line.
                item.Discount = 0;
                item.PromotionApplied = false;
                // Zero marks a line that has no id yet. Because each new id is kept above the
                // highest one, two lines given ids in the same millisecond get now and now + 1.
                if (item.OrderLineCreationId == 0)
                    item.OrderLineCreationId = NewOrderLineCreationId(orderState);
            }

            // Only a delivery order has its shipping cost recalculated here; for any other method,
            // ShippingCosts is left as it was.
            if (orderState.Order.DeliveryMethodSelected == PeltaLin.Shared.DeliveryMethods.Delivery)
            {
                // With no polygon zone, the shipping cost comes from the selected postal code
                // configuration; with one, from the zone's cost and its FreeFrom threshold.
                if (orderState.Order.PolygonZoneId == 0)
                {
                    // The FreeFrom check below is made only on the zone path.
                    orderState.SetPostalCode(orderState.postalCodeConfigurationSelected);
                }
                else
                {
                    // The zone's base cost comes back first, so a 0 or a promotional cost from an
                    // earlier pass does not stay.
                    orderState.Order.ShippingCosts = orderState.DeliveryCost;
                    // The total is taken at this point, before any strategy has run. With FreeFrom
                    // 20 and a total of 25, shipping becomes 0. A FreeFrom of 0 turns the
                    // threshold off.
                    if (orderState.Order.GetTotalPrice() >= orderState.FreeFrom && orderState.FreeFrom > 0)
                    {
                        orderState.Order.ShippingCosts = 0;
                    }
                }
            }

            // These are fresh instances on every call, so their IsOnlyOnceDone and IsNotAcumulable
            // flags start false on each pass.
            PromotionNxMStrategy promoNxM = new PromotionNxMStrategy();
            PromotionSetDeliveryCostStrategy promoDeliveryCost = new PromotionSetDeliveryCostStrategy();
            PromotionSetFixedPriceStrategy promoFixed = new PromotionSetFixedPriceStrategy();
            PromotionFreeFromXStrategy promoFree = new PromotionFreeFromXStrategy();

            // 1 - Prioridad 1
            promoNxM.Apply(orderState);
            // Each later strategy runs only if the one before it did not apply a non-accumulable
            // promotion. So one such promotion stops every strategy after it, and the nesting
            // order is the priority order.
            if (!promoNxM.IsNotAcumulable)
            {
                // 2 - Prioridad 2
                promoDeliveryCost.Apply(orderState);
                if (!promoDeliveryCost.IsNotAcumulable)
                {
                    // 3 - Prioridad 3
                    promoFixed.Apply(orderState);
                    if (!promoFixed.IsNotAcumulable)
                    {
                        // 4 - Prioridad 4
                        promoFree.Apply(orderState);
                    }
                }
            }
        }

        /// <summary>
        /// Base for the four strategies. IsNotAcumulable tells ApplyPromotion whether to stop the
        /// chain after this strategy. IsOnlyOnceDone is read by the NxM and free-item strategies to
        /// stop further applications within the same pass.
        /// </summary>
        public abstract class PromotionStrategy
        {
            public abstract void Apply(OrderState orderState);
            public bool IsOnlyOnceDone { get; set; }
            public bool IsNotAcumulable { get; set; }
        }

        /// <summary>
        /// For each group of N eligible units, makes the cheapest unit free and marks the N - 1
        /// most expensive remaining units as used by that group.
        /// </summary>
        public class PromotionNxMStrategy : PromotionStrategy
        {
            public override void Apply(OrderState orderState)
            {
                // Promotions are tried in list order. Lines taken by one promotion are unavailable
                // to the next, because every query below filters on PromotionApplied == false.
                foreach (var promotion in orderState.promotionNxMs)
                {
                    // This skip rule is shared by all four strategies. A non-accumulable promotion
                    // is passed over once any non-accumulable promotion has been applied earlier
                    // in this pass, by this strategy or an earlier one. Accumulable promotions are
                    // never skipped by it.
                    if (orderState.IsNotAcumulablePromos && promotion.IsNotAcumulable)
                    {
                        continue;
                    }
                    // If is not available with delivery method selected
                    if (orderState.Order.DeliveryMethodSelected != DeliveryMethods.Delivery || promotion.DeliveryAvaliable)
                    {
                        // Each of the three method checks passes unless the order uses that method
                        // and the promotion disallows it, so only the selected method's flag
                        // decides. A method other than these three passes all of them.
                        if (orderState.Order.DeliveryMethodSelected != DeliveryMethods.InLocal || promotion.InLocalAvaliable)
                        {
                            if (orderState.Order.DeliveryMethodSelected != DeliveryMethods.TakeAway || promotion.TakeAwayAvaliable)
                            {

                                // If is not available with day selected
                                if ((orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Monday || promotion.MondayAvaliable) &&
                                    (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Tuesday || promotion.TuesdayAvaliable) &&
                                    (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Wednesday || promotion.WednesdayAvaliable) &&
                                    (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Thursday || promotion.ThursdayAvaliable) &&
                                    (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Friday || promotion.FridayAvaliable) &&
                                    (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Saturday || promotion.SaturdayAvaliable) &&
                                    (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Sunday || promotion.SundayAvaliable)
                                    )
                                {

                                    // Reached only when the promotion allows the weekday of the
                                    // selected schedule day. Lines are matched by item id, so
                                    // every unused line of a promoted item is a candidate.
                                    var itemsIdInPromo = promotion.Item.Select(s => s.Id).ToList();
                                    var itemsIdInOrder = orderState.Order.OrderLines.Where(w => w.PromotionApplied == false).Select(s => s.ItemId).ToList();
                                    var itemsIdToApplyPromo = itemsIdInOrder.Where(w => itemsIdInPromo.Contains(w)).ToList();
                                    var linesPromotion = orderState.Order.OrderLines
                                                         .Where(w => itemsIdToApplyPromo.Contains(w.ItemId) && w.PromotionApplied == false)
                                                         .ToList();

                                    // -> Verify if exist a line with quantity mayor than 1, if the case apply promotion and duplicate
                                    while (linesPromotion.Any(a => a.Quantity > 1))
                                    {
                                        // Splits every multi-unit candidate until all candidates
                                        // have quantity 1, so that the grouping below counts and
                                        // prices single units.
                                        foreach (var line in linesPromotion.Where(w => w.Quantity > 1).ToList())
                                        {
                                            var lineAdd = Helper.CreateDeepCopy<OrderLineView>(line);
                                            lineAdd.Quantity = 1;
                                            // The original keeps the remaining units, so the
                                            // quantities still add up to the line's original
                                            // count: 3 becomes 2 + 1, then 1 + 1 + 1.
                                            line.Quantity -= 1;
                                            // Promotion records link to lines by this id, so each
                                            // split line gets one of its own.
                                            lineAdd.OrderLineCreationId = NewOrderLineCreationId(orderState);
                                            orderState.Order.OrderLines.Add(lineAdd);
                                            // The copy joins the candidate list so that the next
                                            // while check and the grouping see the new unit.
                                            linesPromotion.Add(lineAdd);
                                        }
                                    }

                                    // All candidates are single units here, so the sum is the
                                    // number of unused candidates. With N = 3 and unused units
                                    // priced 5, 6, 8 and 10, one group forms: 5 is free, and 10
                                    // and 8 are paid. The 6 is left alone because 1 unit is below
                                    // N, so the loop ends.
                                    while (linesPromotion.Where(w => w.PromotionApplied == false).Sum(s => s.Quantity) >= promotion.N && IsOnlyOnceDone == false)
                                    {
                                        // Ordering by GetTotalPrice picks the cheapest single unit
                                        // as the free one.
                                        var freeLines = linesPromotion.Where(w => w.PromotionApplied == false).OrderBy(o => o.GetTotalPrice())
                                        .Take(1).ToList();

                                        // This is left as a deferred query. It is sorted only when
                                        // the foreach below starts, which is after the free line
                                        // has been marked, so the free line cannot also be counted
                                        // as paid. Moving that marking after the loop would change
                                        // this.
                                        var paidLines = linesPromotion.Where(w => w.PromotionApplied == false).OrderByDescending(o => o.GetTotalPrice())
                                        .Take(promotion.N - 1);

                                        OrderPromotionNxMView promotionApplied = new OrderPromotionNxMView();
                                        // The record and the free line carry the same amount, the
                                        // line's whole price. The record lists the free line
                                        // first, then the paid ones.
                                        promotionApplied.Discount = freeLines.First().GetTotalPrice();
                                        promotionApplied.Name = promotion.Name;
                                        promotionApplied.PromotionNxMId = promotion.Id;
                                        freeLines.First().Discount = freeLines.First().GetTotalPrice();
                                        freeLines.First().PromotionApplied = true;
                                        promotionApplied.OrderPromotionNxMItem.Add(new OrderPromotionNxMItemView()
                                        {
                                            OrderLineCreationId = freeLines.First().OrderLineCreationId
                                        });

                                        foreach (var line in paidLines)
                                        {
                                            line.PromotionApplied = true;
                                            promotionApplied.OrderPromotionNxMItem.Add(new OrderPromotionNxMItemView()
                                            {
                                                OrderLineCreationId = line.OrderLineCreationId
                                            });
                                            // IsOnlyOnceDone lives on the strategy instance. Once
                                            // set, it ends the while loop and keeps every later
                                            // NxM promotion in this pass from forming any group.
                                            if (promotion.IsOnlyOnce)
                                                IsOnlyOnceDone = true;
                                            // A non-accumulable promotion also stops the
                                            // delivery-cost, fixed-price and free-item strategies
                                            // through the check in ApplyPromotion.
                                            if (promotion.IsNotAcumulable)
                                            {
                                                IsNotAcumulable = true;
                                                orderState.IsNotAcumulablePromos = true;
                                            }
                                        }

                                        // One record is added per group, so a promotion that fits
                                        // three times adds three records.
                                        orderState.Order.OrderPromotionNxMList.Add(promotionApplied);
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the shipping cost with a promotion's cost when an unused line holds one of that
        /// promotion's items.
        /// </summary>
        public class PromotionSetDeliveryCostStrategy : PromotionStrategy
        {
            public override void Apply(OrderState orderState)
            {

                // Acts only on delivery orders, so no method check is made for each promotion.
                if (orderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery)
                {
                    // OrderBy to the lower delivery cost, have preference to apply promo
                    foreach (var promotion in orderState.promotionSetDeliveryCost.OrderBy(o => o.DeliveryCost))
                    {
                        // Same skip rule as in the NxM strategy.
                        if(orderState.IsNotAcumulablePromos && promotion.IsNotAcumulable)
                        {
                            continue;
                        }
                        // If is not available with day selected
                        if ((orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Monday || promotion.MondayAvaliable) &&
                            (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Tuesday || promotion.TuesdayAvaliable) &&
                            (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Wednesday || promotion.WednesdayAvaliable) &&
                            (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Thursday || promotion.ThursdayAvaliable) &&
                            (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Friday || promotion.FridayAvaliable) &&
                            (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Saturday || promotion.SaturdayAvaliable) &&
                            (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Sunday || promotion.SundayAvaliable)
                            )
                        {

                            // get the items in promo witch matching with the line
                            var itemsIdInPromo = promotion.Item.Select(s => s.Id).ToList();
                            var itemsIdInOrder = orderState.Order.OrderLines.Where(w => w.PromotionApplied == false).Select(s => s.ItemId).ToList();
                            var itemsIdToApplyPromo = itemsIdInOrder.Where(w => itemsIdInPromo.Contains(w)).ToList();

                            // Get first line in the order, witch next promotion could be apply
                            var lineSelected = orderState.Order.OrderLines
                                                .Where(w => itemsIdToApplyPromo.Contains(w.ItemId) && w.PromotionApplied == false)
                                                .ToList().FirstOrDefault();
                            
                            // Suppose promotions with costs 0 and 2 both match: the 0 promotion is
                            // tried first and wins. If its items are not in the order, the 2
                            // promotion is tried next.
                            if (lineSelected != null)
                            {
                                var promotionDeliveryCostApplied = new OrderPromotionSetDeliveryCostView()
                                {
                                    DeliveryCost = promotion.DeliveryCost,
                                    OrderLineCreationId = lineSelected.OrderLineCreationId,
                                    Name = promotion.Name,
                                    PromotionSetDeliveryCostId = promotion.Id
                                };
                                // Marking the line uses it up, so a fixed-price or free-item
                                // promotion later in the pass cannot also discount it.
                                lineSelected.PromotionApplied = true;
                                if (promotion.IsOnlyOnce)
                                    IsOnlyOnceDone = true;
                                if (promotion.IsNotAcumulable)
                                {
                                    IsNotAcumulable = true;
                                    orderState.IsNotAcumulablePromos = true;
                                }
                                    // This overrides the cost set in ApplyPromotion from the zone,
                                    // the postal code or the FreeFrom rule, even when that cost
                                    // was lower.
                                    orderState.Order.ShippingCosts = promotion.DeliveryCost;
                                orderState.Order.OrderPromotionSetDeliveryCostList.Add(promotionDeliveryCostApplied);
                                // Returning here means at most one delivery-cost promotion applies
                                // per pass.
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets a promotional unit price for the promotion's items by giving each matched line a
        /// discount equal to the difference from its regular price.
        /// </summary>
        public class PromotionSetFixedPriceStrategy : PromotionStrategy
        {
            public override void Apply(OrderState orderState)
            {
                foreach (var promotion in orderState.promotionSetFixedPrice)
                {
                    if (orderState.IsNotAcumulablePromos && promotion.IsNotAcumulable)
                    {
                        continue;
                    }
                    // If is not available with delivery method selected
                    if (orderState.Order.DeliveryMethodSelected != DeliveryMethods.Delivery || promotion.DeliveryAvaliable)
                    {
                        // Same method and day filters as in the NxM strategy.
                        if (orderState.Order.DeliveryMethodSelected != DeliveryMethods.InLocal || promotion.InLocalAvaliable)
                        {
                            if (orderState.Order.DeliveryMethodSelected != DeliveryMethods.TakeAway || promotion.TakeAwayAvaliable)
                            {

                                // If is not available with day selected
                                if ((orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Monday || promotion.MondayAvaliable) &&
                                    (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Tuesday || promotion.TuesdayAvaliable) &&
                                    (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Wednesday || promotion.WednesdayAvaliable) &&
                                    (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Thursday || promotion.ThursdayAvaliable) &&
                                    (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Friday || promotion.FridayAvaliable) &&
                                    (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Saturday || promotion.SaturdayAvaliable) &&
                                    (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Sunday || promotion.SundayAvaliable)
                                    )
                                {

                                    // get the items in promo witch matching with the line
                                    var itemsIdInPromo = promotion.Item.Select(s => s.Id).ToList();
                                    var itemsIdInOrder = orderState.Order.OrderLines.Where(w => w.PromotionApplied == false).Select(s => s.ItemId).ToList();
                                    var itemsIdToApplyPromo = itemsIdInOrder.Where(w => itemsIdInPromo.Contains(w)).ToList();
                                    // Lines used by an earlier fixed-price promotion in this loop
                                    // are excluded here, so the first promotion in list order that
                                    // matches a line gets it.
                                    var linesPromotion = orderState.Order.OrderLines
                                                         .Where(w => itemsIdToApplyPromo.Contains(w.ItemId) && w.PromotionApplied == false)
                                                         .ToList();

                                    // If promotion is only once, separate the only line with quantity 1, when more than 1 element is founded. 
                                    // With ese the first line is which will be apply the promotion
                                    if (promotion.IsOnlyOnce)
                                    {
                                        // -> Verify if exist a line with quantity mayor than 1, if the case apply promotion and duplicate
                                        while (linesPromotion.Any() && linesPromotion.Any(a => a.Quantity == 1) == false)
                                        {
                                            // Unlike the NxM split, this only runs until some
                                            // single-unit candidate exists. A lone line of
                                            // quantity 3 becomes quantity 2 plus one copy of
                                            // quantity 1, and a candidate that already has
                                            // quantity 1 means no split at all. The Any() check
                                            // keeps the loop from running on an empty list.
                                            foreach (var line in linesPromotion.Where(w => w.Quantity > 1).ToList())
                                            {
                                                var lineAdd = Helper.CreateDeepCopy<OrderLineView>(line);
                                                lineAdd.Quantity = 1;
                                                line.Quantity -= 1;
                                                lineAdd.OrderLineCreationId = NewOrderLineCreationId(orderState);
                                                orderState.Order.OrderLines.Add(lineAdd);
                                                linesPromotion.Add(lineAdd);
                                            }
                                        }
                                    }

                                    // Once a once-only promotion is applied, the return ends
                                    // processing for all fixed-price promotions, not only the
                                    // current one. One whose items are not in the order lets the
                                    // next promotions run.
                                    if (promotion.IsOnlyOnce)
                                    {
                                        // lineToApply is null when there is no candidate. item is
                                        // then null too, and the promotion is passed over without
                                        // stopping the loop.
                                        OrderLineView lineToApply = linesPromotion.Where(w => w.Quantity == 1).FirstOrDefault();
                                        ItemResponse item = lineToApply == null ? null : promotion.Item.Where(w => w.Id == lineToApply.ItemId).FirstOrDefault();

                                        if (item != null)
                                        {
                                            // Quantity is 1 here, so the discount covers one
                                            // unit's difference: a price of 6 with a promotion
                                            // price of 4.1 gives 1.9.
                                            lineToApply.Discount = (lineToApply.Price - promotion.PromotionPrice) * lineToApply.Quantity;
                                            lineToApply.PromotionApplied = true;

                                            if (promotion.IsNotAcumulable)
                                            {
                                                IsNotAcumulable = true;
                                                orderState.IsNotAcumulablePromos = true;
                                            } 

                                            var promotionFixedPriceApplied = new OrderPromotionSetFixedPriceView()
                                            {
                                                Name = promotion.Name,
                                                OrderLineCreationId = lineToApply.OrderLineCreationId,
                                                PromotionSetFixedPriceId = promotion.Id,
                                                FixedPrice = promotion.PromotionPrice
                                            };
                                            orderState.Order.OrderPromotionSetFixedPriceList.Add(promotionFixedPriceApplied);
                                            IsOnlyOnceDone = true;
                                            return;
                                        }
                                    }

                                    else
                                    {
                                        // by lines, not is unique promo, apply promo to every eligible line (i.e. each Burger cost 4.1 by unit)
                                        foreach (var line in linesPromotion)
                                        {
                                            ItemResponse item = promotion.Item.Where(w => w.Id == line.ItemId).FirstOrDefault();

                                            if (item != null)
                                            {
                                                // No split is made here, so the difference covers
                                                // the whole quantity. Three units at 6 with a
                                                // promotion price of 4.1 give a discount of 5.7, and
                                                // one record is added per line.
                                                line.Discount = (line.Price - promotion.PromotionPrice) * line.Quantity;
                                                line.PromotionApplied = true;

                                                // The loop still finishes this promotion's lines
                                                // after the flag is set. The flag then makes later
                                                // non-accumulable fixed-price promotions skip and
                                                // keeps the free-item strategy from running.
                                                if (promotion.IsNotAcumulable)
                                                {
                                                    IsNotAcumulable = true;
                                                    orderState.IsNotAcumulablePromos = true;
                                                } 
                                                var promotionFixedPriceApplied = new OrderPromotionSetFixedPriceView()
                                                {
                                                    Name = promotion.Name,
                                                    OrderLineCreationId = line.OrderLineCreationId,
                                                    PromotionSetFixedPriceId = promotion.Id,
                                                    FixedPrice = promotion.PromotionPrice
                                                };
                                                orderState.Order.OrderPromotionSetFixedPriceList.Add(promotionFixedPriceApplied);

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives one unit of the promotion's item for free once the order total reaches X. It does
        /// this either by discounting a unit already in the order or by adding a fully discounted
        /// line.
        /// </summary>
        public class PromotionFreeFromXStrategy : PromotionStrategy
        {
            public override void Apply(OrderState orderState)
            {
                // Holds for the whole pass. Once a once-only free-item promotion applies, the ones
                // after it are skipped.
                if (IsOnlyOnceDone == false)
                {
                    // Promotions without an item are ignored.
                    foreach (var promotion in orderState.promotionFreeFromX.Where(w => w.Item != null))
                    {
                        if (IsOnlyOnceDone)
                        {
                            break;
                        }
                        // Same skip rule as in the NxM strategy.
                        if (orderState.IsNotAcumulablePromos && promotion.IsNotAcumulable)
                        {
                            continue;
                        }
                        // The threshold compares against the order total at this point, which may
                        // already include lines added or discounts made by earlier strategies. A
                        // free line that an earlier pass added is taken out again below X.
                        if (orderState.Order.GetTotalPrice() < promotion.X)
                        {
                            orderState.Order.OrderLines.RemoveAll(w => w.AddedByPromotion && !w.PromotionApplied && w.ItemId == promotion.Item.Id);
                            continue;
                        }
                        // If is not available with delivery method selected
                        if (orderState.Order.DeliveryMethodSelected != DeliveryMethods.Delivery || promotion.DeliveryAvaliable)
                        {
                            // Same method and day filters as in the NxM strategy.
                            if (orderState.Order.DeliveryMethodSelected != DeliveryMethods.InLocal || promotion.InLocalAvaliable)
                            {
                                if (orderState.Order.DeliveryMethodSelected != DeliveryMethods.TakeAway || promotion.TakeAwayAvaliable)
                                {

                                    // If is not available with day selected
                                    if ((orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Monday || promotion.MondayAvaliable) &&
                                        (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Tuesday || promotion.TuesdayAvaliable) &&
                                        (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Wednesday || promotion.WednesdayAvaliable) &&
                                        (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Thursday || promotion.ThursdayAvaliable) &&
                                        (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Friday || promotion.FridayAvaliable) &&
                                        (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Saturday || promotion.SaturdayAvaliable) &&
                                        (orderState.restaurantScheduleDayConfigSelected.DateOfDay.DayOfWeek != DayOfWeek.Sunday || promotion.SundayAvaliable)
                                        )
                                    {

                                        // Each free-item promotion names a single item, unlike the
                                        // item lists of the other strategies.
                                        int itemIdInPromo = promotion.Item.Id;

                                        // Any unused line of that item counts here. This includes
                                        // a free line that an earlier pass added, which
                                        // ApplyPromotion reset to zero discount.
                                        List<OrderLineView> lineSelected = orderState.Order.OrderLines
                                            .Where(w => w.PromotionApplied == false && w.ItemId == itemIdInPromo ).ToList();

                                        // If not exist the item in the order
                                        if (lineSelected.Count() == 0)
                                        {
                                            // if promotion free from X, have active the item in promotion,X amount, not have a condition of with delivery method selected, and is not in the order
                                            // the promotion is adding
                                            if (promotion.Item.IsDisable == false)
                                            {
                                                // Price and Discount are both set to the full price
                                                // for the delivery method, so the new line totals
                                                // zero. It is marked as promoted, so no later
                                                // promotion uses it again.
                                                var newOrderLine = new OrderLineView()
                                                {
                                                    ItemId = promotion.Item.Id,
                                                    Name = promotion.Item.Name,
                                                    Price = promotion.Item.GetPriceByDeliveryMethods(orderState.Order.DeliveryMethodSelected),
                                                    Discount = promotion.Item.GetPriceByDeliveryMethods(orderState.Order.DeliveryMethodSelected),
                                                    Quantity = 1,
                                                    OrderLineCreationId = NewOrderLineCreationId(orderState),
                                                    AddedByPromotion = true,
                                                    PromotionApplied = true

                                                };

                                                // If the item is disabled, nothing is added and no
                                                // record is made. The promotion then counts as not
                                                // applied for the IsOnlyOnce and IsNotAcumulable
                                                // flags.
                                                orderState.Order.OrderLines.Add(newOrderLine);
                                                if (promotion.IsOnlyOnce)
                                                    IsOnlyOnceDone = true;
                                                if (promotion.IsNotAcumulable)
                                                {
                                                    IsNotAcumulable = true;
                                                    orderState.IsNotAcumulablePromos = true;
                                                } 

                                                var promotionFreeItemApplied = new OrderPromotionFreeFromXView()
                                                {
                                                    Name = promotion.Name,
                                                    OrderLineCreationId = newOrderLine.OrderLineCreationId,
                                                    PromotionFreeFromXId = promotion.Id
                                                };
                                                // The record points at the new line's id. On the
                                                // next pass, ApplyPromotion uses these records to
                                                // find the free lines before clearing them.
                                                orderState.Order.OrderPromotionFreeFromXList.Add(promotionFreeItemApplied);
                                            }
                                        }
 
                                        else
                                        {
                                            // Execute re calculate to validate if promotion should be apply
                                            // If not, it will remove a line of the item
                                            if (orderState.Order.GetTotalPrice() - promotion.Item.GetPriceByDeliveryMethods(orderState.Order.DeliveryMethodSelected) < promotion.X)
                                            {
                                                // If the total without one unit of the item falls
                                                // below X, the item is needed to reach the
                                                // threshold, so it cannot be free. A free line that
                                                // an earlier pass added is then removed, unless it
                                                // is the only line in the order; a line the customer
                                                // ordered stays, at its price.
                                                var lineToRemove = lineSelected.Where(w => w.Quantity == 1 && w.AddedByPromotion).FirstOrDefault();

                                                // Take X = 20 and an item price of 5. A total of 23
                                                // that includes an unused free line from an earlier
                                                // pass gives 23 - 5 = 18, which is below 20, so that
                                                // line is removed. A total of 30 gives 25, and a
                                                // unit is made free in the else branch instead.
                                                if (lineToRemove != null && orderState.Order.OrderLines.Count() > 1)
                                                    orderState.Order.OrderLines.RemoveAll(w => w == lineToRemove);
                                            }
                                            else
                                            {
                                                // Verify if exist a quantity grater than one and create a line and decrease the original quantity
                                                while (lineSelected.Any(a => a.Quantity == 1) == false)
                                                {
                                                    // Same split as in the fixed-price strategy: it runs
                                                    // only until one single-unit line of the item
                                                    // exists.
                                                    foreach (var line in lineSelected.Where(w => w.Quantity > 1).ToList())
                                                    {
                                                        var newOrderLine = Helper.CreateDeepCopy<OrderLineView>(line);
                                                        newOrderLine.Quantity = 1;
                                                        line.Quantity -= 1;
                                                        newOrderLine.OrderLineCreationId = NewOrderLineCreationId(orderState);
                                                        orderState.Order.OrderLines.Add(newOrderLine);
                                                        lineSelected.Add(newOrderLine);
                                                    }
                                                }

                                                //then select a free item using the type of generation
                                                var lineFreeToApply = lineSelected.Where(w => w.Quantity == 1).First();

                                                // Quantity is 1, so the discount is exactly one
                                                // unit's Price.
                                                lineFreeToApply.Discount = (lineFreeToApply.Price) * lineFreeToApply.Quantity;
                                                lineFreeToApply.PromotionApplied = true;
                                                // IsOnlyOnceDone set here ends the promotion loop at
                                                // its next turn.
                                                if (promotion.IsOnlyOnce)
                                                    IsOnlyOnceDone = true;
                                                if (promotion.IsNotAcumulable)
                                                {
                                                    IsNotAcumulable = true;
                                                    orderState.IsNotAcumulablePromos = true;
                                                }
                                                var promotionFreeItemApplied = new OrderPromotionFreeFromXView()
                                                {
                                                    Name = promotion.Name,
                                                    OrderLineCreationId = lineFreeToApply.OrderLineCreationId,
                                                    PromotionFreeFromXId = promotion.Id
                                                };
                                                // One record is added per free unit, linked by the
                                                // chosen line's id.
                                                orderState.Order.OrderPromotionFreeFromXList.Add(promotionFreeItemApplied);
                                            }

                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
