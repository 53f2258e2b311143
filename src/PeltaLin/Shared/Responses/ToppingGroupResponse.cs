namespace PeltaLin.Shared.Responses;

/// <summary>
/// A group of toppings of an item, with how many may be chosen.
/// </summary>
public class ToppingGroupResponse
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int Order { get; set; }
    public int MinSelected { get; set; }
    public int MaxSelected { get; set; }
    public int MaxMultipleTopping { get; set; }
    public IEnumerable<ToppingResponse> ToppingResponse { get; set; } = new List<ToppingResponse>();
}
