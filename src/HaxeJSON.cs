/*
 * Converts between JSON text and HaxeValue wrappers using the Haxe runtime's JSON parser and
 * stringifier.
 */
using haxe.lang;
public class HaxeJSON : IJSON
{
    public string ToString(AJSValue v)
    {
        return HaxeHelper.StringifyJSON(((HaxeFactory.HaxeValue)v)._object);
    }
    public AJSValue ToValue(string json)
    {
        return new HaxeFactory.HaxeValue(HaxeHelper.ParseJSON(json));
    }
}
