/*
 * Credits a gift that another user sent, identified by type_id and user_id, to the player's
 * resources. use_result first validates service_args and throws an Error for a non-boolean
 * for_real, a missing or non-string type_id, or a missing or non-string user_id. It then loads
 * gifts.giftTypes.<type_id> from definitions and checks whether the gift's resources fit within
 * storage capacity. If they fit, the gift is credited normally. If not, the gift goes through
 * change_simple_balance, and its sell value is credited as resources instead.
 */
using System;
using haxe.lang;
using mimevel.modules;

namespace mimevel.commands.services
{
	public class GiftService : HxObject
	{
		#region GENERATED_CODE
		
		public GiftService(haxe.lang.EmptyObject empty)
		{
		}
		
		public GiftService()
		{
			global::mimevel.commands.services.GiftService.__hx_ctor_mimevel_commands_services_GiftService(this);
		}
		
		/// <summary>
		/// Constructor body; this type keeps no instance state.
		/// </summary>
		public static void __hx_ctor_mimevel_commands_services_GiftService(global::mimevel.commands.services.GiftService __hx_this)
		{
		}

		
		public virtual   void use_result(object service_args, object client_params, double time)
		{
			// for_real may be absent, but when it is present it must be a bool.
			if ( ( haxe.root.Reflect.hasField(service_args, "for_real") && ! ((haxe.lang.Runtime.getField(service_args, "for_real", 1699708820, true) is bool)) ) ){
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("service_args.for_real: Значение должно быть булевым", null));
			}
			
			if ( ! (haxe.root.Reflect.hasField(service_args, "type_id")) ){
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("service_args.type_id: Отсутствует обязательное поле : type_id", null));
			}
			
			if ( ! ((haxe.lang.Runtime.getField(service_args, "type_id", 2027188096, true) is string)) ){
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("service_args.type_id: Значение должно быть строкой", null));
			}
			
			if ( ! (haxe.root.Reflect.hasField(service_args, "user_id")) ){
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("service_args.user_id: Отсутствует обязательное поле : user_id", null));
			}
			
			if ( ! ((haxe.lang.Runtime.getField(service_args, "user_id", 1869947023, true) is string)) ){
				throw haxe.lang.HaxeException.wrap(new haxe.root.Error("service_args.user_id: Значение должно быть строкой", null));
			}
			
			// Gift type definition found by the path gifts, giftTypes, type_id.
			object giftType = global::haxe.root.CopyObject.copyObject<object>(haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"gifts", "giftTypes", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(service_args, "type_id", 2027188096, true))})));
			object resources = haxe.root.globals.context.player.resources.getResources();
			int capacity = haxe.root.globals.context.player.resources.getResourceStorageCapacity();
			// The count after receiving is the current count plus the count of the gift's
			// resources.resources. For example, with capacity 100, holding 90 and a 15-unit gift
			// gives 105, which takes the overflow branch; a total of exactly 100 does not.
			int resourceCount = ( haxe.root.globals.context.player.resources.calculateResourceCount(resources) + haxe.root.globals.context.player.resources.calculateResourceCount(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(giftType, "gift", 1147469808, true), "resources", 967890917, true), "resources", 967890917, true)) );
			if (( resourceCount > capacity )){
				// The reason flag is the negation of for_real, or true when for_real is absent;
				// user_id is passed as the sender.
				haxe.root.globals.context.player.change_simple_balance(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(giftType, "gift", 1147469808, true), "resources", 967890917, true), true, global::mimevel.modules._Reason.Reason_Impl_.CreateForReceivedGift(( haxe.root.Reflect.hasField(service_args, "for_real") ? ! (haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(service_args, "for_real", 1699708820, true))) : true ), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(service_args, "type_id", 2027188096, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(service_args, "user_id", 1869947023, true))), null);
				// The sell cost of the gift's resources is credited with no reason given.
				object toBalance = haxe.root.globals.context.player.resources.calculateResourceSellCost(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(giftType, "gift", 1147469808, true), "resources", 967890917, true), "resources", 967890917, true));
				haxe.root.globals.context.player.change_resource_balance(toBalance, true, null, null, ((global::haxe.lang.Null<bool>) (new global::haxe.lang.Null<bool>(true, true)) ));
			}
			else {
				// When the gift fits, its resources are credited with the same reason flag and
				// sender.
				haxe.root.globals.context.player.change_resource_balance(haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(giftType, "gift", 1147469808, true), "resources", 967890917, true), true, global::mimevel.modules._Reason.Reason_Impl_.CreateForReceivedGift(( haxe.root.Reflect.hasField(service_args, "for_real") ? ! (haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(service_args, "for_real", 1699708820, true))) : true ), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(service_args, "type_id", 2027188096, true)), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(service_args, "user_id", 1869947023, true))), null, ((global::haxe.lang.Null<bool>) (new global::haxe.lang.Null<bool>(true, true)) ));
			}
			
		}
		
		
		/// <summary>
		/// Returns use_result as a closure by its field hash; other fields go to the base class.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash){
				case 744322325:
				{
					return new haxe.lang.Closure(this, "use_result", 744322325);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// dynargs[0] is service_args, [1] is client_params and [2] is time, converted to double;
		/// this path returns null.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			switch (hash){
				case 744322325:
				{
					this.use_result(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), ((double) (haxe.lang.Runtime.toDouble(dynargs[2])) ));
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
		}
		
		#endregion
	}
}
