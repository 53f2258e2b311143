namespace PeltaLin.Shared;

/// <summary>
/// A dining area.
/// </summary>
public class SaleCenterView
{
    public int Id { get; set; }
    public string Name { get; set; }
}
