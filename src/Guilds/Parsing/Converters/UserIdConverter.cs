/*
 * Writes a UserId as its HybridId string and rebuilds one from that string.
 */
using System;
using Guilds.Models;

namespace Guilds.Parsing.Converters
{
	class UserIdConverter : Converter<UserId,string>
	{
		public override string To(UserId modelValue)
		{
			return modelValue.HybridId;
		}

		public override UserId From(string serializedValue)
		{
			return new UserId(serializedValue);
		}
	}
}
