/*
 * Validates a dynamic argument object and starts a dragon evolution at the map item given by
 * item_id, after first settling whatever state that item is in. execute checks dragon_id and
 * item_id as whole numbers, item_id as positive, the optional pay_real_balance as a bool and the
 * optional time as a positive number, throwing a wrapped Error at the first failure. It then reads
 * the item's state_id from global storage. Depending on that value it runs the complete_build
 * executor, does nothing, completes a pending evolution or completes an item upgrade, and then
 * calls startEvolution; any other state_id throws. __hx_getField and __hx_invokeField let execute
 * be reached through dynamic field lookup and calls.
 */
using System;

namespace mimevel.commands.first_line {
	public class StartDragonEvolutionCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, mimevel.core.ICommand, mimevel.core.ICommand<object> {
		
		/// <summary>
		/// Does nothing, so the static constructor is skipped; that body is empty too, so both
		/// constructors leave the object in the same state.
		/// </summary>
		public StartDragonEvolutionCommand(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public StartDragonEvolutionCommand() {
			unchecked {
				global::mimevel.commands.first_line.StartDragonEvolutionCommand.__hx_ctor_mimevel_commands_first_line_StartDragonEvolutionCommand(this);
			}
		}
		
		
		public static void __hx_ctor_mimevel_commands_first_line_StartDragonEvolutionCommand(global::mimevel.commands.first_line.StartDragonEvolutionCommand __hx_this) {
		}
		
		
		/// <summary>
		/// Returns this instance unchanged for every T_c; no conversion or check is made.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return ((object) (this) );
		}
		
		
		/// <summary>
		/// Every validation throw happens before any map or executor call, so a rejected argument
		/// object reaches none of them.
		/// </summary>
		public virtual void execute(object args) {
			if (( ! (( global::haxe.root.Reflect.hasField(((object) (args) ), "dragon_id") )) )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.dragon_id: Отсутствует обязательное поле : dragon_id", ((string) (null) ))) ));
			}
			
			// i below ends true only when dragon_id is neither integer-typed nor a whole number.
			// For example, 3.5 is a double and 3.5 % 1 is 0.5, so h is false, d is true and the
			// error is thrown; 3.0 gives h true and passes.
			bool a = false;
			object b = global::haxe.lang.Runtime.getField(((object) (args) ), "dragon_id", 27282887, true);
			// An integer-typed value passes at once; otherwise the branch below also accepts a
			// numeric value with no fractional part.
			a = ( ( b is int || b is uint ) || global::haxe.lang.Runtime.isInt(b) );
			bool c = ( ! (( a )) );
			bool d = false;
			if (c) {
				bool e = false;
				object f = global::haxe.lang.Runtime.getField(((object) (args) ), "dragon_id", 27282887, true);
				e = ( ( f is double || f is int || f is uint ) );
				bool g = false;
				if (e) {
					// The modulo is taken on the double value, so only a whole double is
					// accepted here.
					g = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object) (args) ), "dragon_id", 27282887, true)) % 1 ) == 0 );
				}
				
				bool h = ( ( e ) && ( g ) );
				d = ( ! (( h )) );
			}
			
			bool i = ( ( c ) && ( d ) );
			if (i) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.dragon_id: Значение должно быть целым", ((string) (null) ))) ));
			}
			
			if (( ! (( global::haxe.root.Reflect.hasField(((object) (args) ), "item_id") )) )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", ((string) (null) ))) ));
			}
			
			// item_id goes through the same whole-number test as dragon_id before its range is
			// checked.
			bool j = false;
			object k = global::haxe.lang.Runtime.getField(((object) (args) ), "item_id", 1602280135, true);
			j = ( ( k is int || k is uint ) || global::haxe.lang.Runtime.isInt(k) );
			bool l = ( ! (( j )) );
			bool m = false;
			if (l) {
				bool n = false;
				object o = global::haxe.lang.Runtime.getField(((object) (args) ), "item_id", 1602280135, true);
				n = ( ( o is double || o is int || o is uint ) );
				bool p = false;
				if (n) {
					p = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object) (args) ), "item_id", 1602280135, true)) % 1 ) == 0 );
				}
				
				bool q = ( ( n ) && ( p ) );
				m = ( ! (( q )) );
			}
			
			bool r = ( ( l ) && ( m ) );
			if (r) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.item_id: Значение должно быть целым", ((string) (null) ))) ));
			}
			
			// The value is read as an int before the comparison with 0, so an item_id of 0 or -4
			// throws here while 7 passes.
			if (( global::haxe.lang.Runtime.compare(((object) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) ), ((object) (((int)(0))) )) <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", ((string) (null) ))) ));
			}
			
			// pay_real_balance is optional; when present it must be a bool, so a number such as 1
			// or a string such as "true" is rejected.
			if (( global::haxe.root.Reflect.hasField(((object) (args) ), "pay_real_balance") )) {
				if (( ! (( global::haxe.lang.Runtime.getField(((object) (args) ), "pay_real_balance", 1427722354, true) is bool )) )) {
					throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.pay_real_balance: Значение должно быть булевым", ((string) (null) ))) ));
				}
				
			}
			
			// The type check on time applies only when the field exists, and so does the
			// positive-value check below.
			bool s = ( global::haxe.root.Reflect.hasField(((object) (args) ), "time") );
			bool t = false;
			if (s) {
				bool u = false;
				object v = global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true);
				u = ( ( v is double || v is int || v is uint ) );
				t = ( ! (( u )) );
			}
			
			bool w = ( ( s ) && ( t ) );
			if (w) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null) ))) ));
			}
			
			if (( s && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true), ((object) (((int)(0))) )) <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) ))) ));
			}
			
			// x is true only when pay_real_balance both has a value and converts to true; in every
			// other case startEvolution receives false.
			bool x = ( global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(((object) (args) ), "pay_real_balance", 1427722354, true)).hasValue && global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(((object) (args) ), "pay_real_balance", 1427722354, true)) );
			// For item_id 12 the path read is map.items.12.state.state_id. Only state ids 1, 2, 4
			// and 5 let execute continue to startEvolution.
			int y = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty(((string) (( "map.items." + global::haxe.lang.Runtime.toString(((object) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) )) )) + ".state.state_id" ), true));
			switch (y) {
				// State 1 runs the complete_build executor first, then falls through to
				// startEvolution after the switch.
				case 1:
				{
					string z = "complete_build";
					object ac = null;
					int ai = ((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) );
					global::haxe.lang.Null<double> am = default(global::haxe.lang.Null<double>);
					am = global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true));
					// ac is a fresh object holding only time and item_id, so dragon_id and
					// pay_real_balance do not reach complete_build.
					ac = ((object) (new global::haxe.lang.DynamicObject(new int[]{1291635725}, new object[]{am.toDynamic()}, new int[]{1602280135}, new double[]{ai})) );
					// Throws when nothing is registered under z, before the record lookup below
					// reads the binding.
					if ((  ! (global::mimevel.core.Executors.isRegistered(z))  )) {
						throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error((((string) (("Для данного типа " + ((string) (z) )) )) + ((string) (" не установлен исполнитель!") )), "guild_command_execution_not_in_guild")) ));
					}
					
					global::mimevel.core.ExecutorRecord ap = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(((object) (global::mimevel.core.Executors.instance.classBindings) ), z)) );
					// Since z is complete_build, the name comparison is always true. The condition
					// therefore reduces to: the record is marked onlyInGuild and the player is not
					// in a guild.
					if (( ( ap.onlyInGuild ) && ( ( ( ! (( "Guild_UseGuildServiceResultCommand".Equals(((object) (z) )) )) ) && ( ( ! (( global::haxe.root.globals.context.player.guild.isInGuild() )) ) ) ) )) ) {
						throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error((((string) (("Попытка выполнения команды " + ((string) (z) )) )) + ((string) (" не в гильдии") )), "guild_command_execution_not_in_guild")) ));
					}
					
					// A bound executor class takes precedence over an executor function, and a
					// record with neither throws. Each log line is written only after its executor
					// returns without throwing.
					if (( ! (( global::haxe.lang.Runtime.typeEq(ap.executorClass, null) )) )) {
						global::mimevel.core.Executors.instance.getExecutor(z).execute(((object) (ac) ));
						global::haxe.root.globals.context.env.log(((string) (("execute class " + ((string) (z) ))) ));
					}
					else if (( ! (( ap.executorFunction == null )) )) {
						global::haxe.root.Array @as = new global::haxe.root.Array<object>(new object[]{((object) (ac) )});
						global::haxe.root.Reflect.callMethod(null, ap.executorFunction, @as);
						global::haxe.root.globals.context.env.log(((string) (("execute func " + ((string) (z) ))) ));
					}
					else {
						throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error((((string) (("Для данного типа " + ((string) (z) )) )) + ((string) (" некорректная запись!") )), "executor_not_found")) ));
					}
					
					break;
				}
				
				
				// State 2 needs no completion step and goes straight to startEvolution.
				case 2:
				{
					break;
				}
				
				
				// State 4 completes the evolution already recorded at this item, with the same
				// time, before a new one is started below.
				case 4:
				{
					global::haxe.root.globals.context.map.dragons.completeEvolution(((int) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true)));
					break;
				}
				
				
				// State 5 completes an item upgrade first, again with the request time.
				case 5:
				{
					global::haxe.root.globals.context.map.items.completeItemUpgrade(((int) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true)));
					break;
				}
				
				
				// Any other state_id, for example 0 or 3, aborts with an Error carrying that id,
				// so startEvolution is not reached.
				default:
				{
					int bd = y;
					throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error(( "Храм эволюции не готов к процессу: state_id=" + global::haxe.lang.Runtime.toString(((object) (bd) )) ), ((string) (null) ))) ));
				}
				
			}
			
			// Reached after each non-throwing switch case, with item_id, dragon_id, the flag x and
			// time, so every successful execute ends with this call.
			global::haxe.root.globals.context.map.dragons.startEvolution(((int) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) ), ((int) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "dragon_id", 27282887, true)) )) ), ((bool) (x) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true)));
		}
		
		
		/// <summary>
		/// Looking up execute by its hash returns a closure bound to this instance; every other
		/// field is left to the base class.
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
		/// A dynamic call to execute passes the first element of dynargs as args and returns null;
		/// other fields are delegated to the base class.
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
