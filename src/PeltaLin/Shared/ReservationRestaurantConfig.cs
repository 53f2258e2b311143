namespace PeltaLin.Shared;

/// <summary>
/// The restaurant's reservation settings.
/// </summary>
public class ReservationRestaurantConfig
{
    public int MaxGroupSize { get; set; }
    public string CustomReservationMessage { get; set; }
}
