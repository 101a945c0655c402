// Stand-in for the Haxe C# target's runtime (haxe.lang.Enum, ParamEnum, Class, StringExt): enum values,
// the class-value type, and the String methods the Haxe-made C# calls statically.
using System;

namespace haxe.lang
{
	public class Enum
	{
		public readonly int index;

		public Enum(int index)
		{
			this.index = index;
		}

		public virtual string getTag()
		{
			return index.ToString();
		}

		public virtual haxe.root.Array<object> getParams()
		{
			return new haxe.root.Array<object>();
		}

		public override string ToString()
		{
			return getTag();
		}
	}

	public class ParamEnum : Enum
	{
		public readonly object[] @params;

		public ParamEnum(int index, object[] @params) : base(index)
		{
			this.@params = @params ?? new object[0];
		}

		public override haxe.root.Array<object> getParams()
		{
			return new haxe.root.Array<object>((object[]) @params.Clone());
		}

		public override string ToString()
		{
			if (@params.Length == 0)
				return getTag();
			string[] parts = new string[@params.Length];
			for (int i = 0; i < parts.Length; i++)
				parts[i] = haxe.root.Std.@string(@params[i]);
			return getTag() + "(" + string.Join(",", parts) + ")";
		}

		public override bool Equals(object obj)
		{
			ParamEnum other = obj as ParamEnum;
			if (other == null || other.GetType() != GetType() || other.index != index || other.@params.Length != @params.Length)
				return false;
			for (int i = 0; i < @params.Length; i++)
				if (!haxe.root.Type.enumEq<object>(@params[i], other.@params[i]))
					return false;
			return true;
		}

		public override int GetHashCode()
		{
			return index;
		}
	}

	// A Haxe class value; at run time classes are System.Type objects.
	public class Class
	{
	}

	public static class StringExt
	{
		public static haxe.root.Array<object> split(string me, string delimiter)
		{
			string[] parts;
			if (delimiter.Length == 0)
			{
				parts = new string[me.Length];
				for (int i = 0; i < me.Length; i++)
					parts[i] = me[i].ToString();
			}
			else
				parts = me.Split(new string[] { delimiter }, StringSplitOptions.None);
			object[] native = new object[parts.Length];
			Array.Copy(parts, native, parts.Length);
			return new haxe.root.Array<object>(native);
		}

		public static int indexOf(string me, string str, Null<int> startIndex)
		{
			int start = startIndex.hasValue ? startIndex.value : 0;
			if (start < 0)
			{
				start += me.Length;
				if (start < 0)
					start = 0;
			}
			if (start > me.Length)
				return -1;
			return me.IndexOf(str, start, StringComparison.Ordinal);
		}
	}
}
