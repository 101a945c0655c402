/*
 * Reads an AJSValue as a struct type by passing it to ModelParser.ParseValue.
 */
using Guilds.Parsing;

namespace Guilds.Parsing
{
    public static class AjsValueExtensions
    {
        public static T As<T>(this AJSValue jsValue) where T : struct
        {
            return ModelParser.ParseValue<T>(jsValue);
        }
    }
}
