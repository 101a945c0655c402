/*
 * Sends a wish for a gift item to another user. sendWish records the time and item of the last
 * wish in the player's friend_info entry for that user, then asks the environment to create a wish
 * service call carrying the item type, the target user and the player's own social id.
 * __hx_getField and __hx_invokeField expose sendWish to dynamic access by its name hash.
 */
using System;
using haxe.lang;
using haxe.ds;
using haxe.root;
using mimevel.modules;

namespace mimevel.modules {

public class Gifts : global::haxe.lang.HxObject {
		
		
		public Gifts(global::haxe.lang.EmptyObject empty) {
		}
		
		
		public Gifts() {
			global::mimevel.modules.Gifts.__hx_ctor_mimevel_modules_Gifts(this);
		}
		
		
		public static void __hx_ctor_mimevel_modules_Gifts(global::mimevel.modules.Gifts __hx_this) {
		}
		
		
		public virtual void sendWish(string type_id, string user_id, double time) {
			// The sender's id comes from storage, not from the arguments; user_id is the
			// recipient.
			string userId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true));
			
			// The recipient id is concatenated into the path, so each friend keeps its own last
			// wish time and item.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", user_id), ".last_wish_time"), time);
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", user_id), ".last_wish_gift_id"), type_id);
			
			// type_id is passed twice, under two different field hashes, alongside the recipient
			// and the sender id.
			global::haxe.root.globals.context.env.createService("wish", new global::haxe.lang.DynamicObject(new int[]{1047529482, 1765779273, 1869947023, 2027188096}, new object[]{type_id, user_id, userId, type_id}, new int[]{}, new double[]{}));
		}
		
		
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
			case 1657172623:
				{
					return new global::haxe.lang.Closure(this, "sendWish", 1657172623);
				}
				
			
			default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// Unknown hashes fall through to the base class; a sendWish call itself returns null.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
			case 1657172623:
				{
					this.sendWish(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toDouble(dynargs[2]));
				}
				break;
			
			
			default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			return default(object);
		}
		
	}
}
