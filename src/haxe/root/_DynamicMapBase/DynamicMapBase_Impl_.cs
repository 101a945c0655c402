namespace haxe.root._DynamicMapBase
{
	/// <summary>
	/// Key listings of an anonymous object used as a map. Keys come back as strings.
	/// </summary>
	public class DynamicMapBase_Impl_
	{
		
		/// <summary>
		/// All keys in ordinal string order, so the result does not depend on insertion order.
		/// </summary>
		public static global::haxe.root.Array<object> orderedKeys<K, V>(object this1)
		{
			global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.keysOf(this1);
			keys.sort(new global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.KeyCompare(0));
			return keys;
		}
		
		
		/// <summary>
		/// Keys that are integers, ascending by value: "2" comes before "10".
		/// </summary>
		public static global::haxe.root.Array<object> orderedIntKeys<K, V>(object this1)
		{
			global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.keysOf(this1);
			keys.sort(new global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.KeyCompare(1));
			return keys;
		}
		
		
		public static global::haxe.root.Array<object> orderedDescendingIntKeys<K, V>(object this1)
		{
			global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.keysOf(this1);
			keys.sort(new global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.KeyCompare(-1));
			return keys;
		}
		
		
		/// <summary>
		/// Keys in string order first, then stably sorted by compare(keyA, keyB).
		/// </summary>
		public static global::haxe.root.Array<object> sortKeys<K, V>(object this1, global::haxe.lang.Function compare)
		{
			global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<K, V>(this1);
			keys.sort(compare);
			return keys;
		}
		
		
		static global::haxe.root.Array<object> keysOf(object this1)
		{
			if (this1 == null)
			{
				return new global::haxe.root.Array<object>();
			}
			
			return global::haxe.root.Reflect.fields(this1);
		}
		
		
		/// <summary>
		/// Key comparer: mode 0 compares as strings, 1 as integers ascending, -1 descending.
		/// </summary>
		public class KeyCompare : global::haxe.lang.Function
		{
			
			public KeyCompare(int mode) : base(2, 1)
			{
				this.mode = mode;
			}
			
			public int mode;
			
			public override double __hx_invoke2_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2)
			{
				string a = global::haxe.lang.Runtime.toString(__fn_dyn1);
				string b = global::haxe.lang.Runtime.toString(__fn_dyn2);
				if (this.mode == 0)
				{
					return ((double) (global::System.String.CompareOrdinal(a, b)) );
				}
				
				double na = 0;
				double nb = 0;
				double.TryParse(a, global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.InvariantCulture, out na);
				double.TryParse(b, global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.InvariantCulture, out nb);
				int r = na.CompareTo(nb);
				return ((double) (this.mode * r) );
			}
			
		}
		
	}
}
