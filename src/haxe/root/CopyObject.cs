namespace haxe.root
{
	/// <summary>
	/// Deep copy of plain data: anonymous objects and arrays are copied level by level; strings,
	/// numbers, booleans, null and class instances are shared as they are.
	/// </summary>
	public class CopyObject : global::haxe.lang.HxObject
	{
		
		public CopyObject(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public CopyObject()
		{
		}
		
		
		public static T copyObject<T>(T obj)
		{
			return global::haxe.lang.Runtime.genericCast<T>(global::haxe.root.CopyObject.copyValue(((object) (obj) )));
		}
		
		
		public static object copyValue(object obj)
		{
			if (obj == null)
			{
				return null;
			}
			
			global::haxe.root.Array<object> arr = obj as global::haxe.root.Array<object>;
			if (arr != null)
			{
				global::haxe.root.Array<object> copy = new global::haxe.root.Array<object>();
				int _g = 0;
				while (_g < arr.length)
				{
					copy.push(global::haxe.root.CopyObject.copyValue(arr[_g]));
					_g++;
				}
				
				return copy;
			}
			
			// Arrays of numbers or strings hold no objects: a flat copy is a deep one.
			if (obj is global::haxe.root.Array)
			{
				return obj.GetType().GetMethod("copy").Invoke(obj, null);
			}
			
			if (obj is global::haxe.lang.DynamicObject)
			{
				object copy = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				global::haxe.root.Array<object> fields = global::haxe.root.Reflect.fields(obj);
				int _g1 = 0;
				while (_g1 < fields.length)
				{
					string field = global::haxe.lang.Runtime.toString(fields[_g1]);
					_g1++;
					global::haxe.root.Reflect.setField(copy, field, global::haxe.root.CopyObject.copyValue(global::haxe.root.Reflect.field(obj, field)));
				}
				
				return copy;
			}
			
			return obj;
		}
		
	}
}
