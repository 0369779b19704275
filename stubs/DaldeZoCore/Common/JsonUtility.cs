// Stand-in for the maker's common library: JSON helpers.
using System.Text.Json;

namespace DaldeZoCore.Common.Utilities
{
    public static class JsonUtility<T>
    {
        public static string Serialize(T value)
        {
            return JsonSerializer.Serialize(value);
        }

        public static string Serialize(T value, JsonSerializerOptions options)
        {
            return JsonSerializer.Serialize(value, options);
        }

        public static T Deserialize(string json)
        {
            return JsonSerializer.Deserialize<T>(json);
        }

        public static T Deserialize(string json, JsonSerializerOptions options)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
