// Stand-in for the Haxe standard library (haxe.root.Math, Lambda, EReg, Function; haxe.Log; cs.Lib):
// the small pieces the Haxe-made C# and its client callers use.
using System;
using System.Text.RegularExpressions;
using haxe.lang;

namespace haxe.root
{
	public static class Math
	{
		// Haxe rounding: halves go up (-0.5 gives 0).
		public static int round(double v)
		{
			return Runtime.DoubleToInt(System.Math.Floor(v + 0.5));
		}
	}

	public static class Lambda
	{
		// fold(it, f, first): f(item, accumulator) over the items in order.
		public static B fold<A, B>(object it, haxe.lang.Function f, B first)
		{
			Array arr = (Array) it;
			B acc = first;
			for (int i = 0; i < arr.length; i++)
				acc = Runtime.genericCast<B>(f.__hx_invoke2_o(0.0, arr[i], 0.0, acc));
			return acc;
		}
	}

	public class EReg : HxObject
	{
		readonly Regex regex;

		// Options: i (ignore case), m (multiline), g (global, no effect on match), s (dot matches newline).
		public EReg(string r, string opt) : base(EmptyObject.EMPTY)
		{
			RegexOptions o = RegexOptions.None;
			foreach (char c in opt ?? "")
			{
				if (c == 'i') o |= RegexOptions.IgnoreCase;
				else if (c == 'm') o |= RegexOptions.Multiline;
				else if (c == 's') o |= RegexOptions.Singleline;
			}
			regex = new Regex(r, o);
		}

		public bool match(string s)
		{
			return regex.IsMatch(s);
		}
	}

	// A Haxe function value seen through its Haxe type name.
	public abstract class Function : haxe.lang.Function
	{
		protected Function(int arity, int type) : base(arity, type)
		{
		}
	}
}

namespace haxe
{
	public static class Log
	{
		// Where trace() output goes; the shared logic replaces it.
		public static haxe.lang.Function trace;
	}
}

namespace cs
{
	public static class Lib
	{
		public static haxe.root.Array<T> array<T>(T[] native)
		{
			return new haxe.root.Array<T>(native);
		}

		public static void p_nativeArray<T>(haxe.root.Array<T> arr, System.Array ret)
		{
			for (int i = 0; i < arr.length; i++)
				ret.SetValue(Runtime.ConvertTo(arr.__a[i], ret.GetType().GetElementType()), i);
		}
	}
}
