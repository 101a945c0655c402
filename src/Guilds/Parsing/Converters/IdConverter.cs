/*
 * Serializes Id-derived models as ints and rebuilds them through reflection, calling the concrete
 * type's int constructor.
 */
using System;
using System.Reflection;
using Guilds.Models;
using UWP;

namespace Guilds.Parsing.Converters
{
	class IdConverter : GenericConverter<Id,int>
	{
		public override int To(Type modelType, Id modelValue)
		{
			return modelValue.GetValue();
		}

		public override Id From(Type modelType, int serializedValue)
		{
			return (Id) Activator.CreateInstance(modelType, serializedValue);
		}

		public override bool CanConvert(Type modelType, ConvertMode mode)
		{
			if (!base.CanConvert(modelType, mode))
			{
				return false;
			}
			if (mode == ConvertMode.From)
			{
				// Reading back needs a public constructor taking one int; types without one are
				// left to later converters.
				return modelType.GetConstructor(new Type[] {typeof(int)}) != null;
			}
			return true;
		}
	}
}
