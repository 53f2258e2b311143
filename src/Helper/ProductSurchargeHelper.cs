/*
 * Recomputes an order's product surcharges from scratch. It first clears the earlier surcharge
 * lines and total. Then, for each surcharge rule allowed for the selected delivery method, it
 * counts the ordered items the rule covers and charges one base price per started block of
 * NumberProducts items. Because it starts over, it can run again after any change to the order
 * without counting anything twice.
 */
using System;
using PeltaLin.Shared;
namespace PeltaLin.Client.Helper;

public static class ProductSurchargeHelper 
{
    public static void Apply(OrderState orderState)
    {
        //Remove any previously added surcharges
        orderState.Order.OrderProductSurcharges.Clear();
        orderState.Order.Surcharges = 0;

        // Rules with NumberProducts of zero or less are filtered out here, which keeps the
        // division below from dividing by zero.
        foreach (ProductSurchargeView ProductSurcharge in orderState.ProductSurchargeList.Where(w => w.NumberProducts > 0))
        {
            // Each rule carries its own availability flag per delivery method; a rule that is off
            // for the chosen method adds nothing.
            if(orderState.Order.DeliveryMethodSelected == DeliveryMethods.Delivery && !ProductSurcharge.DeliveryAvaliable) continue;
            if(orderState.Order.DeliveryMethodSelected == DeliveryMethods.InLocal && !ProductSurcharge.InLocalAvaliable) continue;
            if(orderState.Order.DeliveryMethodSelected == DeliveryMethods.TakeAway && !ProductSurcharge.TakeAwayAvaliable) continue;

            var itemsIdInProductSurcharge = ProductSurcharge.ItemsInProductSurcharge.Select(s => s.Id).ToList();
            var totalItemsInOrder = orderState.Order.OrderLines.Where(w => itemsIdInProductSurcharge.Contains(w.ItemId)).Sum(s => s.Quantity);
            // The decimal cast avoids integer division, so partial blocks round up: 5 covered
            // items with NumberProducts 2 gives ceil(2.5) = 3 charges.
            var quantityProductSurcharge = (int)Math.Ceiling((decimal)totalItemsInOrder / ProductSurcharge.NumberProducts);

            // This is zero only when no order line holds an item the rule covers.
            if(quantityProductSurcharge > 0)
            {
                // The running total and the line added below use the same product, so they stay in
                // step.
                orderState.Order.Surcharges += quantityProductSurcharge * ProductSurcharge.BasePrice;
                orderState.Order.OrderProductSurcharges.Add(  
                    new OrderProductSurchargeView()
                    {
                        BasePrice = quantityProductSurcharge * ProductSurcharge.BasePrice,
                        Name = $"{quantityProductSurcharge}x {ProductSurcharge.Name}"
                    });
            }
        }
    }
}
