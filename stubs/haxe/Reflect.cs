// Stand-in for the Haxe standard library (haxe.root.Reflect, Std): reflection on dynamic values and the
// basic conversions, on top of the runtime.
using System;
using System.Globalization;
using haxe.lang;

namespace haxe.root
{
	public static class Reflect
	{
		public static bool hasField(object o, string field)
		{
			return Runtime.slowHasField(o, field);
		}

		public static object field(object o, string field)
		{
			if (o == null)
				return null;
			return Runtime.getField(o, field, FieldLookup.hash(field), false);
		}

		public static void setField(object o, string field, object value)
		{
			Runtime.setField(o, field, FieldLookup.hash(field), value);
		}

		public static Array<object> fields(object o)
		{
			Array<object> result = new Array<object>();
			IHxObject hx = o as IHxObject;
			if (hx != null)
			{
				hx.__hx_getFields(result);
				return result;
			}
			if (o == null || o is string)
				return result;
			foreach (System.Reflection.FieldInfo fi in o.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
				result.push(fi.Name);
			return result;
		}

		public static bool deleteField(object o, string field)
		{
			DynamicObject d = o as DynamicObject;
			if (d == null)
				return false;
			return d.__hx_deleteField(field, FieldLookup.hash(field));
		}

		public static object callMethod(object o, object func, Array args)
		{
			haxe.lang.Function f = func as haxe.lang.Function;
			if (f == null)
				throw HaxeException.wrap("Not a function: " + Std.@string(func));
			return f.__hx_invokeDynamic(args);
		}

		public static int compare(object a, object b)
		{
			return Runtime.compare(a, b);
		}
	}

	public static class Std
	{
		public static string @string(object s)
		{
			return s == null ? "null" : Runtime.toString(s);
		}

		// Haxe parseInt: optional sign, decimal digits (or 0x hex) at the start; null when none.
		public static Null<int> parseInt(string x)
		{
			if (x == null)
				return default(Null<int>);
			int i = 0, n = x.Length;
			while (i < n && char.IsWhiteSpace(x[i]))
				i++;
			bool neg = false;
			if (i < n && (x[i] == '-' || x[i] == '+'))
			{
				neg = x[i] == '-';
				i++;
			}
			long v = 0;
			int start;
			if (i + 1 < n && x[i] == '0' && (x[i + 1] == 'x' || x[i + 1] == 'X'))
			{
				i += 2;
				start = i;
				while (i < n && Uri.IsHexDigit(x[i]))
				{
					v = unchecked(v * 16 + Convert.ToInt32(x[i].ToString(), 16));
					i++;
				}
			}
			else
			{
				start = i;
				while (i < n && x[i] >= '0' && x[i] <= '9')
				{
					v = unchecked(v * 10 + (x[i] - '0'));
					i++;
				}
			}
			if (i == start)
				return default(Null<int>);
			return new Null<int>(unchecked((int) (neg ? -v : v)), true);
		}

		// Haxe parseFloat: the longest number at the start of the string; NaN when none.
		public static double parseFloat(string x)
		{
			if (x == null)
				return double.NaN;
			int i = 0, n = x.Length;
			while (i < n && char.IsWhiteSpace(x[i]))
				i++;
			int start = i;
			if (i < n && (x[i] == '-' || x[i] == '+'))
				i++;
			int digits = 0;
			while (i < n && char.IsDigit(x[i])) { i++; digits++; }
			if (i < n && x[i] == '.')
			{
				i++;
				while (i < n && char.IsDigit(x[i])) { i++; digits++; }
			}
			if (digits == 0)
				return double.NaN;
			if (i < n && (x[i] == 'e' || x[i] == 'E'))
			{
				int j = i + 1;
				if (j < n && (x[j] == '-' || x[j] == '+'))
					j++;
				if (j < n && char.IsDigit(x[j]))
				{
					while (j < n && char.IsDigit(x[j]))
						j++;
					i = j;
				}
			}
			return double.Parse(x.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public static int @int(double x)
		{
			return Runtime.DoubleToInt(x);
		}

		static readonly System.Random rnd = new System.Random();

		// A random Int from 0 to x-1 (0 when x <= 1).
		public static int random(int x)
		{
			if (x <= 1)
				return 0;
			lock (rnd)
				return rnd.Next(x);
		}
	}
}
