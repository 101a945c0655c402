/*
 * Loads a helper script from Unity resources and uses it to clone script values, convert CLR
 * objects into script values, and read enum-shaped arrays. The helper script object lives as long
 * as this instance. It is released on Dispose, or by the finalizer if Dispose is not called.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Guilds.Parsing;
using UnityEngine;

public class JSValueUtil : IDisposable, IJSValueUtil
{
    private readonly IFactory _factory;
    private readonly AJSValue _scriptObject;

    public JSValueUtil(IFactory factory)
    {
        _factory = factory;
        // Load JSValueUtil script from Resources

        var textAsset = Resources.Load("JScripts/JSValueUtil") as TextAsset;

        // A missing resource stops construction with an exception, so no instance exists without
        // its helper script.
        if (textAsset == null)
            throw new Exception("have no JSValueUtil file in resources");

        var byteArray = Encoding.UTF8.GetBytes(textAsset.text);

        var stream = new MemoryStream(byteArray);

        var reader = new StreamReader(stream);

        _scriptObject = factory.CreateValue(reader.ReadToEnd(), "createUtil");
    }

    public AJSValue Clone(AJSValue value)
    {
        var result = _scriptObject.Invoke("clone", value);
        _factory.ProtectObject(result);
        return result;
    }

    public AJSValue ConvertToJsValue(object value)
    {
        if (value == null)
        {
            return _factory.CreateValue(value);
        }

        var t = value.GetType();

        // Dictionaries are checked before lists, and arrays implement IList, so they become script
        // arrays. Each member is converted recursively.
        if (value is IDictionary)
        {
            var dictionary = (IDictionary) value;
            var jsObject = _scriptObject.Invoke("createObject");
            foreach (DictionaryEntry kvp in dictionary)
            {
                // A non-string key throws, and the partly built object is never returned.
                if (!(kvp.Key is string))
                    throw new Exception("Only string keyed dictionaries are supported");
                jsObject.SetProperty((string) kvp.Key, ConvertToJsValue(kvp.Value));
            }
            return jsObject;
        }

        if (value is IList)
        {
            var enumerable = (IList) value;
            var jsObject = _scriptObject.Invoke("createArray");
            var i = 0;
            foreach (var o in enumerable)
            {
                // List items are stored under their index as text, so a list [a, b] sets
                // properties "0" and "1".
                jsObject.SetProperty(i.ToString(), ConvertToJsValue(o));
                i++;
            }
            return jsObject;
        }

        if (ModelParser.IsObject(null, t))
        {
            var jsObject = _scriptObject.Invoke("createObject");

            foreach (var p in t.GetProperties())
            {
                if (ModelParser.ShouldMapProperty(p))
                    jsObject.SetProperty(p.Name, ConvertToJsValue(p.GetValue(value, null)));
            }

            return jsObject;
        }

        return _factory.CreateValue(value);
    }

    public int GetEnumIndex(AJSValue enumValue)
    {
        // Element 1 is read as the index, and parameters start at element 2. So for [x, 3, a, b]
        // this returns 3 and GetEnumParams returns [a, b].
        return enumValue[1].AsInt;
    }

    public AJSValue GetEnumParams(AJSValue enumValue)
    {
        return enumValue.Invoke("slice", _factory.CreateValue(2));
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        UnInit();
    }

    ~JSValueUtil()
    {
        UnInit();
    }

    private void UnInit()
    {
        // Any failure during release is swallowed, which keeps the finalizer path from throwing.
        try
        {
            _factory.ReleaseObject(_scriptObject);
        }
        catch (Exception)
        {
        }
    }
}
