/*
 * Validates the arguments for starting a craft at a forge and then hands them to the shared forge
 * module. The checks run in a fixed order: buy_for_real_balance must be a bool, forge_id a whole
 * number, item_type a string, time (if present) a positive number, and type_id a string. The first
 * failure throws an error naming the field, so the forge is called only when every check passes.
 * The dynamic field hooks expose execute alone.
 */
using System;
using haxe.root;

namespace mimevel.commands.first_line {
	public class StartCraftCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, mimevel.core.ICommand, mimevel.core.ICommand<object> {
		
		public StartCraftCommand(global::haxe.lang.EmptyObject empty) {
		}
		
		
		/// <summary>
		/// Delegates to an empty static constructor, so instances hold no state and each execute
		/// depends only on its args and the shared context.
		/// </summary>
		public StartCraftCommand() {
			global::mimevel.commands.first_line.StartCraftCommand.__hx_ctor_mimevel_commands_first_line_StartCraftCommand(((global::mimevel.commands.first_line.StartCraftCommand) (this) ));
		}
		
		
		public static void __hx_ctor_mimevel_commands_first_line_StartCraftCommand(global::mimevel.commands.first_line.StartCraftCommand __hx_this) {
		}
		
		
		/// <summary>
		/// Returns this for any T_c; only the static type changes.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>() {
			return this;
		}
		
		
		/// <summary>
		/// Each field is first checked for presence and then for type, so a missing field and a
		/// wrongly typed field raise different errors.
		/// </summary>
		public virtual void execute(object args) {
			if ( ! (global::haxe.root.Reflect.hasField(args, "buy_for_real_balance")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.buy_for_real_balance: Отсутствует обязательное поле : buy_for_real_balance", ((string) (null) )));
			}
			
			if ( ! ((global::haxe.lang.Runtime.getField(args, "buy_for_real_balance", 729106058, true) is bool)) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.buy_for_real_balance: Значение должно быть булевым", ((string) (null) )));
			}
			
			if ( ! (global::haxe.root.Reflect.hasField(args, "forge_id")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.forge_id: Отсутствует обязательное поле : forge_id", ((string) (null) )));
			}
			
			object forgeIdValue = global::haxe.lang.Runtime.getField(args, "forge_id", 2011682547, true);
			// Boxed int or uint values, or values Runtime.isInt accepts, pass at once. Anything
			// else must be a number with no fractional part, so 3 and 3.0 pass and 3.5 or "3"
			// throw.
			bool forgeIdIsInt = ( ( forgeIdValue is int ) || ( forgeIdValue is uint ) || global::haxe.lang.Runtime.isInt(forgeIdValue) );
			bool forgeIdNotWhole = false;
			if ( ! (forgeIdIsInt) ) {
				bool forgeIdIsNumber = ( ( forgeIdValue is double ) || ( forgeIdValue is int ) || ( forgeIdValue is uint ) );
				bool forgeIdIsWhole = false;
				if (forgeIdIsNumber) {
					// % 1 is taken on the double value, so only whole numbers count as whole. A
					// fractional forge_id is rejected before it is passed to startCraft.
					forgeIdIsWhole = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "forge_id", 2011682547, true)) % 1 ) == 0 );
				}
				
				forgeIdNotWhole = ! (( forgeIdIsNumber && forgeIdIsWhole ));
			}
			
			if (( ( ! (forgeIdIsInt) ) && forgeIdNotWhole )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.forge_id: Значение должно быть целым", ((string) (null) )));
			}
			
			if ( ! (global::haxe.root.Reflect.hasField(args, "item_type")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_type: Отсутствует обязательное поле : item_type", ((string) (null) )));
			}
			
			// The `is string` test rejects null as well as non-strings, so an item_type of null
			// fails here.
			if ( ! ((global::haxe.lang.Runtime.getField(args, "item_type", 1826096294, true) is string)) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_type: Значение должно быть строкой", ((string) (null) )));
			}
			
			bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
			bool timeNotNumber = false;
			if (hasTime) {
				object timeValue = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				timeNotNumber = ! (( ( timeValue is double ) || ( timeValue is int ) || ( timeValue is uint ) ));
			}
			
			if (( hasTime && timeNotNumber )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null) )));
			}
			
			// This runs only when time is present, so a missing time skips the compare with 0.
			if ( (hasTime && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) )));
			}
			
			if ( ! (global::haxe.root.Reflect.hasField(args, "type_id")) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.type_id: Отсутствует обязательное поле : type_id", ((string) (null) )));
			}
			
			if ( ! ((global::haxe.lang.Runtime.getField(args, "type_id", 2027188096, true) is string)) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.type_id: Значение должно быть строкой", ((string) (null) )));
			}
			
			// The arguments are passed in the order forge_id, item_type, type_id,
			// buy_for_real_balance, time, each converted from its dynamic form.
			global::haxe.root.globals.context.forge.startCraft(((int) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(args, "forge_id", 2011682547, true))) ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "item_type", 1826096294, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "type_id", 2027188096, true)), global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(args, "buy_for_real_balance", 729106058, true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
		}
		
		
		/// <summary>
		/// Only execute is exposed as a closure. Every other field key goes to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			unchecked {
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
			
		}
		
		
		/// <summary>
		/// execute returns nothing, so a dynamic call to it yields null.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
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
			
			return null;
		}
		
	}
}
