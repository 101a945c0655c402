/*
 * Newtonsoft.Json converters that map struct values, typically enum members, to fixed strings.
 * KeyValueConverter builds a string-to-value map from the subclass, plus its inverse, in the
 * constructor. It writes a value as its string and reads a string back to its value. EnumConverter
 * supplies the map from the JsonValue attribute on each enum member, built once per enum type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Newtonsoft.Json;

public abstract class KeyValueConverter<T> : JsonConverter where T : struct
{
	readonly IDictionary<string, T> _valuesMap;
	readonly Dictionary<T, string> _keysMap;
	
	protected abstract IDictionary<string, T> GetValuesMap();
	
	public KeyValueConverter()
	{
		// GetValuesMap is called from the base constructor before subclass instance fields are
		// set, so it must not depend on them; EnumConverter returns a static map.
		_valuesMap = GetValuesMap();
		// The inverse map needs each value to appear once; a repeated value makes ToDictionary
		// throw.
		_keysMap = _valuesMap.ToDictionary(p => p.Value, p => p.Key);
	}
	
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		var typedValue = (T) value;
		writer.WriteValue(_keysMap[typedValue]);
	}
	
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
		JsonSerializer serializer)
	{
		// Expects a string token; text missing from the map raises ArgumentException naming the
		// text and the target type.
		var str = (string) reader.Value;
		T mapped;
		if (_valuesMap.TryGetValue(str, out mapped))
		{
			return mapped;
		}
		throw new ArgumentException(string.Format("Unknown data:'{0}' cannot convert to {1}", str, typeof(T)));
	}
	
	public override bool CanConvert(Type objectType)
	{
		return objectType == typeof(T);
	}
}

[AttributeUsage(AttributeTargets.Field)]
sealed class JsonValueAttribute : Attribute
{
	public readonly string StringValue;
	public JsonValueAttribute(string stringValue)
    {
		StringValue = stringValue;
    }
}

public class EnumConverter<T> : KeyValueConverter<T> where T : struct
{
	/// <summary>
	/// Every enum member must carry JsonValue with a distinct string: a missing attribute makes
	/// GetAttributeOfType return null and the static initializer throw, and a repeated string makes
	/// ToDictionary throw.
	/// </summary>
	static readonly IDictionary<string, T> _valuesMap = Enum.GetValues(typeof(T)).OfType<T>().ToDictionary(p => GetAttributeOfType<JsonValueAttribute>(p as Enum).StringValue, p => p);

	protected override IDictionary<string, T> GetValuesMap()
	{
		return _valuesMap;
	}

	static TAttr GetAttributeOfType<TAttr>(Enum enumVal) where TAttr : Attribute
	{
		var type = enumVal.GetType();
		// Looks the member up by its name and returns its first TAttr, or null when it has none.
		var memInfo = type.GetMember(Enum.GetName(type, enumVal));
		var attributes = memInfo[0].GetCustomAttributes(typeof(TAttr), false);
		return attributes.Any() ? (TAttr) attributes.First() : null;
	}
	
	/// <summary>
	/// Converts a string to T from the same map without going through a serializer.
	/// </summary>
	public static bool TryGetValue(string enumString, out T value)
	{
		return _valuesMap.TryGetValue(enumString, out value);
	}	
}
