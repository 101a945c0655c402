using System.Collections.Generic;

namespace Guilds.Parsing.Converters
{
	// Maps C# types to Haxe type names so we can serialize types correctly.
	internal static class HaxeTypeNames
	{
		/// <summary>
		/// long and int both map to "Int", and float and double both map to "Float".
		/// </summary>
		readonly static Dictionary<System.Type, string> _haxeTypeMap = new Dictionary<System.Type, string> 
		{
			{ typeof(int), "Int" },
			{ typeof(long), "Int" },
			{ typeof(string), "String" },
			{ typeof(bool), "Bool" },
			{ typeof(float), "Float" },
			{ typeof(double), "Float" },
			{ typeof(AJSValue), "Dynamic" }
		};

		/// <summary>
		/// returns the haxe name for the given C# Type.
		/// </summary>
		public static string GetHaxeTypeName(System.Type type)
		{
			string haxeName;
			if (!_haxeTypeMap.TryGetValue(type, out haxeName))
			{
				// Types not in the map fall back to their C# name, which must match the Haxe type
				// name.
				haxeName = type.Name; // it must be a custom type, returns the C# name, which is the same.
			}
			
			return haxeName;
		}
	}
}
