/*
 * Checks an args object with friend_id, item_id and an optional time, and pays a bonus when that
 * item is still among a friend's pending habitat ids and args.time falls inside the window that
 * follows last_selection_habitat_time. execute runs all checks first, then reads the friend's
 * help_info from storage, removes the item id from it, writes the record back and calls
 * get_help_bonus. get_help_bonus credits game balance based on player.level, shows an effect, and
 * may grant a rare reward drawn from the defs. The class holds no state; everything is read from
 * and written to globals.context. The dynamic lookup overrides let the runtime reach both methods
 * by name.
 */
using System;
using haxe.lang;
using IDictionary = System.Collections.IDictionary;

namespace mimevel.commands
{
	/// <summary>
	/// Command object with no fields, so one instance can run execute any number of times.
	/// </summary>
	public class CollectFriendCashCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// Does nothing; since the class has no fields, an instance built here behaves the same as
		/// one from the default constructor.
		/// </summary>
		public    CollectFriendCashCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public    CollectFriendCashCommand()
		{
			unchecked
			{
				// Runs the static initializer, which is empty for this class.
				global::mimevel.commands.CollectFriendCashCommand.__hx_ctor_mimevel_commands_CollectFriendCashCommand(this);
			}
		}
		
		public static    void __hx_ctor_mimevel_commands_CollectFriendCashCommand(global::mimevel.commands.CollectFriendCashCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns this instance for any T_c; no conversion takes place.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// Hands back a bound Closure for the hashes paired with get_help_bonus and execute, so the
		/// runtime can fetch either method by name; any other hash goes to the base lookup.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1392471978:
				{
					return new global::haxe.lang.Closure(this, "get_help_bonus", 1392471978);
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
		/// Calls a method by hash using dynargs[0]. get_help_bonus gets it converted with
		/// Runtime.toInt, and execute gets it unchanged. Both methods are void, so null is returned
		/// after either one.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1392471978:
				{
					this.get_help_bonus(global::haxe.lang.Runtime.toInt(dynargs[0]));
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

        #region ICommand<object> Members

        /// <summary>
        /// Every failed check throws a wrapped haxe Error before storage is read or written, so bad
        /// input leaves the game state as it was.
        /// </summary>
        public virtual void execute(object args){
			

			if (!( global::haxe.root.Reflect.hasField(((object) (args) ), "friend_id") )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.friend_id: Отсутствует обязательное поле : friend_id", default(string)));
			}
			// friend_id must be a string because it becomes part of the storage path
			// player.friend_info.<friend_id>.help_info below.
			if (!( ((((object) (global::haxe.lang.Runtime.getField(((object) (args) ), "friend_id", 225797724, true)) ) is string)) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.friend_id: Значение должно быть строкой", default(string)));
			}
			if (!( global::haxe.root.Reflect.hasField(((object) (args) ), "item_id") )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
			}
			bool condition = false;
			object tmp = ((object) (global::haxe.lang.Runtime.getField(((object) (args) ), "item_id", 1602280135, true)) );
			// item_id counts as whole if it is already an integer, or if it is a number whose
			// double value leaves no remainder mod 1. Any other kind of value throws the "must be
			// whole" error.
			condition = (((tmp is global::System.Int32)) || ((tmp is global::System.UInt32)) || (global::haxe.lang.Runtime.isInt(tmp)));
			bool condition1 = ( ! (condition) );
			bool condition2 = false;
			if (condition1) {
				bool condition3 = false;
				object tmp1 = ((object) (global::haxe.lang.Runtime.getField(((object) (args) ), "item_id", 1602280135, true)) );
				condition3 = (((tmp1 is global::System.Double)) || (((tmp1 is global::System.Int32)) || ((tmp1 is global::System.UInt32))));
				bool condition4 = false;
				if (condition3) {
					condition4 = (( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object) (args) ), "item_id", 1602280135, true)) % 1 ) == 0);
				}
				bool condition5 = ( condition3 && condition4 );
				condition2 = ( ! (condition5) );
			}
			bool condition6 = ( condition1 && condition2 );
			if (condition6) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
			}
			// This runs only after the whole-number test, so the int cast sees a whole value. For
			// example, 0 and -3 throw here, while 1 passes.
			if (( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) ), ((int) (0) )) <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
			}
			// time is optional. Both the type check and the positivity check below run only when it
			// exists, so a missing time never reaches compare.
			bool condition7 = global::haxe.root.Reflect.hasField(((object) (args) ), "time");
			bool condition8 = false;
			if (condition7) {
				bool condition9 = false;
				object tmp2 = ((object) (global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true)) );
				condition9 = (((tmp2 is global::System.Double)) || (((tmp2 is global::System.Int32)) || ((tmp2 is global::System.UInt32))));
				bool condition10 = ( ! (condition9) );
				condition8 = ( condition10 );
			}
			bool condition11 = ( condition7 && condition8 );
			if (condition11) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			if (( condition7 && global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true)) ), ((int) (0) )) <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			// The item is checked through the map before any help data is read or changed.
			global::haxe.root.globals.context.map.checkItemExists(((int) (global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) ));
			string friend_id = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object) (args) ), "friend_id", 225797724, true));
			// For example, friend_id "abc" reads player.friend_info.abc.help_info.
			object help_info = ((object) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", friend_id), ".help_info"), true)) );
			// Both tests must hold: item_id must be in help_info.habitat_ids, and
			// last_selection_habitat_time + 86400000 must be at least args.time. With
			// last_selection_habitat_time 1000 and time 50000, the sum 86401000 is >= 50000, so
			// the branch runs. With time 90000000 the test fails, and execute returns quietly with
			// no bonus and no write.
			if (( ( ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(((object) (help_info) ), "habitat_ids", 379347488, true)) ))) ).indexOf(((int) (global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) ), default(global::haxe.lang.Null<int>)) >= 0 ) && ( global::haxe.lang.Runtime.compare(((object) (( ((double) (global::haxe.lang.Runtime.getField_f(((object) (help_info) ), "last_selection_habitat_time", 1473246273, true)) ) + ((double) (86400000) ) )) ), global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true)) >= 0 ) )) {
				// Array.remove drops only the first matching entry, so an id listed twice would
				// leave one copy behind.
				global::haxe.root.Array<int> new_help_ids = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(((object) (help_info) ), "habitat_ids", 379347488, true)) ))) );
				((global::haxe.root.Array<int>) (new_help_ids) ).@remove(((int) (global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) ));
				// The replacement record holds the shortened habitat_ids, item_id under a second
				// numeric field, and the old last_selection_habitat_time. Because that time is
				// carried over unchanged, the window tested above is not moved by this collect.
				object new_help_info = ((object) (new global::haxe.lang.DynamicObject(new int[]{379347488}, new object[]{((object) (new_help_ids) )}, new int[]{1306778322, 1473246273}, new double[]{((double) (((int) (global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) ), ((double) (global::haxe.lang.Runtime.getField_f(((object) (help_info) ), "last_selection_habitat_time", 1473246273, true)) )})) );
				// The record is written back to the same path before the bonus is paid.
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("player.friend_info.", friend_id), ".help_info"), new_help_info);
				// The bonus is paid only on this branch. A call through __hx_invokeField reaches
				// get_help_bonus with none of these checks.
				this.get_help_bonus(((int) (global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) ));
			}
		}


        #endregion

        #region HxClassGenerated members

        /// <summary>
        /// Расчет награды за собранный хабитат
        /// </summary>
        public virtual void get_help_bonus(int itemId)
		{
			

			// A missing player.level counts as level 0, and level 0 makes the amount below 0.
			int level = ( global::haxe.root.globals.context.storage.has_property("player.level") ? ( global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true)) ) : 0 );
			// The amount grows with the square of level: level 4 gives 15*4*4*1 = 240, and level
			// 10 gives 1500.
			int amount = ( ( ( 15 * level ) * level ) * 1 );
			// The reason is built from the type_id stored at map.items.<itemId>.type_id. The same
			// reason goes with both the balance credit and any rare reward.
			global::haxe.root.Array<object> reason = ((global::haxe.root.Array<object>) (global::mimevel.modules._Reason.Reason_Impl_.CreateHelp(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (itemId) ))), ".type_id"), true)))) );
			global::haxe.root.globals.context.player.add_game_balance(((int) (amount) ), reason);
			// The effect is shown at the item, using the same amount that was just credited.
			global::haxe.root.globals.context.visualEffect.showGameBalanceTakeEffect(((int) (itemId) ), ((int) (amount) ));
			// The def at common_data.friend_collect_rare_reward is copied before its probability
			// and reward are read.
			object friendRare = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((object) ("common_data") ), ((object) ("friend_collect_rare_reward") )}))) ));
			// The rare reward is granted only when the random value is strictly below probability;
			// an equal value does not win.
			if (( global::haxe.lang.Runtime.compare(((object) (global::haxe.root.globals.context.random.get_random()) ), ((object) (global::haxe.lang.Runtime.getField_f(((object) (friendRare) ), "probability", 198567605, true)) )) < 0 )) {
				object reward = ((object) (global::haxe.lang.Runtime.getField(((object) (friendRare) ), "reward", 186260335, true)) );
				// The whole reward object is applied with the same reason as the game balance
				// credit.
				global::haxe.root.globals.context.player.change_resource_balance(((object) (reward) ), true, ((global::haxe.root.Array<object>) (reason) ), null, new global::haxe.lang.Null<bool>(true, true));
				// Only a reward with a resources field can show the real balance effect, and only
				// when calculateResourceCount returns more than 0.
				if (global::haxe.root.Reflect.hasField(((object) (reward) ), "resources")) {
					int real_amount = ((int) (global::haxe.root.globals.context.player.resources.calculateResourceCount(global::haxe.lang.Runtime.getField(((object) (reward) ), "resources", 967890917, true))) );
					if (( real_amount > 0 )) {
						global::haxe.root.globals.context.visualEffect.showRealBalanceTakeEffect(((int) (itemId) ), ((int) (real_amount) ));
					}
				}
			}
		}


        #endregion
	}
}
