namespace PeltaLin.Shared;

/// <summary>
/// A customer found by phone, with the data of their last order.
/// </summary>
public class ClientView
{
    public string Name { get; set; }
    public string Mail { get; set; }
    public string Phone { get; set; }
    public string Line1 { get; set; }
    public string Line2 { get; set; }
    public string Town { get; set; }
    public DateTime LastOrder { get; set; }
}
