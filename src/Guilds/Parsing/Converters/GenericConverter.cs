/*
 * Typed base like Converter, but it passes the concrete model type through to To and From, so one
 * converter can serve a whole family of derived types.
 */
using System;

namespace Guilds.Parsing.Converters
{
	abstract class GenericConverter<TModelType,TSerializedType> : IConverter
	{
		public abstract TSerializedType To(Type modelType, TModelType modelValue);

		public abstract TModelType From(Type modelType, TSerializedType serializedValue);

		object IConverter.To(Type modelType, object modelValue)
		{
			return To(modelType, (TModelType) modelValue);
		}

		object IConverter.From(Type modelType, object serializedValue)
		{
			return From(modelType, (TSerializedType) serializedValue);
		}

		object IConverter.FromAJS(Type modelType, AJSValue value)
		{
			return From(modelType, value.As<TSerializedType>());
		}

		public virtual bool CanConvert(Type modelType, ConvertMode mode)
		{
			// Accepts the model type itself and any type derived from it; subclasses can narrow
			// this further.
			return typeof(TModelType).IsAssignableFrom(modelType);
		}

		public virtual string HaxeTypeName(Type modelType)
		{
			return HaxeTypeNames.GetHaxeTypeName(typeof(TSerializedType));
		}
	}
}
