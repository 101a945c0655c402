/*
 * Advances a map item from its current state to the next one once that state's expiry time is
 * reached. It also runs the complete_build executor when the state being left has zero duration.
 * execute validates item_id and an optional time, refuses to run unless the player's social id
 * matches the current map's, then loads the item's type definition and stored state. It picks the
 * next state from the definition's states array, either the state's next_state or the following
 * index, and calls changeMapItemState with the old expiry as the time. __hx_getField and
 * __hx_invokeField expose execute to dynamic lookup.
 */
using System;

namespace mimevel.commands.first_line {
	public class TickMapItemCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, mimevel.core.ICommand, mimevel.core.ICommand<object> {
		
		public TickMapItemCommand(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public TickMapItemCommand() {
			unchecked {
				global::mimevel.commands.first_line.TickMapItemCommand.__hx_ctor_mimevel_commands_first_line_TickMapItemCommand(this);
			}
		}
		
		
		public static void __hx_ctor_mimevel_commands_first_line_TickMapItemCommand(global::mimevel.commands.first_line.TickMapItemCommand __hx_this) {
		}
		
		
		/// <summary>
		/// Returns this unchanged for every T_c.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return ((object) (this) );
		}
		
		
		/// <summary>
		/// Every check before the state change throws ahead of changeMapItemState. The executor
		/// checks after it can still throw once the state has already moved.
		/// </summary>
		public virtual void execute(object args) {
			global::haxe.root.Array<object> states;
			if (( ! (( global::haxe.root.Reflect.hasField(((object) (args) ), "item_id") )) )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", ((string) (null) ))) ));
			}
			
			// Whole-number test: 6 and 6.0 pass, while 6.5 fails because 6.5 % 1 is 0.5.
			bool a = false;
			object b = global::haxe.lang.Runtime.getField(((object) (args) ), "item_id", 1602280135, true);
			a = ( ( b is int || b is uint ) || global::haxe.lang.Runtime.isInt(b) );
			bool c = ( ! (( a )) );
			bool d = false;
			if (c) {
				bool e = false;
				object f = global::haxe.lang.Runtime.getField(((object) (args) ), "item_id", 1602280135, true);
				e = ( ( f is double || f is int || f is uint ) );
				bool g = false;
				if (e) {
					g = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object) (args) ), "item_id", 1602280135, true)) % 1 ) == 0 );
				}
				
				bool h = ( ( e ) && ( g ) );
				d = ( ! (( h )) );
			}
			
			bool i = ( ( c ) && ( d ) );
			if (i) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.item_id: Значение должно быть целым", ((string) (null) ))) ));
			}
			
			// item_id must be greater than 0 once it has been read as an int.
			if (( global::haxe.lang.Runtime.compare(((object) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) ), ((object) (((int)(0))) )) <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", ((string) (null) ))) ));
			}
			
			// time is optional; when present it must be a number greater than 0.
			bool j = ( global::haxe.root.Reflect.hasField(((object) (args) ), "time") );
			bool k = false;
			if (j) {
				bool l = false;
				object m = global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true);
				l = ( ( m is double || m is int || m is uint ) );
				k = ( ! (( l )) );
			}
			
			bool n = ( ( j ) && ( k ) );
			if (n) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null) ))) ));
			}
			
			if (( j && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true), ((object) (((int)(0))) )) <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) ))) ));
			}
			
			// map is captured here and used only for the state change; the other map calls go
			// through the context again.
			global::mimevel.modules.Map map = global::haxe.root.globals.context.map;
			// Both ids are read from storage and compared as strings, so a tick is allowed only
			// when they match; a mismatch throws.
			if (( ! (( global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true)).Equals(((object) (global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("map.options.location.map_social_id", true))) )) )) )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("Dont tick, when you are not at home!", ((string) (null) ))) ));
			}
			
			// pid selects the storage group of the item and forms paths such as
			// map.<pid>.12.type_id for item_id 12.
			string pid = global::haxe.root.globals.context.map.getItemType(((int) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) ));
			string typeId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(((string) (((string) (((string) (((string) (("map." + ((string) (pid) ))) + "." )) + global::haxe.lang.Runtime.toString(((object) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) )) )) + ".type_id" ))), true));
			// The map_items definition for typeId is passed through CopyObject.copyObject; a null
			// result means no definition was found and throws below.
			object mapDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((object) ("map_items") ), ((object) (typeId) )})));
			if (( mapDef == null )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("Не найдено определение типa", ((string) (null) ))) ));
			}
			
			// A definition with an empty states array cannot be ticked and throws.
			if (( ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(((object) (mapDef) ), "states", 100391234, true)) ))) ).length == 0 )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error((((string) (("В описании объекта " + ((string) (typeId) )) )) + ((string) (" нет состояний!") )), ((string) (null) ))) ));
			}
			
			// state is the stored state object for this item; its state_id is used as an index
			// into the definition's states array.
			object state = ((object) (global::haxe.root.globals.context.storage.getProperty(((string) (((string) (((string) (((string) (("map." + ((string) (pid) ))) + "." )) + global::haxe.lang.Runtime.toString(((object) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) )) )) + ".state" ))), true)) );
			int item_state_id = ((int) (((int)(global::haxe.lang.Runtime.getField_f(((object) (state) ), "state_id", 1602706569, true)) )) );
			// A missing state_expires_date, or one equal to 0, leaves the state with no end time,
			// so the tick is refused.
			if (( ( ! (( global::haxe.root.Reflect.hasField(((object) (state) ), "state_expires_date") )) ) || global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.getField(((object) (state) ), "state_expires_date", 348294151, true), ((object) (0) )) )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error(( "Объект " + typeId + "-" + global::haxe.lang.Runtime.toString(((object) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) )) + " не мог тикнуть из стадии " + global::haxe.lang.Runtime.toString(((object) (item_state_id) )) + ": у стейта не задан state_expires_date!" ), ((string) (null) ))) ));
			}
			
			global::haxe.lang.Null<double> expireTos = default(global::haxe.lang.Null<double>);
			expireTos = global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.lang.Runtime.getField(((object) (state) ), "state_expires_date", 348294151, true));
			// A tick is refused only when time is before the expiry by more than 3. For expiry
			// 100, time 98 passes (100 - 98 = 2) while time 96 throws (4 > 3); a time at or after
			// the expiry passes.
			if (( ( ( global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true), ((object) (expireTos.toDynamic()) )) < 0 ) && (( expireTos.value - global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true)) ) > 3) )) ) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error(( "Объект " + typeId + "-" + global::haxe.lang.Runtime.toString(((object) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) )) + " не мог тикнуть из стадии " + global::haxe.lang.Runtime.toString(((object) (item_state_id) )) + ": предыдущий стейт еще не закончился! expires: " + global::haxe.lang.Runtime.toString(expireTos.toDynamic()) + ", now: " + global::haxe.lang.Runtime.toString(global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true)).toDynamic()) ), ((string) (null) ))) ));
			}
			
			int next_state_id = 0;
			states = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(((object) (mapDef) ), "states", 100391234, true)) ))) );
			// selectedState is the definition entry at the current state_id, the same index held
			// in item_state_id.
			object selectedState = ((object) (states[((int) (((int)(global::haxe.lang.Runtime.getField_f(((object) (state) ), "state_id", 1602706569, true)) )) )]) );
			// Without next_state the item moves to the following index. In a 4-state definition
			// state 1 goes to 2, while state 3 is the last and throws.
			if (global::haxe.lang.Runtime.valEq(false, global::haxe.root.Reflect.hasField(((object) (selectedState) ), "next_state"))) {
				if (( item_state_id == ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(((object) (mapDef) ), "states", 100391234, true)) ))) ).length - 1 )) {
					throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("Объект не может тикнуть - нет следующего стейта!", ((string) (null) ))) ));
				}
				
				next_state_id = ((int) (( item_state_id + 1 )) );
			}
			else {
				// An explicit next_state may point to any entry, including an earlier one, but
				// must satisfy 0 <= next_state < states.length.
				next_state_id = ((int) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(((object) (selectedState) ), "next_state", 9435781, true))) );
				if (( ( ( next_state_id < 0 ) || ( next_state_id >= ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(((object) (mapDef) ), "states", 100391234, true)) ))) ).length ) )) ) {
					throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("Стейта next_state не существует", ((string) (null) ))) ));
				}
				
			}
			
			// The new state receives the old expiry value rather than args.time, so for expiry 100
			// and time 98 it gets 100.
			map.changeMapItemState(((int) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) ), next_state_id, ((double) (expireTos.value) ), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
			// duration is read from the state being left, at item_state_id, not from the new one;
			// complete_build runs only when that duration equals 0.
			if (global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.getField(((object) (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(((object) (mapDef) ), "states", 100391234, true)) ))) )[item_state_id]) ), "duration", 344854356, true), ((object) (0) ))) {
				string commandClazz = "complete_build";
				// Throws if complete_build has no registered executor, before its record is read.
				if ((  ! (global::mimevel.core.Executors.isRegistered(commandClazz))  )) {
					throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error((((string) (("Для данного типа " + ((string) (commandClazz) )) )) + ((string) (" не установлен исполнитель!") )), "guild_command_execution_not_in_guild")) ));
				}
				
				global::mimevel.core.ExecutorRecord record = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(((object) (global::mimevel.core.Executors.instance.classBindings) ), commandClazz)) );
				// With commandClazz fixed to complete_build the name test is always true. The
				// check therefore reduces to onlyInGuild combined with the player not being in a
				// guild.
				if (( ( record.onlyInGuild ) && ( ( ( ! (( "Guild_UseGuildServiceResultCommand".Equals(((object) (commandClazz) )) )) ) && ( ( ! (( global::haxe.root.globals.context.player.guild.isInGuild() )) ) ) ) )) ) {
					throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error((((string) (("Попытка выполнения команды " + ((string) (commandClazz) )) )) + ((string) (" не в гильдии") )), "guild_command_execution_not_in_guild")) ));
				}
				
				// The executor receives the original args object. A bound class is preferred over
				// a function, a record with neither throws, and each log line follows a successful
				// call.
				if (( ! (( global::haxe.lang.Runtime.typeEq(record.executorClass, null) )) )) {
					global::mimevel.core.Executors.instance.getExecutor(commandClazz).execute(((object) (args) ));
					global::haxe.root.globals.context.env.log(((string) (("execute class " + ((string) (commandClazz) ))) ));
				}
				else if (( ! (( record.executorFunction == null )) )) {
					global::haxe.root.Array a1 = new global::haxe.root.Array<object>(new object[]{((object) (args) )});
					global::haxe.root.Reflect.callMethod(null, record.executorFunction, a1);
					global::haxe.root.globals.context.env.log(((string) (("execute func " + ((string) (commandClazz) ))) ));
				}
				else {
					throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error((((string) (("Для данного типа " + ((string) (commandClazz) )) )) + ((string) (" некорректная запись!") )), "executor_not_found")) ));
				}
				
			}
			
		}
		
		
		/// <summary>
		/// A lookup of execute by its hash returns a closure bound to this instance; other fields
		/// go to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			unchecked {
				int idx = hash;
				if ((((int) (idx) ) == 1275922997)) {
					return ((object) (new global::haxe.lang.Closure(this, "execute", 1275922997)) );
				}
				else {
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
			}
		}
		
		
		/// <summary>
		/// Calls execute with dynargs[0] and returns null; other fields are delegated to the base
		/// class.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			unchecked {
				int idx = hash;
				if ((((int) (idx) ) == 1275922997)) {
					this.execute(((object) (dynargs[0]) ));
				}
				else {
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
				return default(object);
			}
		}
		
	}
}
