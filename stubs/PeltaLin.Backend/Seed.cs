// Stand-in for the restaurant platform's backend: the restaurant's data that it starts from.
using PeltaLin.Shared;
using PeltaLin.Shared.Responses;
using PeltaLin.Shared.View;

namespace PeltaLin.Backend;

/// <summary>
/// One restaurant, as read from seed.json.
/// </summary>
public partial class Seed
{
    public string TimeZone { get; set; }
    public string ThemeCss { get; set; }
    public List<RestaurantsMetaDataView> MetaData { get; set; } = new();
    public string RestaurantName { get; set; }
    public string RestaurantAddress { get; set; }
    public string RestaurantPhone { get; set; }
    public RestaurantConfigView Options { get; set; }
    public RestaurantConfigResponse Config { get; set; }
    public bool RedsysEnabled { get; set; }
    public bool RedsysBizumEnabled { get; set; }
    public bool RedsysApplePayEnabled { get; set; }
    public bool ShowRestaurantData { get; set; }
    public FiscalInfoView FiscalInfo { get; set; }
    public SocialMediaUrlsView SocialMedia { get; set; }
    public string CustomCloseMessage { get; set; }
    public string InLocalPendingPaymentMessage { get; set; }
    public string PayCreditInLocalSuccessMessage { get; set; }
    public string PayCashInLocalSuccessMessage { get; set; }

    /// <summary>Brands of a restaurant that sells under several; empty for one brand.</summary>
    public List<BrandResponse> Brands { get; set; } = new();
    public List<FamilyResponse> Families { get; set; } = new();
    public List<MenuDayFamilyResponse> MenuDayFamilies { get; set; } = new();
    public List<SeedBanner> Banners { get; set; } = new();

    /// <summary>The usual week, one entry per weekday (0 is Sunday).</summary>
    public List<SettingDaysOfWeekView> WeeklySchedule { get; set; } = new();
    public List<SeedClosure> Closures { get; set; } = new();
    /// <summary>How many days, today included, can be ordered for.</summary>
    public int DaysAhead { get; set; }
    public int SlotMinutes { get; set; }
    /// <summary>Orders a time slot takes before it is full.</summary>
    public int SlotCapacity { get; set; }
    public int DeliveryTime { get; set; }
    public int CookingTime { get; set; }
    public bool AsapAvailable { get; set; }

    public List<PromotionNxM> PromotionNxM { get; set; } = new();
    public List<PromotionSetDeliveryCost> PromotionSetDeliveryCost { get; set; } = new();
    public List<PromotionSetFixedPrice> PromotionSetFixedPrice { get; set; } = new();
    public List<PromotionFreeFromX> PromotionFreeFromX { get; set; } = new();
    public List<ProductSurchargeView> ProductSurcharges { get; set; } = new();
    public List<SeedCoupon> Coupons { get; set; } = new();
    public List<PolygonZone> PolygonZones { get; set; } = new();
}

/// <summary>A banner for some weekdays (0 is Sunday) and delivery methods; empty lists mean all.</summary>
public class SeedBanner
{
    public string BannerCode { get; set; }
    public List<int> Weekdays { get; set; } = new();
    public List<int> DeliveryMethods { get; set; } = new();
}

/// <summary>A closure of some services, counted in days from today.</summary>
public class SeedClosure
{
    public int DaysFromToday { get; set; }
    public int Days { get; set; }
    public bool ClickAndCollectAvaliable { get; set; }
    public bool DeliveryAvaliable { get; set; }
    public bool InLocalAvaliable { get; set; }
}

/// <summary>A coupon: a percent or a fixed discount, for some delivery methods and weekdays (empty means all).</summary>
public class SeedCoupon
{
    public string Code { get; set; }
    public string Message { get; set; }
    public decimal DiscountPercent { get; set; }
    public decimal Discount { get; set; }
    public List<int> DeliveryMethods { get; set; } = new();
    public List<int> Weekdays { get; set; } = new();
    /// <summary>Uses left; a negative number means no limit.</summary>
    public int UsesLeft { get; set; } = -1;
}
