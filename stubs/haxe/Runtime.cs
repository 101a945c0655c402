// Stand-in for the Haxe C# target's runtime (haxe.lang.Runtime): dynamic field access by name and hash,
// dynamic calls, conversions, comparison and equality as the Haxe-made C# calls them.
using System;
using System.Globalization;
using System.Reflection;

namespace haxe.lang
{
	public static class Runtime
	{
		// The value of a field that is absent (seen by Reflect.hasField and by __hx_invokeN arguments).
		public static readonly object undefined = new object();

		const BindingFlags InstanceMembers = BindingFlags.Public | BindingFlags.Instance;
		const BindingFlags StaticMembers = BindingFlags.Public | BindingFlags.Static;

		public static object getField(object obj, string field, int fieldHash, bool throwErrors)
		{
			if (obj == null)
			{
				if (throwErrors)
					throw new NullReferenceException("Cannot access field '" + field + "' of null.");
				return null;
			}
			IHxObject hx = obj as IHxObject;
			if (hx != null)
				return hx.__hx_getField(field, fieldHash, throwErrors, false, false);
			return slowGetField(obj, field, throwErrors);
		}

		public static double getField_f(object obj, string field, int fieldHash, bool throwErrors)
		{
			if (obj == null)
			{
				if (throwErrors)
					throw new NullReferenceException("Cannot access field '" + field + "' of null.");
				return 0.0;
			}
			IHxObject hx = obj as IHxObject;
			if (hx != null)
				return hx.__hx_getField_f(field, fieldHash, throwErrors, false);
			return toDouble(slowGetField(obj, field, throwErrors));
		}

		public static object setField(object obj, string field, int fieldHash, object value)
		{
			IHxObject hx = obj as IHxObject;
			if (hx != null)
				return hx.__hx_setField(field, fieldHash, value, false);
			return slowSetField(obj, field, value);
		}

		public static double setField_f(object obj, string field, int fieldHash, double value)
		{
			IHxObject hx = obj as IHxObject;
			if (hx != null)
				return hx.__hx_setField_f(field, fieldHash, value, false);
			slowSetField(obj, field, value);
			return value;
		}

		public static object callField(object obj, string field, int fieldHash, haxe.root.Array args)
		{
			if (obj == null)
				throw new NullReferenceException("Cannot call field '" + field + "' of null.");
			IHxObject hx = obj as IHxObject;
			if (hx != null)
				return hx.__hx_invokeField(field, fieldHash, args);
			return slowCallField(obj, field, args);
		}

		public static object slowGetField(object obj, string field, bool throwErrors)
		{
			if (obj == null)
				return null;
			if (obj is string && field == "length")
				return ((string) obj).Length;
			object value;
			if (TryGetMember(obj, field, out value))
				return value;
			if (throwErrors)
				throw HaxeException.wrap("Field not found: " + field);
			return null;
		}

		public static object slowSetField(object obj, string field, object value)
		{
			if (obj == null)
				throw new NullReferenceException("Cannot set field '" + field + "' of null.");
			if (!TrySetMember(obj, field, value))
				throw HaxeException.wrap("Cannot set field: " + field);
			return value;
		}

		public static bool slowHasField(object obj, string field)
		{
			if (obj == null)
				return false;
			IHxObject hx = obj as IHxObject;
			if (hx != null)
				return hx.__hx_getField(field, FieldLookup.hash(field), false, true, false) != undefined;
			object value;
			return TryGetMember(obj, field, out value);
		}

		public static object slowCallField(object obj, string field, haxe.root.Array args)
		{
			Type t = obj as Type;
			object target = t == null ? obj : null;
			if (t == null)
				t = obj.GetType();
			return InvokeMethod(t, target, field, ArgsOf(args));
		}

		internal static object[] ArgsOf(haxe.root.Array args)
		{
			if (args == null)
				return new object[0];
			object[] a = new object[args.length];
			for (int i = 0; i < a.Length; i++)
				a[i] = args[i];
			return a;
		}

		// Reads a public field or property, or gives a method as a closure; a Type reads its statics.
		internal static bool TryGetMember(object obj, string name, out object value)
		{
			value = null;
			Type t = obj as Type;
			object target = obj;
			BindingFlags flags = InstanceMembers;
			if (t != null)
			{
				target = null;
				flags = StaticMembers;
			}
			else
				t = obj.GetType();
			FieldInfo fi = t.GetField(name, flags);
			if (fi != null)
			{
				value = fi.GetValue(target);
				return true;
			}
			PropertyInfo pi = t.GetProperty(name, flags);
			if (pi != null && pi.GetIndexParameters().Length == 0 && pi.CanRead)
			{
				value = pi.GetValue(target);
				return true;
			}
			if (HasMethod(t, name, target == null))
			{
				value = new Closure(obj, name, FieldLookup.hash(name));
				return true;
			}
			return false;
		}

		internal static bool HasMethod(Type t, string name, bool isStatic)
		{
			foreach (MethodInfo mi in t.GetMethods(isStatic ? StaticMembers : InstanceMembers))
				if (mi.Name == name)
					return true;
			return false;
		}

		internal static bool TrySetMember(object obj, string name, object value)
		{
			Type t = obj as Type;
			object target = obj;
			BindingFlags flags = InstanceMembers;
			if (t != null)
			{
				target = null;
				flags = StaticMembers;
			}
			else
				t = obj.GetType();
			FieldInfo fi = t.GetField(name, flags);
			if (fi != null && !fi.IsInitOnly)
			{
				fi.SetValue(target, ConvertTo(value, fi.FieldType));
				return true;
			}
			PropertyInfo pi = t.GetProperty(name, flags);
			if (pi != null && pi.CanWrite && pi.GetIndexParameters().Length == 0)
			{
				pi.SetValue(target, ConvertTo(value, pi.PropertyType));
				return true;
			}
			return false;
		}

		internal static object InvokeMethod(Type t, object target, string name, object[] args)
		{
			BindingFlags flags = target == null ? StaticMembers : InstanceMembers;
			// Overloads are tried in the order GetMethods returns them, and the first whose
			// parameter count fits is called, with its arguments coerced by ConvertTo; argument
			// types play no part in the choice, whereas the Haxe runtime's dynamic call also
			// matches argument types to parameter types.
			foreach (MethodInfo mi in t.GetMethods(flags))
			{
				if (mi.Name != name || mi.ContainsGenericParameters)
					continue;
				ParameterInfo[] ps = mi.GetParameters();
				if (ps.Length < args.Length)
					continue;
				bool fits = true;
				for (int i = args.Length; i < ps.Length; i++)
					fits &= ps[i].IsOptional || !ps[i].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[i].ParameterType) != null || IsHaxeNull(ps[i].ParameterType);
				if (!fits)
					continue;
				object[] call = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
					call[i] = i < args.Length ? ConvertTo(args[i], ps[i].ParameterType) : (ps[i].IsOptional ? ps[i].DefaultValue : DefaultOf(ps[i].ParameterType));
				try
				{
					object result = mi.Invoke(target, call);
					INullValue n = result as INullValue;
					return n != null ? n.toDynamic() : result;
				}
				catch (TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					throw;
				}
			}
			throw HaxeException.wrap("Method not found: " + name);
		}

		static bool IsHaxeNull(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Null<>);
		}

		static object DefaultOf(Type t)
		{
			return t.IsValueType ? Activator.CreateInstance(t) : null;
		}

		// Converts a dynamic value to a parameter or field type, as the generated casts would.
		internal static object ConvertTo(object value, Type t)
		{
			if (t == typeof(object))
				return value;
			if (value == null)
				return DefaultOf(t);
			if (t.IsInstanceOfType(value))
				return value;
			if (t == typeof(int))
				return toInt(value);
			if (t == typeof(double))
				return toDouble(value);
			if (t == typeof(bool))
				return toBool(value);
			if (t == typeof(string))
				return toString(value);
			if (IsHaxeNull(t))
				return t.GetMethod("ofDynamic").MakeGenericMethod(t.GetGenericArguments()[0]).Invoke(null, new object[] { value });
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(haxe.root.Array<>) && value is haxe.root.Array)
				return t.GetMethod("__hx_cast").MakeGenericMethod(t.GetGenericArguments()[0]).Invoke(null, new object[] { value });
			return value;
		}

		public static T genericCast<T>(object obj)
		{
			if (obj is T)
				return (T) obj;
			if (obj == null)
				return default(T);
			return (T) ConvertTo(obj, typeof(T));
		}

		public static bool isInt(object obj)
		{
			if (obj == null)
				return false;
			switch (Type.GetTypeCode(obj.GetType()))
			{
				case TypeCode.Int32:
				case TypeCode.Int16:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.UInt16:
					return true;
				case TypeCode.Double:
				case TypeCode.Single:
				case TypeCode.Int64:
				case TypeCode.UInt32:
				case TypeCode.UInt64:
				case TypeCode.Decimal:
					double d = ((IConvertible) obj).ToDouble(CultureInfo.InvariantCulture);
					return d >= int.MinValue && d <= int.MaxValue && d == Math.Floor(d);
				default:
					return false;
			}
		}

		static bool isNumber(object obj)
		{
			if (obj == null)
				return false;
			switch (Type.GetTypeCode(obj.GetType()))
			{
				case TypeCode.Int32:
				case TypeCode.Double:
				case TypeCode.Single:
				case TypeCode.Int64:
				case TypeCode.Int16:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.UInt64:
				case TypeCode.Decimal:
					return true;
				default:
					return false;
			}
		}

		public static int toInt(object obj)
		{
			if (obj == null)
				return 0;
			if (obj is int)
				return (int) obj;
			if (obj is double)
				return DoubleToInt((double) obj);
			if (obj is string)
			{
				Null<int> n = haxe.root.Std.parseInt((string) obj);
				return n.hasValue ? n.value : 0;
			}
			if (obj is bool)
				return (bool) obj ? 1 : 0;
			IConvertible c = obj as IConvertible;
			if (c != null)
				return DoubleToInt(c.ToDouble(CultureInfo.InvariantCulture));
			throw new InvalidCastException("Cannot convert " + obj.GetType() + " to Int");
		}

		// Truncates toward zero, wrapping as a 32-bit int.
		internal static int DoubleToInt(double d)
		{
			if (double.IsNaN(d) || double.IsInfinity(d))
				return 0;
			d = Math.Truncate(d);
			if (d >= int.MinValue && d <= int.MaxValue)
				return (int) d;
			return unchecked((int) (long) (d % 4294967296.0));
		}

		public static double toDouble(object obj)
		{
			if (obj == null)
				return 0.0;
			if (obj is double)
				return (double) obj;
			if (obj is int)
				return (int) obj;
			if (obj is string)
				return haxe.root.Std.parseFloat((string) obj);
			if (obj is bool)
				return (bool) obj ? 1.0 : 0.0;
			IConvertible c = obj as IConvertible;
			if (c != null)
				return c.ToDouble(CultureInfo.InvariantCulture);
			throw new InvalidCastException("Cannot convert " + obj.GetType() + " to Float");
		}

		/// <summary>
		/// Non-Bool values are converted here: only the exact string "true" gives true, a number
		/// gives true when it is non-zero, and any other non-null object gives true. The Haxe
		/// runtime's toBool instead casts the value to bool, so it throws for anything but a Bool
		/// or null.
		/// </summary>
		public static bool toBool(object obj)
		{
			if (obj == null)
				return false;
			if (obj is bool)
				return (bool) obj;
			if (obj is string)
				return (string) obj == "true";
			if (isNumber(obj))
				return toDouble(obj) != 0.0;
			return true;
		}

		// A dynamic value as a String: null stays null (Std.string gives "null").
		public static string toString(object obj)
		{
			if (obj == null)
				return null;
			string s = obj as string;
			if (s != null)
				return s;
			if (obj is bool)
				return (bool) obj ? "true" : "false";
			if (obj is double)
				return DoubleToString((double) obj);
			if (obj is float)
				return DoubleToString((float) obj);
			IFormattable f = obj as IFormattable;
			if (f != null)
				return f.ToString(null, CultureInfo.InvariantCulture);
			return obj.ToString();
		}

		internal static string DoubleToString(double d)
		{
			if (double.IsNaN(d))
				return "NaN";
			if (double.IsPositiveInfinity(d))
				return "Infinity";
			if (double.IsNegativeInfinity(d))
				return "-Infinity";
			if (d == Math.Floor(d) && Math.Abs(d) < 1e15)
				return ((long) d).ToString(CultureInfo.InvariantCulture);
			return d.ToString("R", CultureInfo.InvariantCulture);
		}

		public static string concat(string s1, string s2)
		{
			return (s1 ?? "null") + (s2 ?? "null");
		}

		// Haxe `+` on dynamic values: strings join, numbers add.
		public static object plus(object a, object b)
		{
			if (a is string || b is string)
				return concat(haxe.root.Std.@string(a), haxe.root.Std.@string(b));
			if (a is int && b is int)
				return unchecked((int) a + (int) b);
			if (isNumber(a) && isNumber(b))
				return toDouble(a) + toDouble(b);
			if (a == null && b == null)
				return null;
			return toDouble(a) + toDouble(b);
		}

		public static int compare(object a, object b)
		{
			if (ReferenceEquals(a, b))
				return 0;
			if (a == null)
				return -1;
			if (b == null)
				return 1;
			string sa = a as string;
			if (sa != null)
				return Math.Sign(string.CompareOrdinal(sa, toString(b)));
			if (isNumber(a) && isNumber(b))
			{
				double da = toDouble(a), db = toDouble(b);
				return da < db ? -1 : (da > db ? 1 : 0);
			}
			IComparable c = a as IComparable;
			if (c != null)
				return Math.Sign(c.CompareTo(b));
			throw new ArgumentException("Cannot compare " + a.GetType() + " and " + b.GetType());
		}

		public static bool eq(object v1, object v2)
		{
			if (ReferenceEquals(v1, v2))
				return true;
			if (v1 == null || v2 == null)
				return false;
			if (isNumber(v1))
				return isNumber(v2) && toDouble(v1) == toDouble(v2);
			if (v1 is string || v2 is string)
				return v1 is string && v2 is string && (string) v1 == (string) v2;
			if (v1 is bool || v2 is bool)
				return v1.Equals(v2);
			if (v1 is Type && v2 is Type)
				return typeEq(v1, v2);
			Enum e1 = v1 as Enum;
			if (e1 != null && !(v1 is ParamEnum))
				return v1.GetType() == v2.GetType() && e1.index == ((Enum) v2).index;
			return false;
		}

		public static bool valEq(object v1, object v2)
		{
			return eq(v1, v2);
		}

		public static bool refEq(object v1, object v2)
		{
			return eq(v1, v2);
		}

		public static bool typeEq(object t1, object t2)
		{
			if (ReferenceEquals(t1, t2))
				return true;
			if (t1 == null || t2 == null)
				return false;
			return t1.Equals(t2);
		}

		// Names that clash with C# keywords are prefixed with @ in the Haxe-made C#; the runtime uses the plain name.
		public static string undecorate(string s)
		{
			if (s != null && s.Length > 1 && s[0] == '@')
				return s.Substring(1);
			return s;
		}
	}
}
