namespace PeltaLin.Shared;

/// <summary>
/// The seats of one area at a reservation time.
/// </summary>
public class ReservationTimeConfig
{
    public int SaleCenterId { get; set; }
    public int MaxDinerNum { get; set; }
    public int ReservedDinersInSaleCenter { get; set; }
}
