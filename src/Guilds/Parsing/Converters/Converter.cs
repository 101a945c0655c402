/*
 * Typed base for converters with fixed model and serialized types. The untyped IConverter members
 * cast their arguments and delegate to the abstract typed To and From. AJS values are first
 * unwrapped as the serialized type.
 */
using System;
namespace Guilds.Parsing.Converters
{
	abstract class Converter<TModelType, TSerializedType> : IConverter
	{
		public abstract TSerializedType To(TModelType modelValue);

		public abstract TModelType From(TSerializedType serializedValue);

		object IConverter.To(Type modelType, object modelValue)
		{
			return To((TModelType)modelValue);
		}

		object IConverter.From(Type modelType, object serializedValue)
		{
			return From((TSerializedType)serializedValue);
		}

		object IConverter.FromAJS(Type modelType, AJSValue value)
		{
			return From(value.As<TSerializedType>());
		}

		public virtual bool CanConvert(Type modelType, ConvertMode mode)
		{
			// Only an exact type match is accepted, so subclasses of the model type are rejected.
			return typeof(TModelType) == modelType;
		}

		public virtual string HaxeTypeName(Type modelType)
		{
			return HaxeTypeNames.GetHaxeTypeName(typeof(TSerializedType));
		}
	}
}
