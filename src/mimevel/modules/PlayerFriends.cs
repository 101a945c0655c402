/*
 * Marks a friend, identified by user id, as confirmed in the shared storage under the key
 * player.friend_info.<user_id>.confirmed, and refuses to confirm the same friend twice. Dynamic
 * field lookup and invocation route the name confirm_friend to that same method.
 */
namespace mimevel.modules {
	public class PlayerFriends : haxe.lang.HxObject {
		
		public PlayerFriends(haxe.lang.EmptyObject empty)  {
		}
		
		
		public PlayerFriends()  {
			global::mimevel.modules.PlayerFriends.__hx_ctor_mimevel_modules_PlayerFriends(this);
		}
		
		
		public static   void __hx_ctor_mimevel_modules_PlayerFriends(global::mimevel.modules.PlayerFriends __hx_this) {
		}
		
		
		/// <summary>
		/// Confirmation is one-way: a second call for the same id throws a wrapped Haxe error,
		/// because the key exists and reads as true. A key that exists but holds a falsy value is
		/// overwritten with true rather than rejected. For user_id "42" the key is
		/// player.friend_info.42.confirmed.
		/// </summary>
		public virtual   void confirm_friend(string user_id) {
			if (((bool) (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", ((string) (user_id) )), ".confirmed")))) && ((bool) (global::haxe.lang.Runtime.toBool(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", ((string) (user_id) )), ".confirmed"), true)) )) ) {
				throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Друг user_id=", ((string) (user_id) )), " уже был отмечен, как новый игрок"), default(string)));
			}
			
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", ((string) (user_id) )), ".confirmed"), ((object) (true) ));
		}
		
		
		/// <summary>
		/// Returns a closure bound to confirm_friend when the hash matches; any other hash falls
		/// through to the base class lookup.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 1763995389:
				{
					return new global::haxe.lang.Closure(this, "confirm_friend", 1763995389);
				}
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 1763995389:
				{
					// Only the first dynamic argument is read, and it is converted to a string.
					this.confirm_friend(global::haxe.lang.Runtime.toString(dynargs[0]));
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
