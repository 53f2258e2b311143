using PeltaLin.Shared.Responses;

namespace PeltaLin.Shared;

/// <summary>
/// A delivery cost that applies when the order holds one of the items.
/// </summary>
public class PromotionSetDeliveryCost
{
    public int Id { get; set; }
    public string Name { get; set; }
    public decimal DeliveryCost { get; set; }
    public List<ItemResponse> Item { get; set; } = new();
    public bool IsOnlyOnce { get; set; }
    public bool IsNotAcumulable { get; set; }
    public bool MondayAvaliable { get; set; }
    public bool TuesdayAvaliable { get; set; }
    public bool WednesdayAvaliable { get; set; }
    public bool ThursdayAvaliable { get; set; }
    public bool FridayAvaliable { get; set; }
    public bool SaturdayAvaliable { get; set; }
    public bool SundayAvaliable { get; set; }
}
