/*
 * ISerializer that delegates to JsonUtils. It writes compact, unindented JSON and reads JSON back
 * into the requested type.
 */
using Newtonsoft.Json;

namespace Utils
{
    public class JSONSerializer : ISerializer
    {
        public string Serialize<T>(T data)
        {
            return JsonUtils.Serialize(data, Formatting.None);
        }

        public T Deserialize<T>(string serializedData)
        {
            return JsonUtils.Deserialize<T>(serializedData);
        }
    }
}
