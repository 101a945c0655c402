/*
 * Turns .NET values into Haxe-backed AJSValues by recursing through their structure. Null goes to
 * the factory, string-keyed dictionaries become dynamic objects, lists become Haxe arrays of
 * converted elements, and model objects recognized by ModelParser become dynamic objects of their
 * mapped properties. Anything else is wrapped by the factory. The class also clones wrapped values
 * and reads Haxe enum indexes and parameters by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using haxe.lang;
using Guilds.Parsing;

public class HaxeJSValueUtil : IJSValueUtil
{
    private readonly IFactory _factory;

    public HaxeJSValueUtil(IFactory factory)
    {
        _factory = factory;
    }

    public AJSValue Clone(AJSValue value)
    {
        return new HaxeFactory.HaxeValue(HaxeHelper.CopyObject(((HaxeFactory.HaxeValue)value)._object));
    }

    public AJSValue ConvertToJsValue(object value)
    {
        if (value == null)
            return _factory.CreateValue(value);

        // Dictionaries are checked first, so a type that is both a dictionary and a list is
        // converted as an object.
        if (value is IDictionary)
        {
            IDictionary dictionary = value as IDictionary;
            AJSValue result = new HaxeFactory.HaxeValue(HaxeHelper.CreateDynamicObject());
            foreach (DictionaryEntry item in dictionary)
            {
                if (!(item.Key is string))
                    throw new Exception("Only string keyed dictionaries are supported");
                result.SetProperty((string) item.Key, ConvertToJsValue(item.Value));
            }
            return result;
        }
        if (value is IList)
        {
            IList list = value as IList;
            List<object> result = new List<object>();
            for (int i = 0; i < list.Count; i++)
                result.Add(((HaxeFactory.HaxeValue)ConvertToJsValue(list[i]))._object);

            object[] resultArray = result.ToArray();
            object converted = HaxeHelper.ToHaxeArray(resultArray);
            return new HaxeFactory.HaxeValue(converted);
        }
        
        Type type = value.GetType();
        if (ModelParser.IsObject(null, type))
        {
            AJSValue result = new HaxeFactory.HaxeValue(HaxeHelper.CreateDynamicObject());
            foreach (var property in type.GetProperties())
            {
                // Only properties that ModelParser accepts are copied, each under its .NET
                // property name.
                if (!ModelParser.ShouldMapProperty(property))
                    continue;
                result.SetProperty(property.Name, ConvertToJsValue(property.GetValue(value, null)));
            }
            return result;
        }

        return _factory.CreateValue(value);
    }
    public int GetEnumIndex(AJSValue enumValue)
    {
        // Reads the Haxe enum's "index" field, which gives the constructor position.
        return (int)HaxeHelper.EnumIndexField.GetValue(((HaxeFactory.HaxeValue)enumValue)._object);
    }
    public AJSValue GetEnumParams(AJSValue enumValue)
    {
         // Calls getParams on the enum value and wraps the returned parameter array.
         return new HaxeFactory.HaxeValue(HaxeHelper.EnumParamsMethod.Invoke(((HaxeFactory.HaxeValue)enumValue)._object,null));
    }
}
