/*
 * Records that a friend has sent an incoming wish gift, then reports the gift to the tracker.
 * use_result first checks that service_args has string fields type_id and user_id. It then writes
 * the gift id and the time under that friend's entry in shared storage. Finally it builds a
 * gift-request reason and logs one unit of the resource. The two dispatch overrides let reflective
 * field reads and invocations reach use_result by its hash.
 */
using System;
using haxe.lang;
namespace mimevel.commands.services
{
	public class WishService : haxe.lang.HxObject
	{
		public WishService(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public WishService()
		{
			unchecked
			{
				mimevel.commands.services.WishService.__hx_ctor_mimevel_commands_services_WishService(this);
			}
		}
		
		
		public static   void __hx_ctor_mimevel_commands_services_WishService(mimevel.commands.services.WishService __hx_this)
		{
		}
		
		
		public virtual   void use_result(object service_args, object client_params, double time)
		{
			// The checks run in order: type_id must be present and then a string, then the same
			// for user_id. The first failure throws a wrapped Error, so nothing is written to
			// storage or logged.
			if (  ! (haxe.root.Reflect.hasField(service_args, "type_id")) ) 
			{
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("service_args.type_id: Отсутствует обязательное поле : type_id", default(string)));
			}
			
			if (  ! (( ( haxe.lang.Runtime.getField(service_args, "type_id", 2027188096, true) is string))) ) 
			{
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("service_args.type_id: Значение должно быть строкой", default(string)));
			}
			
			if (  ! (haxe.root.Reflect.hasField(service_args, "user_id")) ) 
			{
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("service_args.user_id: Отсутствует обязательное поле : user_id", default(string)));
			}
			
			if (  ! (( ( haxe.lang.Runtime.getField(service_args, "user_id", 1869947023, true) is string))) ) 
			{
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("service_args.user_id: Значение должно быть строкой", default(string)));
			}
			
			// The key is "player.friend_info." + user_id + ".incoming_wish_gift_id". For example,
			// user_id "42" writes type_id to player.friend_info.42.incoming_wish_gift_id.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(((string) ("player.friend_info.") ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(service_args, "user_id", 1869947023, true))), ((string) (".incoming_wish_gift_id") )), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(service_args, "type_id", 2027188096, true)));
			// The time goes under a sibling key of the same friend entry, boxed as an object
			// rather than converted to a string.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(((string) ("player.friend_info.") ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(service_args, "user_id", 1869947023, true))), ((string) (".incoming_wish_time") )), ((object) (time) ));
			global::haxe.root.Array<object> a = global::mimevel.modules._Reason.Reason_Impl_.CreateForGiftRequest(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(service_args, "type_id", 2027188096, true)), false, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(service_args, "user_id", 1869947023, true)));
			// The tracker's resource name is type_id, except that "real_balance" is reported as
			// "crystal". For example, "real_balance" logs as "crystal", while any other id passes
			// through unchanged.
			string b = ( (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(service_args, "type_id", 2027188096, true)), ((string) ("real_balance") )) ) ? (((string) ("crystal") )) : (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(service_args, "type_id", 2027188096, true))) );
			// The amount is always 1, and the reason built above travels with it.
			global::haxe.root.globals.context.tracker.logResource(b, 1, a);
		}
		
		
		/// <summary>
		/// A read of use_result's hash returns a closure bound to this instance, so the method can
		/// be passed around and called later. Every other hash falls back to the base lookup.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			#line default
			switch (hash)
			{
				case 744322325:
				{
					return new haxe.lang.Closure(this, global::haxe.lang.Runtime.undecorate(global::haxe.lang.Runtime.toString("use_result")), 744322325);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			#line default
		}

		
		/// <summary>
		/// The first two arguments pass through as objects and the third is converted to double.
		/// Because use_result returns nothing, a matched call yields null.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 744322325:
				{
					this.use_result(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), global::haxe.lang.Runtime.toDouble(dynargs[2]));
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
