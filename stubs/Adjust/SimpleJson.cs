// Stand-in for SimpleJSON's JSON, JSONNode and JSONClass as the Adjust SDK files in the game name them
// (library not available): a parsed JSON tree, built on System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace com.adjust.sdk
{
    public static class JSON
    {
        /// <summary>Null when the text is not JSON.</summary>
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            try
            {
                return JSONNode.Wrap(JsonNode.Parse(text));
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }

    public class JSONNode
    {
        internal readonly JsonNode node;

        internal JSONNode(JsonNode node)
        {
            this.node = node;
        }

        internal static JSONNode Wrap(JsonNode node)
        {
            if (node == null)
            {
                return null;
            }
            return node is JsonObject ? new JSONClass((JsonObject)node) : new JSONNode(node);
        }

        /// <summary>The member of an object, or null when it is missing or this is no object.</summary>
        public JSONNode this[string key]
        {
            get
            {
                var obj = node as JsonObject;
                JsonNode child;
                return obj != null && obj.TryGetPropertyValue(key, out child) ? Wrap(child) : null;
            }
        }

        public JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        /// <summary>A string as it is; any other value as JSON text.</summary>
        public string Value
        {
            get
            {
                var value = node as JsonValue;
                string text;
                if (value != null && value.TryGetValue(out text))
                {
                    return text;
                }
                return node.ToJsonString();
            }
        }

        public override string ToString()
        {
            return node.ToJsonString();
        }
    }

    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        internal JSONClass(JsonObject node) : base(node)
        {
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            foreach (var member in (JsonObject)node)
            {
                yield return new KeyValuePair<string, JSONNode>(member.Key, Wrap(member.Value));
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
