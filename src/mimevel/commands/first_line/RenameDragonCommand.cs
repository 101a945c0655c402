/*
 * Renames a dragon. execute requires item_id to be a whole number above 0 and name to be a string,
 * and validates an optional time the same way as the other commands. It then calls
 * dragons.renameDragon on the global context with the id and name only. The dynamic runtime
 * reaches execute through __hx_getField and __hx_invokeField.
 */
using System;
using mimevel.core;
using haxe.lang;
namespace mimevel.commands.first_line{
	public class RenameDragonCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>{
		/// <summary>
		/// Allocates without the construction body, which is empty.
		/// </summary>
		public RenameDragonCommand(global::haxe.lang.EmptyObject empty){
		}
		
		public RenameDragonCommand(){
			global::mimevel.commands.first_line.RenameDragonCommand.__hx_ctor_mimevel_commands_first_line_RenameDragonCommand(this);
		}
		
		public static   void __hx_ctor_mimevel_commands_first_line_RenameDragonCommand(global::mimevel.commands.first_line.RenameDragonCommand __hx_this){
		}
		
		
		/// <summary>
		/// Returns this for any T_c.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// Checks run in the order item_id, name, then time, and each throws a wrapped Error on
		/// failure.
		/// </summary>
		public virtual   void execute(object args){
			if (( ! (global::haxe.root.Reflect.hasField(args, "item_id")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", ((string) (null) )));
			}
			{
				object value = global::haxe.lang.Runtime.getField(args, "item_id", ((int) (1602280135) ), true);
				// Whole-number test: 21 or 21.0 passes, 21.5 throws "value must be an integer".
				bool isInteger = ( ( value is int ) || ( value is uint ) || global::haxe.lang.Runtime.isInt(value) );
				bool isWholeNumber = false;
				if (( ! (isInteger) )){
					bool isNumber = ( ( value is double ) || ( ( value is int ) || ( value is uint ) ) );
					if (isNumber){
						isWholeNumber = ( ( global::haxe.lang.Runtime.toDouble(value) % 1 ) == 0 );
					}
				}
				
				if (( ( ! (isInteger) ) && ( ! (isWholeNumber) ) )){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", ((string) (null) )));
				}
			}
			// After the int cast the id must be above 0, so 0 and negatives throw.
			if (( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", ((int) (1602280135) ), true)) ))), ((object) (((int) (0) ))) ) <= 0 )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", ((string) (null) )));
			}
			if (( ! (global::haxe.root.Reflect.hasField(args, "name")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.name: Отсутствует обязательное поле : name", ((string) (null) )));
			}
			// name must be an actual string. Only the type is checked, so its length and content
			// are not limited here.
			if (( ! ((global::haxe.lang.Runtime.getField(args, "name", ((int) (1224700491) ), true) is string)) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.name: Значение должно быть строкой", ((string) (null) )));
			}
			{
				// time is validated even though renameDragon does not receive it, so a malformed
				// time still blocks the rename.
				bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
				bool timeIsNotNumber = false;
				if (hasTime){
					object timeValue = global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true);
					timeIsNotNumber = ( ! (( timeValue is double ) || ( ( timeValue is int ) || ( timeValue is uint ) )) );
				}
				
				if (( hasTime && timeIsNotNumber )){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null) )));
				}
			}
			// Rename still requires a present time to be above 0, the same as the other commands.
			if (( global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)) ), ((object) (((int) (0) ))) ) <= 0 )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) )));
			}
			// Only the id, cast to int, and the name, converted to a string, are passed on.
			global::haxe.root.globals.context.map.dragons.renameDragon(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", ((int) (1602280135) ), true)) ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "name", ((int) (1224700491) ), true)));
		}
		
		
		/// <summary>
		/// Maps the execute key to a bound Closure for dynamic lookup; other fields use the base.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
			switch (hash){
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", ((int) (1275922997) ));
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Runs execute with dynargs[0] as args and returns null; other names go to the base
		/// implementation.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs){
			switch (hash){
				case 1275922997:
				{
					this.execute(((object) (dynargs[0]) ));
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
