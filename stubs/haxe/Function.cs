// Stand-in for the Haxe C# target's runtime (haxe.lang.Function, Closure): Haxe function
// values. An argument travels as a pair (float, dynamic); the dynamic one is Runtime.undefined when the float holds it.
using System;

namespace haxe.lang
{
	public class Function
	{
		// arity -1: any number of arguments (closures, varargs functions).
		public int __hx_arity;
		// 0: the function answers through __hx_invokeN_o, 1: through __hx_invokeN_f.
		public int __hx_type;

		public Function(int arity, int type)
		{
			this.__hx_arity = arity;
			this.__hx_type = type;
		}

		protected static object Arg(double f, object d)
		{
			return d == Runtime.undefined ? f : d;
		}

		static double ArgF(object a)
		{
			return a is double ? (double) a : 0.0;
		}

		static object ArgD(object a)
		{
			return a is double ? Runtime.undefined : a;
		}

		public virtual object __hx_invokeDynamic(haxe.root.Array dynargs)
		{
			int n = __hx_arity;
			if (n < 0)
				throw HaxeException.wrap("Function does not take dynamic arguments");
			object[] a = new object[Math.Max(n, 1)];
			for (int i = 0; i < n; i++)
				a[i] = dynargs != null && i < dynargs.length ? dynargs[i] : null;
			switch (n)
			{
				case 0:
					return __hx_type == 1 ? __hx_invoke0_f() : __hx_invoke0_o();
				case 1:
					return __hx_type == 1 ? __hx_invoke1_f(ArgF(a[0]), ArgD(a[0])) : __hx_invoke1_o(ArgF(a[0]), ArgD(a[0]));
				case 2:
					return __hx_type == 1 ? __hx_invoke2_f(ArgF(a[0]), ArgD(a[0]), ArgF(a[1]), ArgD(a[1])) : __hx_invoke2_o(ArgF(a[0]), ArgD(a[0]), ArgF(a[1]), ArgD(a[1]));
				case 3:
					return __hx_type == 1 ? __hx_invoke3_f(ArgF(a[0]), ArgD(a[0]), ArgF(a[1]), ArgD(a[1]), ArgF(a[2]), ArgD(a[2])) : __hx_invoke3_o(ArgF(a[0]), ArgD(a[0]), ArgF(a[1]), ArgD(a[1]), ArgF(a[2]), ArgD(a[2]));
				case 4:
					return __hx_type == 1 ? __hx_invoke4_f(ArgF(a[0]), ArgD(a[0]), ArgF(a[1]), ArgD(a[1]), ArgF(a[2]), ArgD(a[2]), ArgF(a[3]), ArgD(a[3])) : __hx_invoke4_o(ArgF(a[0]), ArgD(a[0]), ArgF(a[1]), ArgD(a[1]), ArgF(a[2]), ArgD(a[2]), ArgF(a[3]), ArgD(a[3]));
				case 5:
					return __hx_type == 1 ? __hx_invoke5_f(ArgF(a[0]), ArgD(a[0]), ArgF(a[1]), ArgD(a[1]), ArgF(a[2]), ArgD(a[2]), ArgF(a[3]), ArgD(a[3]), ArgF(a[4]), ArgD(a[4])) : __hx_invoke5_o(ArgF(a[0]), ArgD(a[0]), ArgF(a[1]), ArgD(a[1]), ArgF(a[2]), ArgD(a[2]), ArgF(a[3]), ArgD(a[3]), ArgF(a[4]), ArgD(a[4]));
				case 6:
					return __hx_type == 1 ? __hx_invoke6_f(ArgF(a[0]), ArgD(a[0]), ArgF(a[1]), ArgD(a[1]), ArgF(a[2]), ArgD(a[2]), ArgF(a[3]), ArgD(a[3]), ArgF(a[4]), ArgD(a[4]), ArgF(a[5]), ArgD(a[5])) : __hx_invoke6_o(ArgF(a[0]), ArgD(a[0]), ArgF(a[1]), ArgD(a[1]), ArgF(a[2]), ArgD(a[2]), ArgF(a[3]), ArgD(a[3]), ArgF(a[4]), ArgD(a[4]), ArgF(a[5]), ArgD(a[5]));
				default:
					throw HaxeException.wrap("Too many arguments");
			}
		}

		public virtual object __hx_invoke0_o()
		{
			if (__hx_arity == 0 && __hx_type == 1)
				return __hx_invoke0_f();
			if (__hx_arity == 0)
				throw HaxeException.wrap("Function body missing");
			return __hx_invokeDynamic(new haxe.root.Array<object>(new object[] {  }));
		}

		public virtual double __hx_invoke0_f()
		{
			if (__hx_arity == 0 && __hx_type == 0)
				return Runtime.toDouble(__hx_invoke0_o());
			if (__hx_arity == 0)
				throw HaxeException.wrap("Function body missing");
			return Runtime.toDouble(__hx_invokeDynamic(new haxe.root.Array<object>(new object[] {  })));
		}

		public virtual object __hx_invoke1_o(double __fn_float1, object __fn_dyn1)
		{
			if (__hx_arity == 1 && __hx_type == 1)
				return __hx_invoke1_f(__fn_float1, __fn_dyn1);
			if (__hx_arity == 1)
				throw HaxeException.wrap("Function body missing");
			return __hx_invokeDynamic(new haxe.root.Array<object>(new object[] { Arg(__fn_float1, __fn_dyn1) }));
		}

		public virtual double __hx_invoke1_f(double __fn_float1, object __fn_dyn1)
		{
			if (__hx_arity == 1 && __hx_type == 0)
				return Runtime.toDouble(__hx_invoke1_o(__fn_float1, __fn_dyn1));
			if (__hx_arity == 1)
				throw HaxeException.wrap("Function body missing");
			return Runtime.toDouble(__hx_invokeDynamic(new haxe.root.Array<object>(new object[] { Arg(__fn_float1, __fn_dyn1) })));
		}

		public virtual object __hx_invoke2_o(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2)
		{
			if (__hx_arity == 2 && __hx_type == 1)
				return __hx_invoke2_f(__fn_float1, __fn_dyn1, __fn_float2, __fn_dyn2);
			if (__hx_arity == 2)
				throw HaxeException.wrap("Function body missing");
			return __hx_invokeDynamic(new haxe.root.Array<object>(new object[] { Arg(__fn_float1, __fn_dyn1), Arg(__fn_float2, __fn_dyn2) }));
		}

		public virtual double __hx_invoke2_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2)
		{
			if (__hx_arity == 2 && __hx_type == 0)
				return Runtime.toDouble(__hx_invoke2_o(__fn_float1, __fn_dyn1, __fn_float2, __fn_dyn2));
			if (__hx_arity == 2)
				throw HaxeException.wrap("Function body missing");
			return Runtime.toDouble(__hx_invokeDynamic(new haxe.root.Array<object>(new object[] { Arg(__fn_float1, __fn_dyn1), Arg(__fn_float2, __fn_dyn2) })));
		}

		public virtual object __hx_invoke3_o(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2, double __fn_float3, object __fn_dyn3)
		{
			if (__hx_arity == 3 && __hx_type == 1)
				return __hx_invoke3_f(__fn_float1, __fn_dyn1, __fn_float2, __fn_dyn2, __fn_float3, __fn_dyn3);
			if (__hx_arity == 3)
				throw HaxeException.wrap("Function body missing");
			return __hx_invokeDynamic(new haxe.root.Array<object>(new object[] { Arg(__fn_float1, __fn_dyn1), Arg(__fn_float2, __fn_dyn2), Arg(__fn_float3, __fn_dyn3) }));
		}

		public virtual double __hx_invoke3_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2, double __fn_float3, object __fn_dyn3)
		{
			if (__hx_arity == 3 && __hx_type == 0)
				return Runtime.toDouble(__hx_invoke3_o(__fn_float1, __fn_dyn1, __fn_float2, __fn_dyn2, __fn_float3, __fn_dyn3));
			if (__hx_arity == 3)
				throw HaxeException.wrap("Function body missing");
			return Runtime.toDouble(__hx_invokeDynamic(new haxe.root.Array<object>(new object[] { Arg(__fn_float1, __fn_dyn1), Arg(__fn_float2, __fn_dyn2), Arg(__fn_float3, __fn_dyn3) })));
		}

		public virtual object __hx_invoke4_o(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2, double __fn_float3, object __fn_dyn3, double __fn_float4, object __fn_dyn4)
		{
			if (__hx_arity == 4 && __hx_type == 1)
				return __hx_invoke4_f(__fn_float1, __fn_dyn1, __fn_float2, __fn_dyn2, __fn_float3, __fn_dyn3, __fn_float4, __fn_dyn4);
			if (__hx_arity == 4)
				throw HaxeException.wrap("Function body missing");
			return __hx_invokeDynamic(new haxe.root.Array<object>(new object[] { Arg(__fn_float1, __fn_dyn1), Arg(__fn_float2, __fn_dyn2), Arg(__fn_float3, __fn_dyn3), Arg(__fn_float4, __fn_dyn4) }));
		}

		public virtual double __hx_invoke4_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2, double __fn_float3, object __fn_dyn3, double __fn_float4, object __fn_dyn4)
		{
			if (__hx_arity == 4 && __hx_type == 0)
				return Runtime.toDouble(__hx_invoke4_o(__fn_float1, __fn_dyn1, __fn_float2, __fn_dyn2, __fn_float3, __fn_dyn3, __fn_float4, __fn_dyn4));
			if (__hx_arity == 4)
				throw HaxeException.wrap("Function body missing");
			return Runtime.toDouble(__hx_invokeDynamic(new haxe.root.Array<object>(new object[] { Arg(__fn_float1, __fn_dyn1), Arg(__fn_float2, __fn_dyn2), Arg(__fn_float3, __fn_dyn3), Arg(__fn_float4, __fn_dyn4) })));
		}

		public virtual object __hx_invoke5_o(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2, double __fn_float3, object __fn_dyn3, double __fn_float4, object __fn_dyn4, double __fn_float5, object __fn_dyn5)
		{
			if (__hx_arity == 5 && __hx_type == 1)
				return __hx_invoke5_f(__fn_float1, __fn_dyn1, __fn_float2, __fn_dyn2, __fn_float3, __fn_dyn3, __fn_float4, __fn_dyn4, __fn_float5, __fn_dyn5);
			if (__hx_arity == 5)
				throw HaxeException.wrap("Function body missing");
			return __hx_invokeDynamic(new haxe.root.Array<object>(new object[] { Arg(__fn_float1, __fn_dyn1), Arg(__fn_float2, __fn_dyn2), Arg(__fn_float3, __fn_dyn3), Arg(__fn_float4, __fn_dyn4), Arg(__fn_float5, __fn_dyn5) }));
		}

		public virtual double __hx_invoke5_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2, double __fn_float3, object __fn_dyn3, double __fn_float4, object __fn_dyn4, double __fn_float5, object __fn_dyn5)
		{
			if (__hx_arity == 5 && __hx_type == 0)
				return Runtime.toDouble(__hx_invoke5_o(__fn_float1, __fn_dyn1, __fn_float2, __fn_dyn2, __fn_float3, __fn_dyn3, __fn_float4, __fn_dyn4, __fn_float5, __fn_dyn5));
			if (__hx_arity == 5)
				throw HaxeException.wrap("Function body missing");
			return Runtime.toDouble(__hx_invokeDynamic(new haxe.root.Array<object>(new object[] { Arg(__fn_float1, __fn_dyn1), Arg(__fn_float2, __fn_dyn2), Arg(__fn_float3, __fn_dyn3), Arg(__fn_float4, __fn_dyn4), Arg(__fn_float5, __fn_dyn5) })));
		}

		public virtual object __hx_invoke6_o(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2, double __fn_float3, object __fn_dyn3, double __fn_float4, object __fn_dyn4, double __fn_float5, object __fn_dyn5, double __fn_float6, object __fn_dyn6)
		{
			if (__hx_arity == 6 && __hx_type == 1)
				return __hx_invoke6_f(__fn_float1, __fn_dyn1, __fn_float2, __fn_dyn2, __fn_float3, __fn_dyn3, __fn_float4, __fn_dyn4, __fn_float5, __fn_dyn5, __fn_float6, __fn_dyn6);
			if (__hx_arity == 6)
				throw HaxeException.wrap("Function body missing");
			return __hx_invokeDynamic(new haxe.root.Array<object>(new object[] { Arg(__fn_float1, __fn_dyn1), Arg(__fn_float2, __fn_dyn2), Arg(__fn_float3, __fn_dyn3), Arg(__fn_float4, __fn_dyn4), Arg(__fn_float5, __fn_dyn5), Arg(__fn_float6, __fn_dyn6) }));
		}

		public virtual double __hx_invoke6_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2, double __fn_float3, object __fn_dyn3, double __fn_float4, object __fn_dyn4, double __fn_float5, object __fn_dyn5, double __fn_float6, object __fn_dyn6)
		{
			if (__hx_arity == 6 && __hx_type == 0)
				return Runtime.toDouble(__hx_invoke6_o(__fn_float1, __fn_dyn1, __fn_float2, __fn_dyn2, __fn_float3, __fn_dyn3, __fn_float4, __fn_dyn4, __fn_float5, __fn_dyn5, __fn_float6, __fn_dyn6));
			if (__hx_arity == 6)
				throw HaxeException.wrap("Function body missing");
			return Runtime.toDouble(__hx_invokeDynamic(new haxe.root.Array<object>(new object[] { Arg(__fn_float1, __fn_dyn1), Arg(__fn_float2, __fn_dyn2), Arg(__fn_float3, __fn_dyn3), Arg(__fn_float4, __fn_dyn4), Arg(__fn_float5, __fn_dyn5), Arg(__fn_float6, __fn_dyn6) })));
		}

	}

	// A method bound to its object (or a static method of a type), called by name and hash.
	public class Closure : Function
	{
		public object obj;
		public string field;
		public int hash;

		public Closure(object obj, string field, int hash) : base(-1, 0)
		{
			this.obj = obj;
			this.field = field;
			this.hash = hash;
		}

		public override object __hx_invokeDynamic(haxe.root.Array dynargs)
		{
			if (obj is IHxObject)
				return Runtime.callField(obj, field, hash, dynargs);
			Type t = obj as Type;
			if (t != null)
				return Runtime.InvokeMethod(t, null, field, Runtime.ArgsOf(dynargs));
			return Runtime.InvokeMethod(obj.GetType(), obj, field, Runtime.ArgsOf(dynargs));
		}

		public override bool Equals(object other)
		{
			Closure c = other as Closure;
			return c != null && ReferenceEquals(c.obj, obj) && c.field == field;
		}

		public override int GetHashCode()
		{
			return (obj == null ? 0 : obj.GetHashCode()) ^ (field ?? "").GetHashCode();
		}
	}
}
