// Stand-in for the restaurant platform's backend: promotions, surcharges, delivery zones,
// banners and coupons of the restaurant.
using Microsoft.AspNetCore.Mvc;
using PeltaLin.Shared;

namespace PeltaLin.Backend.Controllers;

[ApiController]
public class PromotionController : ControllerBase
{
    private readonly BackendStore _store;

    public PromotionController(BackendStore store)
    {
        _store = store;
    }

    private Seed Seed => _store.Seed;

    [HttpGet("Promotion/GetPromotionNxM")]
    public IActionResult GetPromotionNxM() => Ok(Seed.PromotionNxM);

    [HttpGet("Promotion/GetPromotionSetDeliveryCost")]
    public IActionResult GetPromotionSetDeliveryCost() => Ok(Seed.PromotionSetDeliveryCost);

    [HttpGet("Promotion/GetPromotionSetFixedPrice")]
    public IActionResult GetPromotionSetFixedPrice() => Ok(Seed.PromotionSetFixedPrice);

    [HttpGet("Promotion/GetPromotionFreeFromX")]
    public IActionResult GetPromotionFreeFromX() => Ok(Seed.PromotionFreeFromX);

    [HttpGet("ProductSurcharge/GetProductSurcharge")]
    public IActionResult GetProductSurcharge() => Ok(Seed.ProductSurcharges);

    [HttpGet("api/PolygonZone")]
    public IActionResult GetPolygonZones() => Ok(Seed.PolygonZones);

    /// <summary>
    /// The banners for a weekday (0 is Sunday) and a delivery method (-1 is any).
    /// </summary>
    [HttpGet("api/Banner/GetByDayDeliveryMethos/{dayOfWeek:int}/{deliveryMethod:int}")]
    public IActionResult GetBanners(int dayOfWeek, int deliveryMethod) => Ok(Seed.Banners
        .Where(b => (b.Weekdays.Count == 0 || b.Weekdays.Contains(dayOfWeek))
                    && (deliveryMethod == -1 || b.DeliveryMethods.Count == 0 || b.DeliveryMethods.Contains(deliveryMethod)))
        .Select(b => new BannerConfigView { BannerCode = b.BannerCode }));

    [HttpGet("Coupon/GetCoupon/{code}/{deliveryMethod:int}/{dayOfWeek:int}")]
    public IActionResult GetCoupon(string code, int deliveryMethod, int dayOfWeek) => Ok(FindCoupons(code, deliveryMethod, dayOfWeek)
        .Where(c => c.DiscountPercent > 0)
        .Select(c => new CouponNumApplications { CouponCode = c.Code, Message = c.Message, DiscountPercent = c.DiscountPercent }));

    [HttpGet("Coupon/GetCouponFixedDiscount/{code}/{deliveryMethod:int}/{dayOfWeek:int}")]
    public IActionResult GetCouponFixedDiscount(string code, int deliveryMethod, int dayOfWeek) => Ok(FindCoupons(code, deliveryMethod, dayOfWeek)
        .Where(c => c.Discount > 0)
        .Select(c => new CouponFixedDiscount { CouponCode = c.Code, Message = c.Message, Discount = c.Discount }));

    /// <summary>
    /// A coupon is found by its code, whatever the case, when it is valid for the delivery method
    /// and the weekday and has uses left.
    /// </summary>
    private IEnumerable<SeedCoupon> FindCoupons(string code, int deliveryMethod, int dayOfWeek) => Seed.Coupons
        .Where(c => string.Equals(c.Code, code, StringComparison.OrdinalIgnoreCase) && c.UsesLeft != 0
                    && (c.DeliveryMethods.Count == 0 || c.DeliveryMethods.Contains(deliveryMethod))
                    && (c.Weekdays.Count == 0 || c.Weekdays.Contains(dayOfWeek)))
        .Take(1);
}
