namespace PeltaLin.Shared.Responses;

/// <summary>
/// A list of results.
/// </summary>
public class Response<T>
{
    public List<T> Results { get; set; } = new();
}
