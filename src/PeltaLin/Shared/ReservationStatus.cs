namespace PeltaLin.Shared;

/// <summary>
/// Where a table reservation stands.
/// </summary>
public enum ReservationStatus
{
    Pending,
    Confirmed,
    Cancelled,
    Completed,
    NoShow
}
