// Stand-in for JsonFx's JsonFx.Json.JsonReader (library not available): reads JSON text into plain objects:
// objects as Dictionary<string, object>, arrays as object[], whole numbers as int (long when larger),
// other numbers as double. Built on System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        public static object Deserialize(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            try
            {
                using (var document = JsonDocument.Parse(value))
                {
                    return Read(document.RootElement);
                }
            }
            catch (JsonException e)
            {
                throw new JsonDeserializationException(e.Message, e);
            }
        }

        static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new Dictionary<string, object>();
                    foreach (var member in element.EnumerateObject())
                    {
                        obj[member.Name] = Read(member.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in element.EnumerateArray())
                    {
                        list.Add(Read(item));
                    }
                    return list.ToArray();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    int i;
                    if (element.TryGetInt32(out i))
                    {
                        return i;
                    }
                    long l;
                    if (element.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
