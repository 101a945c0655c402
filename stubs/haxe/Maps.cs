// Stand-in for the Haxe standard library (haxe.ds.StringMap, IntMap): maps keyed by String and Int.
using System.Collections.Generic;
using haxe.lang;

namespace haxe.ds
{
	public abstract class StringMap : HxObject
	{
		protected StringMap() : base(EmptyObject.EMPTY)
		{
		}

		internal abstract IEnumerable<KeyValuePair<string, object>> Entries();
	}

	public sealed class StringMap<T> : StringMap, IGenericObject
	{
		readonly Dictionary<string, T> h = new Dictionary<string, T>();

		public StringMap()
		{
		}

		public static StringMap<T_c> __hx_cast<T_c>(StringMap me)
		{
			if (me == null)
				return null;
			StringMap<T_c> same = me as StringMap<T_c>;
			if (same != null)
				return same;
			StringMap<T_c> copy = new StringMap<T_c>();
			foreach (var kv in me.Entries())
				copy.set(kv.Key, Runtime.genericCast<T_c>(kv.Value));
			return copy;
		}

		internal override IEnumerable<KeyValuePair<string, object>> Entries()
		{
			foreach (var kv in h)
				yield return new KeyValuePair<string, object>(kv.Key, kv.Value);
		}

		public void set(string key, T value)
		{
			h[key] = value;
		}

		public Null<T> get(string key)
		{
			T v;
			return h.TryGetValue(key, out v) ? new Null<T>(v, true) : default(Null<T>);
		}

		public bool exists(string key)
		{
			return h.ContainsKey(key);
		}

		public bool remove(string key)
		{
			return h.Remove(key);
		}

		public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			// Only set, get, exists and remove are answered here. Any other name goes to
			// HxObject's reflective lookup. This class has no keys, iterator or toString method,
			// so a dynamic call to one of those throws Field not found, whereas Haxe's StringMap
			// has all three.
			switch (field)
			{
				case "set": set(Runtime.toString(dynargs[0]), Runtime.genericCast<T>(dynargs[1])); return null;
				case "get": return get(Runtime.toString(dynargs[0])).toDynamic();
				case "exists": return exists(Runtime.toString(dynargs[0]));
				case "remove": return remove(Runtime.toString(dynargs[0]));
				default: return base.__hx_invokeField(field, hash, dynargs);
			}
		}
	}

	public abstract class IntMap : HxObject
	{
		protected IntMap() : base(EmptyObject.EMPTY)
		{
		}

		internal abstract IEnumerable<KeyValuePair<int, object>> Entries();
	}

	public sealed class IntMap<T> : IntMap, IGenericObject
	{
		readonly Dictionary<int, T> h = new Dictionary<int, T>();

		public IntMap()
		{
		}

		public static IntMap<T_c> __hx_cast<T_c>(IntMap me)
		{
			if (me == null)
				return null;
			IntMap<T_c> same = me as IntMap<T_c>;
			if (same != null)
				return same;
			IntMap<T_c> copy = new IntMap<T_c>();
			foreach (var kv in me.Entries())
				copy.set(kv.Key, Runtime.genericCast<T_c>(kv.Value));
			return copy;
		}

		internal override IEnumerable<KeyValuePair<int, object>> Entries()
		{
			foreach (var kv in h)
				yield return new KeyValuePair<int, object>(kv.Key, kv.Value);
		}

		public void set(int key, T value)
		{
			h[key] = value;
		}

		public Null<T> get(int key)
		{
			T v;
			return h.TryGetValue(key, out v) ? new Null<T>(v, true) : default(Null<T>);
		}

		public bool exists(int key)
		{
			return h.ContainsKey(key);
		}

		public bool remove(int key)
		{
			return h.Remove(key);
		}

		public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			// The same holds for IntMap.
			switch (field)
			{
				case "set": set(Runtime.toInt(dynargs[0]), Runtime.genericCast<T>(dynargs[1])); return null;
				case "get": return get(Runtime.toInt(dynargs[0])).toDynamic();
				case "exists": return exists(Runtime.toInt(dynargs[0]));
				case "remove": return remove(Runtime.toInt(dynargs[0]));
				default: return base.__hx_invokeField(field, hash, dynargs);
			}
		}
	}
}
