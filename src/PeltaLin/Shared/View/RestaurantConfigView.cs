namespace PeltaLin.Shared.View;

/// <summary>
/// Which of the restaurant's services are switched on.
/// </summary>
public class RestaurantConfigView
{
    public bool IsOrderSystemEnable { get; set; }
    public bool IsInLocalOrdersEnable { get; set; }
    public bool IsReservationEnable { get; set; }
}
