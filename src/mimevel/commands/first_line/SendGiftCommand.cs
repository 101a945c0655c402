/*
 * Validates a request to send a gift to a friend, then handles it either as a paid send charged
 * against the player's real balance or as a free send limited by a per-friend cooldown and
 * per-group counts. In the paid path, execute looks up a cost in the gift definitions and reduces
 * the balance before calling sendGift. In the free path it calls can_sent_gift_by_time,
 * cant_send_gift, fillSentGifts and updateRemainingGiftsForOldClients in that order, then
 * sendGift. All state lives in the shared context storage under player.* keys, mainly
 * player.sent_gifts, a map from group name or gift id to a count. __hx_getField and
 * __hx_invokeField let the runtime find and call these methods by name hash.
 */
using System;
using haxe.lang;
namespace mimevel.commands.first_line{
	public class SendGiftCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>, global::haxe.lang.IGenericObject{
		/// <summary>
		/// Takes the runtime's empty marker and does no setup. The parameterless constructor below
		/// goes through the static initializer, which is also empty.
		/// </summary>
		public    SendGiftCommand(global::haxe.lang.EmptyObject empty){
		}
		
		
		public    SendGiftCommand(){
			global::mimevel.commands.first_line.SendGiftCommand.__hx_ctor_mimevel_commands_first_line_SendGiftCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_SendGiftCommand(global::mimevel.commands.first_line.SendGiftCommand __hx_this){
		}
		
		
		/// <summary>
		/// Returns the instance itself for any T_c, so no conversion takes place.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// Checks run in field order and throw on the first failing field, so storage is changed
		/// only after all checks pass. The field time is the only one allowed to be absent.
		/// </summary>
		public virtual   void execute(object args){
			if (!(global::haxe.root.Reflect.hasField(args, "for_real"))){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.for_real: Отсутствует обязательное поле : for_real", ((global::System.String) (null) )));
			}
			
			// The type check comes after the presence check, so a missing field gives the presence
			// error rather than the type error.
			if (!(global::haxe.lang.Runtime.getField(args, "for_real", 1699708820, true) is bool)){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.for_real: Значение должно быть булевым", ((global::System.String) (null) )));
			}
			
			if (!(global::haxe.root.Reflect.hasField(args, "for_wish"))){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.for_wish: Отсутствует обязательное поле : for_wish", ((global::System.String) (null) )));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "for_wish", 1755359581, true) is bool)){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.for_wish: Значение должно быть булевым", ((global::System.String) (null) )));
			}
			
			if (!(global::haxe.root.Reflect.hasField(args, "gift_id"))){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.gift_id: Отсутствует обязательное поле : gift_id", ((global::System.String) (null) )));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "gift_id", 1047529482, true) is global::System.String)){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.gift_id: Значение должно быть строкой", ((global::System.String) (null) )));
			}
			
			// A present "time" that is not double, int or uint is rejected here. An absent "time"
			// passes this step and skips the greater-than-zero comparison below.
			bool hasField = global::haxe.root.Reflect.hasField(args, "time");
			bool hasField1 = false;
			if (hasField){
				bool condition = false;
				object field = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				if ((field is double || field is int || field is uint)){
					condition = false;
				}
				else{
					condition = true;
				}
				
				hasField1 = condition;
			}
			
			bool and = (hasField && hasField1);
			if (and){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((global::System.String) (null) )));
			}
			
			// A result of zero or less from the comparison throws, so time 0 or a negative time is
			// rejected while 0.5 passes.
			if (hasField && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((global::System.String) (null) )));
			}
			
			if (!(global::haxe.root.Reflect.hasField(args, "user_id"))){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.user_id: Отсутствует обязательное поле : user_id", ((global::System.String) (null) )));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "user_id", 1869947023, true) is global::System.String)){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.user_id: Значение должно быть строкой", ((global::System.String) (null) )));
			}
			
			// Paid path. The cost is taken from the gift's own cost field if it has one. Otherwise
			// it comes from real_balance_cost of resources.<gift_id> when that entry exists, else
			// from gifts.giftForRealCost. An unknown gift id also falls back to giftForRealCost.
			if (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "for_real", 1699708820, true))){
				int cost = 0;
				object gifts = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"gifts", "giftTypes"})));
				object giftData = global::haxe.root.Reflect.field(gifts, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "gift_id", 1047529482, true)));
				if ((giftData != null)){
					if ((global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"resources", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "gift_id", 1047529482, true))})) != null)){
						object currency = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"resources", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "gift_id", 1047529482, true))})));
						if (global::haxe.root.Reflect.hasField(giftData, "cost")){
							cost = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(giftData, "cost", 1103412813, true));
						}
						else{
							// getField_f yields a double, and the int cast truncates it, so a
							// real_balance_cost of 12.7 charges 12.
							cost = ((int) (global::haxe.lang.Runtime.getField_f(currency, "real_balance_cost", 1766210641, true)) );
						}
						
					}
					else if (global::haxe.root.Reflect.hasField(giftData, "cost")){
						cost = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(giftData, "cost", 1103412813, true));
					}
					else{
						cost = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"gifts", "giftForRealCost"})));
					}
					
				}
				else{
					cost = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"gifts", "giftForRealCost"})));
				}
				
				global::mimevel.modules.Player player = global::haxe.root.globals.context.player;
				// A missing balance counts as 0, so any positive cost throws. An equal balance is
				// enough: balance 10 with cost 10 passes.
				if ((((((global::haxe.root.globals.context.storage.has_property("player.real_balance")) ? (global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.real_balance", true))) : 0)) >= cost))){
					// The charge is made before sendGift runs. The reason records the gift id and
					// the recipient.
					global::haxe.root.globals.context.player.reduce_real_balance(cost, global::mimevel.modules._Reason.Reason_Impl_.CreateForSpentForGifts(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "gift_id", 1047529482, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "user_id", 1869947023, true))));
					this.sendGift(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "user_id", 1869947023, true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "gift_id", 1047529482, true)), global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "for_real", 1699708820, true)), global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "for_wish", 1755359581, true)));
				}
				else{
					// This throw happens before any storage write in the paid path.
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Insufficient real balance!", ((global::System.String) (null) )));
				}
				
			}
			else{
				// Creates an empty sent_gifts map so the methods below have a map to read and
				// count into.
				if (!(global::haxe.root.globals.context.storage.has_property("player.sent_gifts"))){
					global::haxe.root.globals.context.storage.set_property("player.sent_gifts", new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
				}
				
				// This may clear player.sent_gifts when the regen interval has passed, so it must
				// run before cant_send_gift, which reads those counts.
				if (!(this.can_sent_gift_by_time(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "user_id", 1869947023, true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true))))){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Time to send gift hasn't come yet!", ((global::System.String) (null) )));
				}
				
				// cant_send_gift returns true while another free gift of this group or id is still
				// allowed, so a false result means the limit is reached.
				if (!(this.cant_send_gift(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "gift_id", 1047529482, true))))){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Free gifts to send were used!", ((global::System.String) (null) )));
				}
				
				// The count is incremented first, so the remaining value computed next includes
				// this send.
				this.fillSentGifts(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "gift_id", 1047529482, true)));
				this.updateRemainingGiftsForOldClients();
				this.sendGift(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "user_id", 1869947023, true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "gift_id", 1047529482, true)), global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "for_real", 1699708820, true)), global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "for_wish", 1755359581, true)));
			}
			
		}
		
		
		/// <summary>
		/// Only free sends store last_free_gift_time for the recipient, and can_sent_gift_by_time
		/// compares against it on the next free send. Paid sends leave the cooldown untouched.
		/// </summary>
		public virtual   void sendGift(global::System.String user_id, double time, global::System.String gift_id, bool for_real, bool for_wish){
			if (!(for_real)){
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", user_id), ".last_free_gift_time"), ((object) (time) ));
			}
			
			object eventData = default(object);
			global::System.String sfsSocialId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true));
			int playerLevel = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true));
			// Builds the event payload from name hashes: gift id, the for_real flag, recipient,
			// the player's social id and the player's level as a double.
			eventData = new global::haxe.lang.DynamicObject(new int[]{1047529482, 1149558607, 1699708820, 1765779273, 1869947023, 2027188096}, new object[]{gift_id, false, for_real, user_id, sfsSocialId, gift_id}, new int[]{260273642, 1426264536, 1791711802}, new double[]{0, 1, ((double) (playerLevel) )});
			global::haxe.root.globals.context.env.createService("gift", eventData);
			// The first argument is true for a free send. One unit of the gift's resource type is
			// logged with this reason.
			global::haxe.root.Array<object> giftReason = global::mimevel.modules._Reason.Reason_Impl_.CreateForSentGift(!(for_real), gift_id, for_wish, user_id);
			global::haxe.root.globals.context.tracker.logResource(global::mimevel.modules._Reason.Reason_Impl_.convertResourceType(gift_id), 1, giftReason);
		}
		
		
		/// <summary>
		/// Finds the first group in giftEssencesGroups, in orderedKeys order, whose array contains
		/// gift_id, and increments that group's count. A gift in no group is counted under its own
		/// id. For example, with groups {flowers:[rose,tulip]}, sending tulip turns {flowers:2}
		/// into {flowers:3}, and sending cake adds cake:1.
		/// </summary>
		public virtual   void fillSentGifts(global::System.String gift_id){
			object groups = global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"gifts"}))), "giftEssencesGroups", 1836876071, true);
			global::System.String groupName = global::System.String.Empty;
			int _g = 0;
			global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(groups);
			while (((_g < _g1.length))){
				global::System.String group = global::haxe.lang.Runtime.toString(_g1[_g]);
				_g = (_g + 1);
				if ((((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.field(groups, group)) ))) ).indexOf(gift_id, default(global::haxe.lang.Null<int>)) != -1)){
					groupName = group;
					break;
				}
				
			}
			
			// An empty name means no group contained the gift.
			if ((groupName.Length <= 0)){
				groupName = gift_id;
			}
			
			// The existing map is changed in place and then written back with set_property so
			// storage records the new count. If the stored value is null, nothing is written.
			if (global::haxe.root.globals.context.storage.has_property("player.sent_gifts")){
				object sentGifts = global::haxe.root.globals.context.storage.getProperty("player.sent_gifts", true);
				if ((sentGifts != null)){
					if (global::haxe.root.Reflect.hasField(sentGifts, groupName)){
						global::haxe.lang.Null<int> n = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(sentGifts, groupName));
						n = new Null<int>(n.value + 1, true);
						global::haxe.root.Reflect.setField(sentGifts, groupName, n.toDynamic());
					}
					else{
						global::haxe.root.Reflect.setField(sentGifts, groupName, 1);
					}
					
					global::haxe.root.globals.context.storage.set_property("player.sent_gifts", sentGifts);
				}
				
			}
			else{
				// With no sent_gifts key, a new map holding only this key at 1 is stored.
				object sentGifts1 = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				global::haxe.root.Reflect.setField(sentGifts1, groupName, 1);
				global::haxe.root.globals.context.storage.set_property("player.sent_gifts", ((object) (sentGifts1) ));
			}
			
		}
		
		
		/// <summary>
		/// Sums the counts over all keys in sent_gifts and stores 3 minus that total, floored at
		/// zero. For example, {flowers:1, cake:1} stores 1, and a total of 5 stores max(-2, 0) = 0.
		/// </summary>
		public virtual   void updateRemainingGiftsForOldClients(){
			object sentGifts = global::haxe.root.globals.context.storage.getProperty("player.sent_gifts", true);
			int sentGiftsCount = 0;
			int _g = 0;
			global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(sentGifts);
			while (((_g < _g1.length))){
				global::System.String key = global::haxe.lang.Runtime.toString(_g1[_g]);
				_g = (_g + 1);
				sentGiftsCount += global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(sentGifts, key));
			}
			
			int remaining = ((int) (global::System.Math.Max(((double) (( 3 - sentGiftsCount) )), ((double) (0) ))) );
			global::haxe.root.globals.context.storage.set_property("player.free_gifts.remaining", ((object) (remaining) ));
		}
		
		
		/// <summary>
		/// Returns true when another free send of this gift is allowed. It resolves the gift's
		/// group the same way as fillSentGifts. It then takes the first level pack, in key order,
		/// whose min_level and max_level bounds both include the player's level, where a missing
		/// level counts as 0.
		/// </summary>
		public virtual   bool cant_send_gift(global::System.String gift_id){
			int level = ( (global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
			object sentGifts = global::haxe.root.globals.context.storage.getProperty("player.sent_gifts", true);
			object levelGiftPacks = global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"gifts"}))), "levelGiftPacks", 629656390, true);
			object groups = global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"gifts"}))), "giftEssencesGroups", 1836876071, true);
			global::System.String groupName = global::System.String.Empty;
			int _g = 0;
			global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(groups);
			while (((_g < _g1.length))){
				global::System.String group = global::haxe.lang.Runtime.toString(_g1[_g]);
				_g = (_g + 1);
				if ((((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.field(groups, group)) ))) ).indexOf(gift_id, default(global::haxe.lang.Null<int>)) != -1)){
					groupName = group;
					break;
				}
				
			}
			
			global::System.String levelPackName = global::System.String.Empty;
			int _g2 = 0;
			global::haxe.root.Array<object> _g3 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(levelGiftPacks);
			while (((_g2 < _g3.length))){
				global::System.String levelPack = global::haxe.lang.Runtime.toString(_g3[_g2]);
				_g2 = (_g2 + 1);
				if (((global::haxe.lang.Runtime.compare(level, ((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(levelGiftPacks, levelPack), "min_level", 318629847, true)) )) )) >= 0) && (global::haxe.lang.Runtime.compare(level, ((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.Reflect.field(levelGiftPacks, levelPack), "max_level", 1765866089, true)) )) )) <= 0))){
					levelPackName = levelPack;
					break;
				}
				
			}
			
			object levelPack1 = global::haxe.root.Reflect.field(levelGiftPacks, levelPackName);
			// For a grouped gift, the limit is levelPack.groups[group] and a missing count is 0.
			// For example, a limit of 3 allows a send when the group count is 2 but not when it is
			// 3.
			if ((groupName.Length > 0)){
				global::haxe.lang.Null<int> maxGiftsCount = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(levelPack1, "groups", 472392788, true), groupName));
				global::haxe.lang.Null<int> currentSentCount = global::haxe.lang.Null<object>.ofDynamic<int>(default(int?));
				if ((global::haxe.root.Reflect.hasField(sentGifts, groupName))){
					currentSentCount = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(sentGifts, groupName));
				}
				else{
					currentSentCount = new Null<int>(0, true);
				}
				
				if ((currentSentCount.value < maxGiftsCount.value)){
					return true;
				}
				
			}
			else if ((global::haxe.lang.Runtime.compare(( (global::haxe.root.Reflect.hasField(sentGifts, gift_id)) ? (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(sentGifts, gift_id))) : (new global::haxe.lang.Null<int>(0, true)) ).toDynamic(), ((object) (((int) (global::haxe.lang.Runtime.getField_f(levelPack1, "real_balance", 1448398843, true)) )) )) < 0)){
				return true;
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Checks two things. First, the per-friend cooldown. Second, the shared timer that decides
		/// when the sent_gifts counts are cleared.
		/// </summary>
		public virtual   bool can_sent_gift_by_time(global::System.String user_id, double time){
			double giftRegenTime = global::haxe.lang.Runtime.getField_f(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"gifts"}))), "giftRegenTime", 1336290138, true);
			// A friend with no recorded time passes. Otherwise a free send is refused until last +
			// giftRegenTime <= time. With last 1000 and regen 86400, time 50000 is refused and
			// time 87400 passes.
			if (( (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", user_id), ".last_free_gift_time"))) ? (!((global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", user_id), ".last_free_gift_time"), true)) + giftRegenTime) <= time)) : (false) )){
				return false;
			}
			
			if (global::haxe.root.globals.context.storage.has_property("player.free_gifts")){
				// Once the shared interval has run out, the timer restarts at this time and all
				// group counts are cleared, so cant_send_gift, called right after, sees fresh
				// limits.
				if (((global::haxe.lang.Runtime.getField_f(global::haxe.root.globals.context.storage.getProperty("player.free_gifts", true), "timer_start", 696655144, true) + giftRegenTime) <= time)){
					global::haxe.root.globals.context.storage.set_property("player.free_gifts.timer_start", ((object) (time) ));
					global::haxe.root.globals.context.storage.set_property("player.sent_gifts", new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
				}
				
			}
			else{
				// With no free_gifts record, the timer starts now and the counts are left as they
				// are.
				global::haxe.root.globals.context.storage.set_property("player.free_gifts.timer_start", ((object) (time) ));
			}
			
			// In execute this value is overwritten by updateRemainingGiftsForOldClients after the
			// send is counted.
			global::haxe.root.globals.context.storage.set_property("player.free_gifts.remaining", ((object) (2) ));
			return true;
		}
		
		
		/// <summary>
		/// Maps each method's name hash to a closure bound to this instance. Unknown hashes go to
		/// the base class.
		/// </summary>
		public override   object __hx_getField(global::System.String field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
			switch (hash){
				case 255376254:
				{
					return new global::haxe.lang.Closure(this, "can_sent_gift_by_time", 255376254);
				}
				
				
				case 1549493420:
				{
					return new global::haxe.lang.Closure(this, "cant_send_gift", 1549493420);
				}
				
				
				case 2129099988:
				{
					return new global::haxe.lang.Closure(this, "updateRemainingGiftsForOldClients", 2129099988);
				}
				
				
				case 459874056:
				{
					return new global::haxe.lang.Closure(this, "fillSentGifts", 459874056);
				}
				
				
				case 1479736664:
				{
					return new global::haxe.lang.Closure(this, "sendGift", 1479736664);
				}
				
				
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Converts dynargs by position to each method's parameter types. The bool methods return
		/// their result, and the void methods fall through to return null.
		/// </summary>
		public override   object __hx_invokeField(global::System.String field, int hash, global::haxe.root.Array dynargs){
			switch (hash){
				case 255376254:
				{
					return this.can_sent_gift_by_time(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
				}
				
				
				case 1549493420:
				{
					return this.cant_send_gift(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 2129099988:
				{
					this.updateRemainingGiftsForOldClients();
					break;
				}
				
				
				case 459874056:
				{
					this.fillSentGifts(global::haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				
				case 1479736664:
				{
					this.sendGift(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]), global::haxe.lang.Runtime.toBool(dynargs[3]), global::haxe.lang.Runtime.toBool(dynargs[4]));
					break;
				}
				
				
				case 1275922997:
				{
					this.execute(dynargs[0]);
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
		}
		
	}
}
