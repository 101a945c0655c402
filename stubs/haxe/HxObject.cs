// Stand-in for the Haxe C# target's runtime (haxe.lang.HxObject, IHxObject, IGenericObject, EmptyObject,
// DynamicObject): the base of Haxe-made classes and the anonymous objects whose fields are kept by name hash.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace haxe.lang
{
	public interface IHxObject
	{
		object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties);
		double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties);
		object __hx_setField(string field, int hash, object value, bool handleProperties);
		double __hx_setField_f(string field, int hash, double value, bool handleProperties);
		object __hx_invokeField(string field, int hash, haxe.root.Array dynargs);
		void __hx_getFields(haxe.root.Array<object> baseArr);
	}

	public interface IGenericObject
	{
	}

	public class EmptyObject
	{
		public static readonly EmptyObject EMPTY = new EmptyObject();
	}

	public class HxObject : IHxObject
	{
		public HxObject()
		{
		}

		public HxObject(EmptyObject empty)
		{
		}

		// The generated overrides answer their own fields by hash; what reaches here is looked up by name
		// (classes without generated switches, or a caller whose hash does not match the name).
		public virtual object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			object value;
			if (field != null && Runtime.TryGetMember(this, field, out value))
				return value;
			if (isCheck)
				return Runtime.undefined;
			if (throwErrors)
				throw HaxeException.wrap("Field not found: " + field);
			return null;
		}

		public virtual double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			return Runtime.toDouble(__hx_getField(field, hash, throwErrors, false, handleProperties));
		}

		public virtual object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			if (field != null && Runtime.TrySetMember(this, field, value))
				return value;
			throw HaxeException.wrap("Cannot set field: " + field);
		}

		public virtual double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			__hx_setField(field, hash, value, handleProperties);
			return value;
		}

		public virtual object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			if (field != null)
			{
				int h = FieldLookup.hashOf(field);
				if (h != hash)
					return __hx_invokeField(field, h, dynargs);
				if (Runtime.HasMethod(GetType(), field, false))
					return Runtime.InvokeMethod(GetType(), this, field, Runtime.ArgsOf(dynargs));
			}
			object fn = __hx_getField(field, hash, true, false, false);
			Function f = fn as Function;
			if (f == null)
				throw HaxeException.wrap("Not a function: " + field);
			return f.__hx_invokeDynamic(dynargs);
		}

		// Generated overrides list their own fields first; public fields of other classes are added here.
		public virtual void __hx_getFields(haxe.root.Array<object> baseArr)
		{
			foreach (FieldInfo fi in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (fi.DeclaringType.Assembly != typeof(HxObject).Assembly && baseArr.indexOf(fi.Name, default(Null<int>)) < 0)
					baseArr.push(fi.Name);
			}
		}
	}

	public class DynamicObject : HxObject
	{
		// Insertion-ordered field values by name hash.
		readonly Dictionary<int, object> fields = new Dictionary<int, object>();

		public DynamicObject()
		{
		}

		public DynamicObject(int[] hashes, object[] values, int[] fhashes, double[] fvalues)
		{
			for (int i = 0; i < hashes.Length; i++)
				fields[hashes[i]] = values[i];
			for (int i = 0; i < fhashes.Length; i++)
				fields[fhashes[i]] = fvalues[i];
		}

		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			object v;
			if (fields.TryGetValue(hash, out v))
				return v;
			return isCheck ? Runtime.undefined : null;
		}

		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			object v;
			if (fields.TryGetValue(hash, out v))
				return Runtime.toDouble(v);
			return 0.0;
		}

		public override object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			fields[hash] = value;
			return value;
		}

		public override double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			fields[hash] = value;
			return value;
		}

		public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			object v;
			if (!fields.TryGetValue(hash, out v) || !(v is Function))
				throw HaxeException.wrap("Not a function: " + field);
			return ((Function) v).__hx_invokeDynamic(dynargs);
		}

		public override void __hx_getFields(haxe.root.Array<object> baseArr)
		{
			foreach (int h in fields.Keys)
				baseArr.push(FieldLookup.lookupHash(h));
		}

		public bool __hx_deleteField(string field, int hash)
		{
			return fields.Remove(hash);
		}

		public override string ToString()
		{
			var sb = new StringBuilder("{");
			bool first = true;
			foreach (var kv in fields)
			{
				sb.Append(first ? " " : ", ");
				first = false;
				sb.Append(FieldLookup.lookupHash(kv.Key)).Append(" : ").Append(haxe.root.Std.@string(kv.Value));
			}
			sb.Append(first ? "}" : " }");
			return sb.ToString();
		}
	}
}
