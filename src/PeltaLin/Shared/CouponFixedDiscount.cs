namespace PeltaLin.Shared;

/// <summary>
/// A coupon of a fixed amount.
/// </summary>
public class CouponFixedDiscount
{
    public string CouponCode { get; set; }
    public string Message { get; set; }
    public decimal Discount { get; set; }
}
