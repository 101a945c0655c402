/*
 * Static wrappers over the Haxe runtime that give the rest of the code one place for dynamic
 * objects, field reflection, array conversion, enum inspection and JSON. Field operations go to
 * haxe.root.Reflect, arrays go through cs.Lib and haxe.root.Array, and JSON goes through
 * haxe.Json. HaxeFactory, HaxeJSON and HaxeJSValueUtil call these members instead of touching the
 * runtime directly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public sealed class HaxeHelper
{
    /// <summary>
    /// Both reflection lookups run again on every access because nothing is cached.
    /// </summary>
    public static FieldInfo EnumIndexField { get { return typeof(haxe.lang.Enum).GetField("index"); } }
    public static MethodInfo EnumParamsMethod { get { return typeof(haxe.lang.ParamEnum).GetMethod("getParams"); } }

    public static bool IsObject(object _object)
    {
        return _object is haxe.lang.IHxObject;
    }
    public static object CreateDynamicObject()
    {
        return new haxe.lang.DynamicObject();
    }
    public static object ToHaxeArray(object[] _array)
    {
        return cs.Lib.array(_array);
    }
    /// <summary>
    /// The element type is the first generic argument when the type is generic, and object
    /// otherwise. The length comes from the public "length" field. For a generic array of three
    /// strings, this gives a string[3] filled by index.
    /// </summary>
    public static Array GetNativeArray(object haxeArray)
    {
        Type type = typeof(object);
        if (UWP.UWPWrapper.IsGenericType(haxeArray.GetType()))
        {
            type = haxeArray.GetType().GetGenericArguments()[0];
        }
        var lenghtObj = haxeArray.GetType().GetField("length").GetValue(haxeArray);
        int lenth = (int)lenghtObj;
        Array _object = Array.CreateInstance(type, lenth);
        var arry = haxeArray as haxe.root.Array;
        for (int i = 0; i < lenth; i++)
        {
            
            _object.SetValue(arry[ i ], i);
        }
        return _object;
    }
    /// <summary>
    /// The cast succeeds only when the built array's element type matches T.
    /// </summary>
    public static T[] FromHaxeArray<T>(object haxeArray)
    {
        return (T[])GetNativeArray(haxeArray);
    }
    public static T[] FromHaxeArray<T>(haxe.root.Array<object> haxeArray)
    {
      // Allocates a T[] of the Haxe array's length and lets the runtime copy the elements into it.
      Array _object = new T[haxeArray.length];
      cs.Lib.p_nativeArray(haxeArray, _object);
      return _object as T[];
    }
    public static List<string> GetFields(object _object)
    {
        // Field names are copied into a new list, so later changes to the object do not affect it.
        haxe.root.Array<object> haxeArray = haxe.root.Reflect.fields(_object);
        return new List<string>(FromHaxeArray<string>(haxeArray));
    }
    public static object GetField(object _object, string _name)
    {
        return haxe.root.Reflect.field(_object, _name);
    }
    public static bool HasField(object _object, string _name)
    {
        return haxe.root.Reflect.hasField(_object, _name);
    }
    public static void SetField(object _object, string _name, object _value)
    {
        haxe.root.Reflect.setField(_object, _name, _value);
    }
    public static void DeleteField(object _object, string _name)
    {
        haxe.root.Reflect.deleteField(_object, _name);
    }
    
    public static object GetArrayElement(object o, int i)
    {
        // Looks up and calls the runtime's "__get" method by reflection on every access.
        return o.GetType().GetMethod("__get").Invoke(o, new object[]{i});
    }
    public static object CopyObject(object _object)
    {
        return global::haxe.root.CopyObject.copyObject(_object);
    }

    public static object ParseJSON(string _json)
    {
        return haxe.Json.parse(_json);
    }
    public static string StringifyJSON(object _object)
    {
        return haxe.Json.stringify(_object, null, null);
    }
}
