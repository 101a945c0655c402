/*
 * Validates an item id and an optional time, then charges the refresh cost for that map item's
 * type. It then hands the same args to the executor registered under the fixed type
 * randon_reward_dragon_quest. Last, it raises a per-item rerandom counter, which stops at 2. Data
 * flows from args to map.items.<id>.type_id in storage, then to map_items/<type>/refresh_cost in
 * the defs, then to the player balance, and then to the executor registry. The counter is written
 * only if the executor step returns without throwing.
 */
using System;
using mimevel.modules._Reason;
using mimevel.core;
namespace mimevel.commands.first_line
{
	public class RerandomRewardForDragonQuestCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// The EmptyObject overload builds an instance without calling the static constructor
		/// helper, which the parameterless constructor uses.
		/// </summary>
		public RerandomRewardForDragonQuestCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public RerandomRewardForDragonQuestCommand()
		{
			global::mimevel.commands.first_line.RerandomRewardForDragonQuestCommand.__hx_ctor_mimevel_commands_first_line_RerandomRewardForDragonQuestCommand(this);
		}
		
		public static void __hx_ctor_mimevel_commands_first_line_RerandomRewardForDragonQuestCommand(global::mimevel.commands.first_line.RerandomRewardForDragonQuestCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns this instance unchanged for any T_c, so the generic and plain ICommand views are
		/// the same object.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// Checks run in a fixed order, and the first failure throws a wrapped Error before any
		/// storage or balance change. item_id must be present, whole and at least 1: 7 or 7.0 pass,
		/// while 5.5 or 0 fail. time is optional, but when present it must be a number above 0.
		/// </summary>
		public virtual void execute(object args)
		{
			if (( ! (((bool) (global::haxe.root.Reflect.hasField(args, "item_id")) )) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", null));
			}
			
			object itemIdValue = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			// An int or uint, or a value the runtime reports as an int, passes at once; only other
			// values go on to the whole-number test on a double.
			bool itemIdIsInt = ( ( ( itemIdValue is int ) || ( itemIdValue is uint ) ) || global::haxe.lang.Runtime.isInt(itemIdValue) );
			bool itemIdNotWhole = false;
			if (( ! (itemIdIsInt) )) {
				object itemIdNumber = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				bool itemIdIsNumber = ( ( itemIdNumber is double ) || ( ( itemIdNumber is int ) || ( itemIdNumber is uint ) ) );
				bool itemIdIsWhole = false;
				if (itemIdIsNumber) {
					// % 1 is taken on the double value, so this test is true only for whole
					// numbers; a fractional id such as 5.5 is rejected here.
					itemIdIsWhole = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) % 1 ) == 0 );
				}
				itemIdNotWhole = ( ! (( itemIdIsNumber && itemIdIsWhole )) );
			}
			if (( ( ! (itemIdIsInt) ) && itemIdNotWhole )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", null));
			}
			
			if ((global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), ((int) (0) )) <= 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", null));
			}
			
			bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
			bool timeNotNumber = false;
			if (hasTime) {
				object timeValue = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				bool timeIsNumber = ( ( timeValue is double ) || ( ( timeValue is int ) || ( timeValue is uint ) ) );
				timeNotNumber = ( ! (timeIsNumber) );
			}
			if (( hasTime && timeNotNumber )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", null));
			}
			
			// This check runs only when time is present, so the compare then sees a number
			// rather than a null field.
			if (( hasTime && ( global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0 ) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null));
			}
			
			// The map checks that the item exists before its type_id is read from storage.
			global::haxe.root.globals.context.map.checkItemExists(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ));
			string item_type_id = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), ".type_id"), true));
			// The cost path is map_items, then the item's type id, then refresh_cost, and the
			// value goes through copyObject before it is charged.
			object cost = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", item_type_id, "refresh_cost"})));
			// The charge carries a rerandom reason built from the item type, and it runs before
			// the executor lookup, so any error thrown below comes after this call.
			global::haxe.root.globals.context.player.change_resource_balance(cost, false, global::mimevel.modules._Reason.Reason_Impl_.CreateRerandomReward(item_type_id), null, default(global::haxe.lang.Null<bool>));
			string executorType = "randon_reward_dragon_quest";
			
			bool executorRegistered = global::mimevel.core.Executors.isRegistered(executorType);
			if ((( (! (executorRegistered)) ) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", executorType), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
			}
			
			global::mimevel.core.ExecutorRecord executorRecord = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, executorType)) );
			// executorType is fixed, so it never equals Guild_UseGuildServiceResultCommand. This
			// throws exactly when the record is onlyInGuild and the player is not in a guild.
			if (( (executorRecord.onlyInGuild) && ( (! ((string.Equals("Guild_UseGuildServiceResultCommand", executorType)))) && (! ((((bool) (global::haxe.root.globals.context.player.guild.isInGuild()) )))) ) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", executorType), " не в гильдии"), "guild_command_execution_not_in_guild"));
			}
			
			// A registered class comes first and runs with the same args. The function is used
			// only when no class is set, and a record with neither throws.
			if ((! (global::haxe.lang.Runtime.typeEq(executorRecord.executorClass, default(global::System.Type))) )) {
				global::mimevel.core.Executors.instance.getExecutor(executorType).execute(args);
				global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", executorType));
			}
			else {
				if ((executorRecord.executorFunction != default(object))) {
					global::haxe.root.Array<object> arguments = new global::haxe.root.Array<object>(new object[]{args});
					global::haxe.root.Reflect.callMethod(default(object), executorRecord.executorFunction, arguments);
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", executorType));
				}
				else {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", executorType), " некорректная запись!"), "executor_not_found"));
				}
			}
			
			// The counter starts from 0 when storage has no rerandom_count for this item.
			global::haxe.lang.Null<int> value = ( ( ((bool) (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), ".rerandom_count"))) )) ? ( ((global::haxe.lang.Null<int>) (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), ".rerandom_count"), true))) )) : new global::haxe.lang.Null<int>(0, true) );
			// The counter stops at 2: a stored 0 becomes 1, 1 becomes 2, and 2 stays 2. The value
			// is written back on every run, so the key exists after the first one.
			if ((value.@value < 2)) {
				value = new global::haxe.lang.Null<int>(value.@value + 1, true);
			}
			
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), ".rerandom_count"), value.toDynamic());
		}
		
		
		/// <summary>
		/// The matched hash is the one the closure pairs with execute, so this returns execute
		/// bound to this instance; any other hash goes to the base lookup.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash) {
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
		/// For execute's hash, this passes the first dynamic argument to execute and returns null;
		/// other hashes go to the base.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash) {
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
			
			return default(object);
		}
		
	}
}
