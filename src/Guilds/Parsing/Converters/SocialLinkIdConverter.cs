/*
 * Writes a SocialLinkId as its Id string and rebuilds one from it, with null as the second
 * constructor argument.
 */
using System;
using Guilds.Models;

namespace Guilds.Parsing.Converters
{
	class SocialLinkIdConverter : Converter<SocialLinkId,string>
	{
		public override string To(SocialLinkId modelValue)
		{
			return modelValue.Id;
		}

		public override SocialLinkId From(string serializedValue)
		{
			return new SocialLinkId(serializedValue, null);
		}
	}
}
