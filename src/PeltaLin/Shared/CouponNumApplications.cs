namespace PeltaLin.Shared;

/// <summary>
/// A percent coupon.
/// </summary>
public class CouponNumApplications
{
    public string CouponCode { get; set; }
    public string Message { get; set; }
    public decimal DiscountPercent { get; set; }
}
