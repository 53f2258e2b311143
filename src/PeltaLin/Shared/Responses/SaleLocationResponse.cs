/*
 * A table with its id, name, disabled flag and the sale center it belongs to.
 */
namespace PeltaLin.Shared.Responses;

/// <summary>
/// A table.
/// </summary>
public class SaleLocationResponse
{
    public int Id { get; set; }
    public string Name { get; set; }
    public bool IsDisable { get; set; }
    /// <summary>
    /// Nullable, so a table can come without a sale center id.
    /// </summary>
    public int? IdSaleCenter { get; set; }
    public string NameSaleCenter { get; set; }
}
