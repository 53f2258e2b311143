/*
 * One orderable day as the backend's GetSchedule builds it; the service flags are derived from the
 * slot lists, not set on their own.
 */
using PeltaLin.Shared;

namespace PeltaLin.Shared.Responses;

/// <summary>
/// A day that can be ordered for, with its services and time slots.
/// </summary>
public class RestaurantScheduleDayConfigResponse
{
    public DateTime DateOfDay { get; set; }
    public bool IsOpen { get; set; }
    /// <summary>
    /// True only while at least one delivery slot is not occupied; IsOpen is true when delivery,
    /// take-away or in-local is available.
    /// </summary>
    public bool DeliveryAvaliable { get; set; }
    public bool TakeAwayAvaliable { get; set; }
    public bool InLocalAvaliable { get; set; }
    /// <summary>
    /// Only today's entry can be true here.
    /// </summary>
    public bool IsDeliveryCurrentlyOpen { get; set; }
    public bool IsASAPAvailable { get; set; }
    public bool IsTakeAwayCurrentlyOpen { get; set; }
    public bool IsASAPAvailableTakeAway { get; set; }
    public int DeliveryTime { get; set; }
    public int CookingTime { get; set; }
    /// <summary>
    /// The backend keeps only slots later than now plus DeliveryTime plus CookingTime: at 12:00
    /// with 30 and 15, a 12:45 slot is dropped and 13:00 is kept.
    /// </summary>
    public List<AvaliableTime> DeliveryAvailablesHours { get; set; } = new();
    public List<AvaliableTime> TakeAwayAvailablesHours { get; set; } = new();
}
