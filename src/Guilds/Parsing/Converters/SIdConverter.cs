/*
 * Serializes SId-derived models as strings and rebuilds them through reflection, calling the
 * concrete type's string constructor.
 */
using System;
using System.Reflection;
using Guilds.Models;
using UWP;

namespace Guilds.Parsing.Converters
{
	class SIdConverter : GenericConverter<SId,string>
	{
		public override string To(Type modelType, SId modelValue)
		{
			return modelValue.GetValue();
		}

		public override SId From(Type modelType, string serializedValue)
		{
			return (SId) Activator.CreateInstance(modelType, serializedValue);
		}

		public override bool CanConvert(Type modelType, ConvertMode mode)
		{
			if (!base.CanConvert(modelType, mode))
			{
				return false;
			}
			if (mode == ConvertMode.From)
			{
				// Reading back needs a public constructor taking one string; types without one are
				// left to later converters.
				return modelType.GetConstructor(new Type[]{typeof(string)}) != null;
			}
			return true;
		}
	}
}
