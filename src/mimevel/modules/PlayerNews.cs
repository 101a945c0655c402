/*
 * Marks the news as read by storing, under player.news, the time of reading together with the
 * highest numeric key found in the news_block definitions. Dynamic lookup and invocation route the
 * name read to that method.
 */
namespace mimevel.modules {
	public class PlayerNews : haxe.lang.HxObject {
		
		public PlayerNews(haxe.lang.EmptyObject empty)  {
		}
		
		
		public PlayerNews()  {
			global::mimevel.modules.PlayerNews.__hx_ctor_mimevel_modules_PlayerNews(this);
		}
		
		
		public static   void __hx_ctor_mimevel_modules_PlayerNews(global::mimevel.modules.PlayerNews __hx_this) {
		}
		
		
		/// <summary>
		/// Keys are parsed as floats and the largest is kept, starting from 0. For keys 3, 10 and 7
		/// the stored maximum is 10. With no keys, or only non-positive or unparsable ones, it
		/// stays 0 because NaN never compares greater.
		/// </summary>
		public virtual   void read(double time) {
			double newsMaxId = 0.0;
			int _g = 0;
			global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((object) ("news_block") )}))));
			while (_g < _g1.length) {
				string key = global::haxe.lang.Runtime.toString(_g1[_g]);
				++_g;
				
				double id = global::haxe.root.Std.parseFloat(key);
				if (id > newsMaxId) {
					newsMaxId = id;
				}
				
			}
			
			// The previous player.news value is replaced as a whole rather than merged; the record
			// carries time and newsMaxId as its two float fields.
			global::haxe.root.globals.context.storage.set_property("player.news", ((object) (new haxe.lang.DynamicObject(new int[0], new object[0], new int[]{426366, 1114893531}, new double[]{time, newsMaxId})) ));
		}
		
		
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 1269254998:
				{
					return new global::haxe.lang.Closure(this, "read", 1269254998);
				}
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 1269254998:
				{
					this.read(global::haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return default(object);
		}
		
		
	}
}
