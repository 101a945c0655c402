/*
 * Serializes Unity colors as hex strings and parses them back into colors.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Guilds.Parsing.Converters
{
	class ColorConverter : Converter<Color, string>
	{
		public override string To(Color modelValue)
		{
			return ColorToHex(modelValue);
		}

		public override Color From(string serializedValue)
		{
			return HexToColor(serializedValue);
		}

		public static Color HexToColor(string hex)
		{
			if (String.IsNullOrEmpty(hex))
			{
				// Null or empty input yields a transparent color rather than an error.
				return Color.clear;
			}

			hex = hex.Replace("0x", string.Empty);
			hex = hex.Replace("#", string.Empty);

			byte a = 255;
			if (hex.Length < 6)
			{
				throw new ArgumentException("Can't parse hex value:"+hex);
			}

			var r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
			var g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
			var b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);

			// Alpha is read only when exactly eight digits remain, so seven digits keep full
			// opacity; for example "#FF000080" gives r 255, g 0, b 0, a 128.
			if (hex.Length == 8)
			{
				a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
			}
			return new Color32(r, g, b, a);
		}

		public static string ColorToHex(Color32 color)
		{
			// Alpha is not written, so a translucent color comes back opaque after a round trip.
			string hex = $"#{color.r:X2}{color.g:X2}{color.b:X2}";
			return hex;
		}
	}

}
