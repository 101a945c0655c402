using System;

namespace Guilds.Parsing.Converters
{
	/// <summary>
	/// Handles types that primarily are non-complex that can be assined directly to another
	/// </summary>
	class SimpleCastConverter : IConverter
	{
		public bool CanConvert(Type modelType, ConvertMode mode)
		{
			return AJSValue.CanBeCastedTo(modelType);
		}

		// Both types can be casted directy
		public object To(Type modelType, object modelValue)
		{
			return modelValue;
		}

		public object From(Type modelType, object serializedValue)
		{
			// Want to cast string to int.
			if (modelType == typeof(Int32) && serializedValue is string)
			{
				// Int32.Parse throws FormatException on non-numeric text instead of returning a
				// default.
				return Int32.Parse((string)serializedValue);
			}

			// Convert.ChangeType covers the remaining primitive conversions.
			return Convert.ChangeType(serializedValue, modelType);
		}


		public object FromAJS(Type modelType, AJSValue value)
		{
			// An AJSValue target gets the raw value with no conversion.
			if (modelType == typeof(AJSValue))
			{
				return value;
			}

			return From(modelType, value.As(modelType));
		}

		public string HaxeTypeName(Type modelType)
		{
			return HaxeTypeNames.GetHaxeTypeName(modelType);
		}
	}
}
