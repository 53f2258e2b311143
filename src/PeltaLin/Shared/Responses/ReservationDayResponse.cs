using PeltaLin.Shared;

namespace PeltaLin.Shared.Responses;

/// <summary>
/// A day's reservation times.
/// </summary>
public class ReservationDayResponse
{
    public List<ReservationTime> ReservationTimeList { get; set; } = new();
}
