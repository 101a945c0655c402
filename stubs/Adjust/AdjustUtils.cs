// Stand-in for the Adjust SDK's AdjustUtils (SDK not available): the JSON keys and helpers that the Adjust
// callback classes in the game's code use.
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace com.adjust.sdk
{
    public static class AdjustUtils
    {
        public const string KeyAdid = "adid";
        public const string KeyMessage = "message";
        public const string KeyTimestamp = "timestamp";
        public const string KeyEventToken = "eventToken";
        public const string KeyWillRetry = "willRetry";
        public const string KeyJsonResponse = "jsonResponse";

        /// <summary>The member's text, or null when it is missing.</summary>
        public static string GetJsonString(JSONNode node, string key)
        {
            if (node == null)
            {
                return null;
            }
            var child = node[key];
            return child == null ? null : child.Value;
        }

        /// <summary>Copies an object into the dictionary: objects nest as dictionaries, arrays as lists, other values as text.</summary>
        public static void WriteJsonResponseDictionary(JSONClass jsonObject, Dictionary<string, object> output)
        {
            if (jsonObject == null)
            {
                return;
            }
            foreach (var member in jsonObject)
            {
                output[member.Key] = ToObject(member.Value);
            }
        }

        public static string GetJsonResponseCompact(Dictionary<string, object> dictionary)
        {
            if (dictionary == null)
            {
                return string.Empty;
            }
            return JsonSerializer.Serialize(dictionary);
        }

        static object ToObject(JSONNode node)
        {
            if (node == null)
            {
                return null;
            }
            var obj = node.AsObject;
            if (obj != null)
            {
                var nested = new Dictionary<string, object>();
                WriteJsonResponseDictionary(obj, nested);
                return nested;
            }
            var array = node.node as JsonArray;
            if (array != null)
            {
                var list = new List<object>();
                foreach (var item in array)
                {
                    list.Add(ToObject(JSONNode.Wrap(item)));
                }
                return list;
            }
            return node.Value;
        }
    }
}
