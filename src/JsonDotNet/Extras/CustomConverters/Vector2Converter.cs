/*
 * Json.NET converter that writes a Vector2 as an object with a Keys array before the x and y
 * values. CanRead is false, so Json.NET never calls ReadJson for this type. CanConvert matches
 * only the exact Vector2 type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace JsonDotNet.Extras.CustomConverters
{
  /// <summary>
  /// Serialize a <see cref="UnityEngine.Vector2"/> instance formatted as follows:
  /// { "Keys":["x","y"], "x":float, "y":float }.
  /// 
  /// Serialization is supported but Deserialization is not.
  /// </summary>
  public class Vector2Converter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      // Unboxing throws if value is not a Vector2; CanConvert limits the converter to that type.
      UnityEngine.Vector2 v = (UnityEngine.Vector2)value;
      JToken t = new JObject(new JProperty("x", v.x), new JProperty("y", v.y));

      if (t.Type != JTokenType.Object)
      {
        t.WriteTo(writer);
      }
      else
      {
        JObject o = (JObject)t;
        // Keys come from the object's own properties in order, giving ["x","y"]. AddFirst puts
        // them ahead, so (1.5, -0.5) is written as {"Keys":["x","y"],"x":1.5,"y":-0.5}.
        var keys = o.Properties()
                .Where(p => p.Name == "x" || p.Name == "y")
                .Select(p => p.Name).ToList();

        o.AddFirst(new JProperty("Keys", new JArray(keys)));
        o.WriteTo(writer);
      }
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
    }

    public override bool CanRead
    {
      get { return false; }
    }

    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(UnityEngine.Vector2);
    }
  }
}
