/*
 * Validates item_id as a positive whole number and an optional time as a positive number on a
 * dynamic argument object, then passes both to the map's islands module to summon an island. Any
 * failed check throws a wrapped Error before summonIsland is called. __hx_getField and
 * __hx_invokeField expose execute to dynamic lookup and calls.
 */
using System;

namespace mimevel.commands.first_line {
	public class SummonIslandCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, mimevel.core.ICommand, mimevel.core.ICommand<object> {
		
		public SummonIslandCommand(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public SummonIslandCommand() {
			unchecked {
				global::mimevel.commands.first_line.SummonIslandCommand.__hx_ctor_mimevel_commands_first_line_SummonIslandCommand(this);
			}
		}
		
		
		public static void __hx_ctor_mimevel_commands_first_line_SummonIslandCommand(global::mimevel.commands.first_line.SummonIslandCommand __hx_this) {
		}
		
		
		/// <summary>
		/// Returns this unchanged for every T_c.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return ((object) (this) );
		}
		
		
		/// <summary>
		/// Apart from the argument checks, the final summonIsland line is the only call this method
		/// makes.
		/// </summary>
		public virtual void execute(object args) {
			if (( ! (( global::haxe.root.Reflect.hasField(((object) (args) ), "item_id") )) )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", ((string) (null) ))) ));
			}
			
			// i ends true, and the error below is thrown, only when item_id is neither
			// integer-typed nor a whole number. For example, 2.25 gives 2.25 % 1 = 0.25 and fails,
			// while 2.0 passes.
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
			
			// item_id is cast to int before the comparison, so 0 and negative values are rejected.
			if (( global::haxe.lang.Runtime.compare(((object) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) ), ((object) (((int)(0))) )) <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", ((string) (null) ))) ));
			}
			
			// j records whether time is present, so both time checks below are skipped for an
			// absent value.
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
			
			// time must be positive when present; an absent time is skipped.
			if (( j && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true), ((object) (((int)(0))) )) <= 0 )) {
				throw global::haxe.lang.HaxeException.wrap(((object) (new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) ))) ));
			}
			
			// item_id is passed as an int and time as a double.
			global::haxe.root.globals.context.map.islands.summonIsland(((int) (((int)(global::haxe.lang.Runtime.getField_f(((object) (args) ), "item_id", 1602280135, true)) )) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object) (args) ), "time", 1291635725, true)));
		}
		
		
		/// <summary>
		/// Lookup of execute by its hash yields a closure bound to this instance; other fields fall
		/// through to the base class.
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
		/// Runs execute with dynargs[0] as args and returns null; other fields go to the base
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
