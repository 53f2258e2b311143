using System.Text.Json;

namespace PeltaLin.Client.Helper;

public static class Helper
{
    /// <summary>
    /// A copy that shares nothing with the source, made by a JSON round trip.
    /// </summary>
    public static T CreateDeepCopy<T>(T source)
    {
        return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(source));
    }
}
