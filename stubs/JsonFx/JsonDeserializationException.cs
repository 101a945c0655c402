// Stand-in for JsonFx's JsonDeserializationException (library not available): JsonReader's error for bad JSON.
using System;

namespace JsonFx.Json
{
    public class JsonDeserializationException : Exception
    {
        public JsonDeserializationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
