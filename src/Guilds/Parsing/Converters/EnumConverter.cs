/*
 * Writes enums as ints when the type carries EnumIntAttribute and otherwise as names, in snake
 * case when EnumToLowercaseAttribute is present. Reading reverses whichever form it is given.
 */
using System;
using Guilds.Attributes;

namespace Guilds.Parsing.Converters
{
	class EnumConverter : IConverter
	{
		public bool CanConvert(Type modelType, ConvertMode mode)
		{
			return UWP.UWPWrapper.IsEnum(modelType);
		}

		public bool IsIntBased(Type modelType)
		{
			return UWP.UWPWrapper.HasAttribute<EnumIntAttribute>(modelType);
		}

		public object To(Type modelType, object modelValue) 
		{
			if (IsIntBased(modelType))
			{
				return Convert.ToInt32(modelValue);
			}
			
			// Haxe uses lowercase enum types on the server.
			if (UWP.UWPWrapper.HasAttribute<EnumToLowercaseAttribute>(modelType))
			{
				return ModelParser.ToSnakeCase(Enum.GetName(modelType, modelValue));
			}

			return Enum.GetName(modelType, modelValue);
		}

		public object From(Type modelType, object serializedValue)
		{
			// Numeric input is taken as the underlying value even for name-based enums; Int64 goes
			// through Convert.ToInt32, which throws outside the int range.
			if(IsIntBased(modelType) || serializedValue is Int32 || serializedValue is Int64)
			{
				return Enum.ToObject(modelType, Convert.ToInt32(serializedValue));
			}
			var str = (string) serializedValue;
			if (UWP.UWPWrapper.HasAttribute<EnumToLowercaseAttribute>(modelType))
			{
				str = ModelParser.FromSnakeCase(str);
			}
			return Enum.Parse(modelType, str);
		}

		public object FromAJS(Type modelType, AJSValue value)
		{
			// AJS numbers are read as int and all other values as strings, then passed to From.
			return IsIntBased(modelType) || value.IsNumber
				? From(modelType, value.AsInt) 
				: From(modelType, value.AsString);
		}


		public string HaxeTypeName(Type modelType)
		{
			return modelType.Name;
		}
	}
}
