/*
 * Validates a loosely typed argument object for moving a map item, then hands it to the map's item
 * store. execute checks fields in a fixed order: coords.x, coords.y, item_id and rotation must be
 * whole numbers, item_id must be above 0, sourceArchipelago and targetArchipelago must be strings,
 * and an optional time must be a number above 0. The first failed check throws a wrapped Error
 * whose Russian message names the field path. Only after all checks pass does it call
 * checkItemExists and then items.moveItem on the shared global context. The dynamic runtime
 * reaches execute through __hx_getField and __hx_invokeField.
 */
using System;
using mimevel.core;
using haxe.lang;
namespace mimevel.commands.first_line{
	/// <summary>
	/// Holds no state of its own, so one instance can run any number of moves. All input comes from
	/// the args object and all effects go to the global context.
	/// </summary>
	public class MoveItemCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>{
		/// <summary>
		/// Creates the instance without running
		/// __hx_ctor_mimevel_commands_first_line_MoveItemCommand. That body is empty, so the result
		/// matches the parameterless constructor.
		/// </summary>
		public MoveItemCommand(global::haxe.lang.EmptyObject empty){
		}
		
		public MoveItemCommand(){
			// Construction logic sits in a static method taking the instance, so it can run
			// separately from object allocation. Here it does nothing.
			global::mimevel.commands.first_line.MoveItemCommand.__hx_ctor_mimevel_commands_first_line_MoveItemCommand(this);
		}
		
		public static   void __hx_ctor_mimevel_commands_first_line_MoveItemCommand(global::mimevel.commands.first_line.MoveItemCommand __hx_this){
		}
		
		
		/// <summary>
		/// Returns this same instance for any T_c, so the object serves as every generic view of
		/// ICommand without conversion.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// args is read by field name at run time, and the order of checks matters. Later reads
		/// such as coords.x assume the earlier presence checks have already passed, and the first
		/// failing check ends the call with an exception.
		/// </summary>
		public virtual   void execute(object args){
			// coords must exist before its x and y are read. A missing coords stops here with the
			// "missing required field" error, before any nested lookup.
			if (( ! (global::haxe.root.Reflect.hasField(args, "coords")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.coords: Отсутствует обязательное поле : coords", ((string) (null) )));
			}
			if (( ! (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(args, "coords", ((int) (1216652318) ), true), "x")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.coords.x: Отсутствует обязательное поле : x", ((string) (null) )));
			}
			{
				object value = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "coords", ((int) (1216652318) ), true), "x", ((int) (120) ), true);
				// A value counts as whole if it is an int or uint, or if the runtime's isInt
				// accepts it. Otherwise a double with no fraction also passes: 4.0 gives 4.0 % 1
				// == 0, while 4.5 leaves 0.5 and throws. A string such as "4" is neither kind and
				// throws.
				bool isInteger = ( ( value is int ) || ( value is uint ) || global::haxe.lang.Runtime.isInt(value) );
				bool isWholeNumber = false;
				if (( ! (isInteger) )){
					bool isNumber = ( ( value is double ) || ( ( value is int ) || ( value is uint ) ) );
					if (isNumber){
						isWholeNumber = ( ( global::haxe.lang.Runtime.toDouble(value) % 1 ) == 0 );
					}
				}
				
				// Throws "value must be an integer" only when both the integer test and the
				// whole-number test have failed.
				if (( ( ! (isInteger) ) && ( ! (isWholeNumber) ) )){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.coords.x: Значение должно быть целым", ((string) (null) )));
				}
			}
			// y gets the same presence and whole-number checks as x. x is checked fully first, so
			// an args with both wrong reports only x.
			if (( ! (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(args, "coords", ((int) (1216652318) ), true), "y")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.coords.y: Отсутствует обязательное поле : y", ((string) (null) )));
			}
			{
				object value = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "coords", ((int) (1216652318) ), true), "y", ((int) (121) ), true);
				bool isInteger = ( ( value is int ) || ( value is uint ) || global::haxe.lang.Runtime.isInt(value) );
				bool isWholeNumber = false;
				if (( ! (isInteger) )){
					bool isNumber = ( ( value is double ) || ( ( value is int ) || ( value is uint ) ) );
					if (isNumber){
						isWholeNumber = ( ( global::haxe.lang.Runtime.toDouble(value) % 1 ) == 0 );
					}
				}
				
				if (( ( ! (isInteger) ) && ( ! (isWholeNumber) ) )){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.coords.y: Значение должно быть целым", ((string) (null) )));
				}
			}
			// item_id sits on args itself, not inside coords, and is required.
			if (( ! (global::haxe.root.Reflect.hasField(args, "item_id")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", ((string) (null) )));
			}
			{
				object value = global::haxe.lang.Runtime.getField(args, "item_id", ((int) (1602280135) ), true);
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
			// item_id is cast to int before the comparison, so a whole double like 7.0 becomes 7
			// and passes. 0 or any negative id throws "value must be greater than 0".
			if (( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", ((int) (1602280135) ), true)) ))), ((object) (((int) (0) ))) ) <= 0 )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", ((string) (null) )));
			}
			// rotation must be whole but has no range check, so negative values pass here.
			if (( ! (global::haxe.root.Reflect.hasField(args, "rotation")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.rotation: Отсутствует обязательное поле : rotation", ((string) (null) )));
			}
			{
				object value = global::haxe.lang.Runtime.getField(args, "rotation", ((int) (143015230) ), true);
				bool isInteger = ( ( value is int ) || ( value is uint ) || global::haxe.lang.Runtime.isInt(value) );
				bool isWholeNumber = false;
				if (( ! (isInteger) )){
					bool isNumber = ( ( value is double ) || ( ( value is int ) || ( value is uint ) ) );
					if (isNumber){
						isWholeNumber = ( ( global::haxe.lang.Runtime.toDouble(value) % 1 ) == 0 );
					}
				}
				
				if (( ( ! (isInteger) ) && ( ! (isWholeNumber) ) )){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.rotation: Значение должно быть целым", ((string) (null) )));
				}
			}
			// Both archipelago names must be actual strings. A number in either field is not
			// converted and throws "value must be a string".
			if (( ! (global::haxe.root.Reflect.hasField(args, "sourceArchipelago")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.sourceArchipelago: Отсутствует обязательное поле : sourceArchipelago", ((string) (null) )));
			}
			if (( ! ((global::haxe.lang.Runtime.getField(args, "sourceArchipelago", ((int) (1383555402) ), true) is string)) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.sourceArchipelago: Значение должно быть строкой", ((string) (null) )));
			}
			if (( ! (global::haxe.root.Reflect.hasField(args, "targetArchipelago")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.targetArchipelago: Отсутствует обязательное поле : targetArchipelago", ((string) (null) )));
			}
			if (( ! ((global::haxe.lang.Runtime.getField(args, "targetArchipelago", ((int) (974907028) ), true) is string)) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.targetArchipelago: Значение должно быть строкой", ((string) (null) )));
			}
			{
				// time is optional. When absent no error is raised; when present it must be a
				// double, int or uint.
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
			// A present time must be strictly positive, so 0 and negatives are rejected. This
			// reads time from args again rather than reusing the value checked above.
			if (( global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)) ), ((object) (((int) (0) ))) ) <= 0 )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) )));
			}
			// The item id is checked on the map before moveItem is called, so the move starts only
			// after this call returns.
			global::haxe.root.globals.context.map.checkItemExists(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", ((int) (1602280135) ), true)) ));
			// coords is passed as the original object and the archipelago names as strings. time
			// goes as a double, rotation is wrapped in a Null<int> marked as holding a value, and
			// the last argument is an empty Null<bool>.
			global::haxe.root.globals.context.map.items.moveItem(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", ((int) (1602280135) ), true)) ), global::haxe.lang.Runtime.getField(args, "coords", ((int) (1216652318) ), true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "sourceArchipelago", ((int) (1383555402) ), true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "targetArchipelago", ((int) (974907028) ), true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)), new global::haxe.lang.Null<int>(((int) (global::haxe.lang.Runtime.getField_f(args, "rotation", ((int) (143015230) ), true)) ), true), default(global::haxe.lang.Null<bool>));
		}
		
		
		/// <summary>
		/// Lets the dynamic runtime look up execute by name. The matching key, the same one the
		/// Closure is built with, returns a closure bound to this instance; any other field falls
		/// through to the base object.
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
		/// Dynamic call path for execute. The first element of dynargs becomes args, any further
		/// elements are ignored, and the call returns null. Other names go to the base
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
