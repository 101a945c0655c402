/*
 * Composite converter that hands each request to the first inner converter accepting the model
 * type and direction. CanConvert succeeds if any inner converter accepts. To, From, FromAJS and
 * HaxeTypeName pick with First, so they throw when none accepts. From and FromAJS log the failing
 * type and value before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Guilds.Parsing.Converters
{
	/// <summary>
	///   Type Mapping
	/// </summary>
	class BasicTypesConverter : IConverter
	{
		/// <summary>
		/// Order decides which converter wins when several accept a type, because every lookup
		/// takes the first match; SimpleCastConverter is asked before all the others.
		/// </summary>
		readonly List<IConverter> _converters 
			= new List<IConverter>
			{
				new SimpleCastConverter(),
				new ColorConverter(),
				new EnumConverter(),
				new UserIdConverter(),
				new SocialLinkIdConverter(),
				new IdConverter(),
				new SIdConverter()
			};  

		public bool CanConvert(Type modelType, ConvertMode mode)
		{
			return _converters.Any( p => p.CanConvert(modelType, mode));
		}

		public object To(Type modelType, object modelValue)
		{
			return _converters
				.First(p => p.CanConvert(modelType, ConvertMode.To))
				.To(modelType, modelValue);
		}

		public object From(Type modelType, object serializedValue)
		{
			try
			{
				return _converters
					.First(p => p.CanConvert(modelType, ConvertMode.From))
					.From(modelType, serializedValue);
			}
			catch (Exception e)
			{
				DebugLogs.D.LogError("Models", "Cant create type:" + modelType.Name + "  from:" + serializedValue + " of type:" + (serializedValue == null ? "NULL" : serializedValue.GetType().Name));
				DebugLogs.D.LogException("Models", e);
				// A bare throw rethrows after logging and keeps the original stack trace.
				throw;
			}
		}

		public object FromAJS(Type modelType, AJSValue value)
		{
			try
			{
				return _converters
					.First(p => p.CanConvert(modelType, ConvertMode.From))
					.FromAJS(modelType, value);
			}
			catch (Exception e)
			{
				DebugLogs.D.LogError("Models", "Cant create type:" + modelType.Name + "  from ajs:" + value);
				DebugLogs.D.LogException("Models", e);
				throw;
			}
		}

		/// <summary>
		/// The serialized type name is chosen by the converter that accepts the type for reading.
		/// </summary>
		public string HaxeTypeName(Type modelType)
		{
			var converter = _converters
				.First(p => p.CanConvert(modelType, ConvertMode.From));
			return converter.HaxeTypeName(modelType);
		}
	}
}
