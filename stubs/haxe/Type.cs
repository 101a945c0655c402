// Stand-in for the Haxe standard library (haxe.root.Type, ValueType): run-time type of values, enum
// equality and class instantiation.
using System;
using haxe.lang;

namespace haxe.root
{
	public class ValueType : ParamEnum
	{
		public ValueType(int index, object[] @params) : base(index, @params)
		{
		}

		public static readonly string[] __hx_constructs = new string[] { "TNull", "TInt", "TFloat", "TBool", "TObject", "TFunction", "TClass", "TEnum", "TUnknown" };

		public static readonly ValueType TNull = new ValueType(0, null);
		public static readonly ValueType TInt = new ValueType(1, null);
		public static readonly ValueType TFloat = new ValueType(2, null);
		public static readonly ValueType TBool = new ValueType(3, null);
		public static readonly ValueType TObject = new ValueType(4, null);
		public static readonly ValueType TFunction = new ValueType(5, null);
		public static readonly ValueType TUnknown = new ValueType(8, null);

		public static ValueType TClass(System.Type c)
		{
			return new ValueType(6, new object[] { c });
		}

		public static ValueType TEnum(System.Type e)
		{
			return new ValueType(7, new object[] { e });
		}

		public override string getTag()
		{
			return __hx_constructs[index];
		}
	}

	public static class Type
	{
		public static ValueType @typeof(object v)
		{
			if (v == null)
				return ValueType.TNull;
			if (v is int)
				return ValueType.TInt;
			if (v is double)
				return Runtime.isInt(v) ? ValueType.TInt : ValueType.TFloat;
			if (v is bool)
				return ValueType.TBool;
			if (v is haxe.lang.Function)
				return ValueType.TFunction;
			if (v is DynamicObject)
				return ValueType.TObject;
			if (v is System.Type)
				return ValueType.TObject;
			if (v is haxe.lang.Enum)
				return ValueType.TEnum(v.GetType());
			return ValueType.TClass(v.GetType());
		}

		public static bool enumEq<T>(T a, T b)
		{
			if (ReferenceEquals(a, b))
				return true;
			if (a == null || b == null)
				return false;
			haxe.lang.Enum ea = a as haxe.lang.Enum;
			if (ea == null)
				return Runtime.eq(a, b);
			haxe.lang.Enum eb = b as haxe.lang.Enum;
			if (eb == null || ea.GetType() != eb.GetType() || ea.index != eb.index)
				return false;
			ParamEnum pa = ea as ParamEnum, pb = eb as ParamEnum;
			if (pa == null || pb == null)
				return pa == pb;
			if (pa.@params.Length != pb.@params.Length)
				return false;
			for (int i = 0; i < pa.@params.Length; i++)
				if (!enumEq<object>(pa.@params[i], pb.@params[i]))
					return false;
			return true;
		}

		public static T createInstance<T>(System.Type cl, Array args)
		{
			object[] a = Runtime.ArgsOf(args);
			foreach (System.Reflection.ConstructorInfo ci in cl.GetConstructors())
			{
				System.Reflection.ParameterInfo[] ps = ci.GetParameters();
				if (ps.Length != a.Length)
					continue;
				if (ps.Length == 1 && ps[0].ParameterType == typeof(EmptyObject) && !(a[0] is EmptyObject))
					continue;
				object[] call = new object[a.Length];
				for (int i = 0; i < a.Length; i++)
					call[i] = Runtime.ConvertTo(a[i], ps[i].ParameterType);
				return (T) ci.Invoke(call);
			}
			throw HaxeException.wrap("No constructor of " + cl.Name + " takes " + a.Length + " arguments");
		}
	}
}
