// Stand-in for the LeanCloud server's storage (not the SDK): {"<className>": [ {"objectId": "...", field: value, ...} ]} in leancloud.json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace LeanCloud
{
    // Read on every query and written on every save, so rows a person adds to the file show up.
    // Rows should carry an "objectId"; one without it cannot be updated in place.
    // A file that is not a store (e.g. not JSON) stands for a server that can't be reached.
    internal static class AVStore
    {
        // The server's answer to a request: its result, or a failed task when it can't be reached.
        public static System.Threading.Tasks.Task<T> Answer<T>(System.Func<T> request)
        {
            try
            {
                return System.Threading.Tasks.Task.FromResult(request());
            }
            catch (JsonException e)
            {
                return System.Threading.Tasks.Task.FromException<T>(e);
            }
        }

        static string FilePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "leancloud.json"); }
        }

        public static Dictionary<string, List<Dictionary<string, object>>> Load()
        {
            Dictionary<string, List<Dictionary<string, object>>> store = new Dictionary<string, List<Dictionary<string, object>>>();
            if (!File.Exists(FilePath)) return store;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
            {
                foreach (JsonProperty cls in doc.RootElement.EnumerateObject())
                {
                    List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
                    foreach (JsonElement element in cls.Value.EnumerateArray())
                    {
                        Dictionary<string, object> row = new Dictionary<string, object>();
                        foreach (JsonProperty field in element.EnumerateObject())
                        {
                            row[field.Name] = ToValue(field.Value);
                        }
                        rows.Add(row);
                    }
                    store[cls.Name] = rows;
                }
            }
            return store;
        }

        public static void Save(Dictionary<string, List<Dictionary<string, object>>> store)
        {
            JsonSerializerOptions options = new JsonSerializerOptions();
            options.WriteIndented = true;
            options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store, options));
        }

        static object ToValue(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                case JsonValueKind.Null:
                    return null;
                default:
                    return e.Clone();
            }
        }

        // Numbers compare by value, anything else by its invariant text; a missing value is lowest.
        public static int Compare(object a, object b)
        {
            if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            if (IsNumber(a) && IsNumber(b))
            {
                return System.Convert.ToDouble(a).CompareTo(System.Convert.ToDouble(b));
            }
            return string.CompareOrdinal(System.Convert.ToString(a, CultureInfo.InvariantCulture),
                System.Convert.ToString(b, CultureInfo.InvariantCulture));
        }

        static bool IsNumber(object o)
        {
            return o is int || o is long || o is double || o is float || o is short || o is byte || o is decimal;
        }
    }
}
