namespace _MetaType
{
	/// <summary>
	/// Tags a plain guild object with the name of its message or request type, kept in the
	/// object's own "MetaType" field so it survives storage and copies.
	/// </summary>
	public class MetaType_Impl_
	{
		
		public static string Get(object this1)
		{
			if (this1 == null)
			{
				return null;
			}
			
			return global::haxe.lang.Runtime.toString(global::haxe.root.Reflect.field(this1, "MetaType"));
		}
		
		
		public static void Set(object this1, string metaType)
		{
			global::haxe.root.Reflect.setField(this1, "MetaType", metaType);
		}
		
		
		public static T Create<T>(string metaType, T obj)
		{
			global::_MetaType.MetaType_Impl_.Set(obj, metaType);
			return obj;
		}
		
	}
}
