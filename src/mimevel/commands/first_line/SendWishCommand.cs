/*
 * Validates a request to send a wish to a friend. It then checks through can_send_wish that wishes
 * remain and that the per-friend interval has passed. After that it updates the daily wish counter
 * and the last wish day in context storage, passes the wish to context.gifts.sendWish, and logs
 * one unit of the gift's resource type. The counter restarts at 1 when the request's day is later
 * than the stored day and is otherwise incremented.
 */
using System;
using haxe.lang;
namespace mimevel.commands.first_line{
	public class SendWishCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>, global::haxe.lang.IGenericObject{
		public    SendWishCommand(global::haxe.lang.EmptyObject empty){
		}
		
		
		public    SendWishCommand(){
			global::mimevel.commands.first_line.SendWishCommand.__hx_ctor_mimevel_commands_first_line_SendWishCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_SendWishCommand(global::mimevel.commands.first_line.SendWishCommand __hx_this){
		}
		
		
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// Field checks match the gift command: gift_id and user_id are required strings, and time,
		/// if present, must be a number greater than zero.
		/// </summary>
		public virtual   void execute(object args){
			if (!(global::haxe.root.Reflect.hasField(args, "gift_id"))){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.gift_id: Отсутствует обязательное поле : gift_id", ((global::System.String) (null) )));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "gift_id", 1047529482, true) is global::System.String)){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.gift_id: Значение должно быть строкой", ((global::System.String) (null) )));
			}
			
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
			
			if (hasField && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((global::System.String) (null) )));
			}
			
			if (!(global::haxe.root.Reflect.hasField(args, "user_id"))){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.user_id: Отсутствует обязательное поле : user_id", ((global::System.String) (null) )));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "user_id", 1869947023, true) is global::System.String)){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.user_id: Значение должно быть строкой", ((global::System.String) (null) )));
			}
			
			// This check runs before any storage write, so a refused wish leaves the counters
			// unchanged.
			if (!(this.can_send_wish(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "user_id", 1869947023, true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true))))){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("All wishes were spent or wish was already sent to this user in last interval!", ((global::System.String) (null) )));
			}
			
			// A missing last_wish_day counts as 0, so the first wish on any day after day 0 sets
			// the count to 1.
			double lastWishDay = 0d;
			if (global::haxe.root.globals.context.storage.has_property("player.last_wish_day")){
				lastWishDay = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.last_wish_day", true));
			}
			
			int wishSentDay = global::haxe.root.globals.context.player.timeToDays(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
			// With a stored last day of 100, a time on day 101 sets the count to 1, while another
			// wish on day 100 with a count of 2 makes it 3. On the same day with no stored count,
			// nothing is written.
			if ((wishSentDay > lastWishDay)){
				global::haxe.root.globals.context.storage.set_property("player.wishes_sent_count", ((object) (1) ));
			}
			else if (global::haxe.root.globals.context.storage.has_property("player.wishes_sent_count")){
				int wishesSent = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.wishes_sent_count", true));
				global::haxe.root.globals.context.storage.set_property("player.wishes_sent_count", ((object) (( wishesSent + 1) )));
			}
			
			// Written after the counter update so the next call compares against this day.
			global::haxe.root.globals.context.storage.set_property("player.last_wish_day", ((object) (wishSentDay) ));
			global::haxe.root.globals.context.gifts.sendWish(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "gift_id", 1047529482, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "user_id", 1869947023, true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
			global::haxe.root.Array<object> wishReason = global::mimevel.modules._Reason.Reason_Impl_.CreateForGiftRequest(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "gift_id", 1047529482, true)), true, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "user_id", 1869947023, true)));
			global::System.String wishType = global::mimevel.modules._Reason.Reason_Impl_.convertResourceType(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "gift_id", 1047529482, true)));
			global::haxe.root.globals.context.tracker.logResource(wishType, 1, wishReason);
		}
		
		
		/// <summary>
		/// Returns false once get_wishes_left() reaches 0. Otherwise a friend with no
		/// last_wish_time passes, and one with a record passes only if time is strictly later than
		/// last + wishRegenTime. With last 1000 and regen 3600, time 4600 is refused and 4601
		/// passes, whereas the gift cooldown accepts equality.
		/// </summary>
		public virtual   bool can_send_wish(global::System.String user_id, double time){
			double giftRegenTime = global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"gifts", "wishRegenTime"})));
			if ((global::haxe.root.globals.context.player.get_wishes_left() > 0)){
				if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", user_id), ".last_wish_time"))){
					return ( time > ( global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", user_id), ".last_wish_time"), true)) + giftRegenTime ) );
				}
				
				return true;
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Maps the two method name hashes to closures bound to this instance, and passes other
		/// hashes to the base class.
		/// </summary>
		public override   object __hx_getField(global::System.String field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
			switch (hash){
				case 1299808911:
				{
					return new global::haxe.lang.Closure(this, "can_send_wish", 1299808911);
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
		/// Calls can_send_wish or execute with converted dynargs. Only can_send_wish returns a
		/// value; execute falls through to null.
		/// </summary>
		public override   object __hx_invokeField(global::System.String field, int hash, global::haxe.root.Array dynargs){
			switch (hash){
				case 1299808911:
				{
					return this.can_send_wish(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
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
