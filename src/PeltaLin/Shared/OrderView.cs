using PeltaLin.Shared.View;

namespace PeltaLin.Shared;

/// <summary>
/// An order: its lines, the service, the customer, the payment and, once stored, its status.
/// </summary>
public class OrderView
{
    public List<OrderLineView> OrderLines { get; set; } = new();
    public DeliveryMethods DeliveryMethodSelected { get; set; }
    public PayMethodsEnum PayMethodSelected { get; set; }
    public PaymentTypeEnum PaymentTypeEnum { get; set; }
    public string Name { get; set; }
    public string Mail { get; set; }
    public string Phone { get; set; }
    public string Comment { get; set; }
    public bool ComercialContactAcepted { get; set; }
    public int NumberDiners { get; set; }
    public DateTime HourDateTime { get; set; }
    public bool IsASAP { get; set; }
    public OrderAddressView DeliveryAddress { get; set; } = new();
    public decimal ShippingCosts { get; set; }
    public int PolygonZoneId { get; set; }
    public OrderSaleLocationView OrderSaleLocationView { get; set; } = new();
    public OrderBusinessDataView OrderBusinessDataView { get; set; }
    public string CouponCode { get; set; }
    public decimal DiscountPercent { get; set; }
    public decimal Discount { get; set; }
    public decimal Surcharges { get; set; }
    public List<OrderProductSurchargeView> OrderProductSurcharges { get; set; } = new();
    public List<OrderPromotionNxMView> OrderPromotionNxMList { get; set; } = new();
    public List<OrderPromotionSetDeliveryCostView> OrderPromotionSetDeliveryCostList { get; set; } = new();
    public List<OrderPromotionSetFixedPriceView> OrderPromotionSetFixedPriceList { get; set; } = new();
    public List<OrderPromotionFreeFromXView> OrderPromotionFreeFromXList { get; set; } = new();
    public bool IsEvent { get; set; }
    public int ScheduleEventId { get; set; }
    public string ScheduleEventHour { get; set; }
    public string OrderGuid { get; set; }
    public string FriendlyCode { get; set; }
    public DateTime CreatedTime { get; set; }
    public int Confirmed { get; set; }
    public bool Delivered { get; set; }
    public bool PaidOut { get; set; }
    public bool IsCancel { get; set; }
    public int Delay { get; set; }

    /// <summary>
    /// The phone without spaces, as the validation checks it.
    /// </summary>
    public string PhoneTrim => Phone?.Replace(" ", "");

    /// <summary>
    /// The lines' totals after their promotion discounts, before the coupon.
    /// </summary>
    public decimal GetSubTotal()
    {
        return OrderLines.Sum(s => s.GetTotalPrice());
    }

    /// <summary>
    /// The coupon's discount: its percent of the sub-total plus its fixed amount.
    /// </summary>
    public decimal GetTotalDiscount()
    {
        return Math.Round(GetSubTotal() * DiscountPercent / 100, 2) + Discount;
    }

    /// <summary>
    /// The sub-total less the coupon, plus the product surcharges; shipping is not included.
    /// </summary>
    public decimal GetTotalPrice()
    {
        return GetSubTotal() - GetTotalDiscount() + Surcharges;
    }

    public decimal GetTotalPriceWithShippingCosts()
    {
        return GetTotalPrice() + ShippingCosts;
    }
}
