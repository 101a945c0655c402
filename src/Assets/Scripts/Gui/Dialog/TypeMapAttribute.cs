/*
 * Maps enum members or classes to a Type through an attribute that is read by reflection.
 */
using System;
using System.Linq;

namespace Assets.Scripts.Gui.Dialog
{
	public class TypeMapAttribute : Attribute
	{
		public readonly Type Type;

		public TypeMapAttribute(Type type)
		{
			Type = type;
		}

		public static Type GetTypeByEnum(Enum enumVal)
		{
			var type = enumVal.GetType();
			var memInfo = type.GetMember(Enum.GetName(type,enumVal));
			// Only the first attribute found is used, and inherited attributes are not searched
			// because the flag is false.
			var attributes = memInfo[0].GetCustomAttributes(typeof (TypeMapAttribute), false).ToArray();
			// Returns null when the enum member has no TypeMapAttribute, whereas GetTypeByClass
			// throws ArgumentException in the same situation.
			return attributes.Length > 0 ? ((TypeMapAttribute) attributes[0]).Type : null;
		}

		public static Type GetTypeByClass(object obj)
		{
			var type = obj.GetType();
			var attr = global::UWP.UWPWrapper.GetAttribute<TypeMapAttribute>(type);
			if (attr == null)
				throw new ArgumentException("Type " + type + " not implemitation TypeMapAttribute ");
			return attr.Type;
		}
	}
}
