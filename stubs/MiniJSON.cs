// Replacement for MiniJSON's decoder, handing on to System.Text.Json: objects become Hashtable,
// arrays ArrayList, and values string, double, bool or null.
using System.Collections;
using System.Linq;
using System.Text.Json;

public static class MiniJSON
{
    public static object jsonDecode(string json)
    {
        try
        {
            using var doc = JsonDocument.Parse(json);
            return Convert(doc.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var table = new Hashtable();
                foreach (var p in e.EnumerateObject()) table[p.Name] = Convert(p.Value);
                return table;
            case JsonValueKind.Array: return new ArrayList(e.EnumerateArray().Select(Convert).ToList());
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}
