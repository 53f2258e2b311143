namespace PeltaLin.Shared.View;

/// <summary>
/// The company an order is delivered to.
/// </summary>
public class OrderBusinessDataView
{
    public int BusinessDataId { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public string MailMessage { get; set; }
}
