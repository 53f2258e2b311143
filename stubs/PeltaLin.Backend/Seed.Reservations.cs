// Stand-in for the restaurant platform's backend: the restaurant's table reservation settings.
using PeltaLin.Shared;

namespace PeltaLin.Backend;

public partial class Seed
{
    public ReservationRestaurantConfig ReservationConfig { get; set; }
    /// <summary>The dining areas a table can be booked in.</summary>
    public List<SaleCenterView> SaleCenters { get; set; } = new();
    public List<SeedReservationShift> ReservationShifts { get; set; } = new();
    /// <summary>Minutes between two reservation times of a shift.</summary>
    public int ReservationSlotMinutes { get; set; }
}

/// <summary>
/// A shift in which tables can be booked, on some weekdays (0 is Sunday), with times from its
/// start to its end, both included, and the seats of each area at each time (an area left out has
/// no limit). Groups from StartingDinersToFee on pay ReservationFee per diner as a deposit.
/// </summary>
public class SeedReservationShift
{
    public string Name { get; set; }
    public List<int> Weekdays { get; set; } = new();
    public int StartTimeHour { get; set; }
    public int StartTimeMinutes { get; set; }
    public int EndTimeHour { get; set; }
    public int EndTimeMinutes { get; set; }
    public decimal ReservationFee { get; set; }
    public int StartingDinersToFee { get; set; }
    public List<ReservationTimeConfig> Areas { get; set; } = new();
}
