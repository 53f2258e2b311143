namespace TaltaZa.Shared.Abstract;

/// <summary>
/// A stored thing with a numeric id.
/// </summary>
public interface IdEntity
{
    int Id { get; }
}
