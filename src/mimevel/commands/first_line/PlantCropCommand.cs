/*
 * Plants a crop on a farm after checking the args object. farm_id must be a whole number, an
 * optional time must be a number above 0, and type_id must be a string. Checks run in that order,
 * and the first failure throws a wrapped Error with a Russian message naming the field. On
 * success, crops.plantCrop on the global context receives the farm id, crop type and time, and the
 * dynamic runtime reaches execute through __hx_getField and __hx_invokeField.
 */
using System;
using mimevel.core;
using haxe.lang;
namespace mimevel.commands.first_line{
	public class PlantCropCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>{
		/// <summary>
		/// Skips the construction body; since it is empty, this matches the parameterless
		/// constructor.
		/// </summary>
		public PlantCropCommand(global::haxe.lang.EmptyObject empty){
		}
		
		public PlantCropCommand(){
			global::mimevel.commands.first_line.PlantCropCommand.__hx_ctor_mimevel_commands_first_line_PlantCropCommand(this);
		}
		
		public static   void __hx_ctor_mimevel_commands_first_line_PlantCropCommand(global::mimevel.commands.first_line.PlantCropCommand __hx_this){
		}
		
		
		/// <summary>
		/// Returns this for every T_c.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// farm_id has no lower bound here, so values such as 0 or -3 pass validation and are
		/// handed to plantCrop.
		/// </summary>
		public virtual   void execute(object args){
			if (( ! (global::haxe.root.Reflect.hasField(args, "farm_id")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.farm_id: Отсутствует обязательное поле : farm_id", ((string) (null) )));
			}
			{
				object value = global::haxe.lang.Runtime.getField(args, "farm_id", ((int) (1177429508) ), true);
				// Whole-number test: 9 or 9.0 passes because 9.0 % 1 == 0, while 9.25 or the
				// string "9" throws.
				bool isInteger = ( ( value is int ) || ( value is uint ) || global::haxe.lang.Runtime.isInt(value) );
				bool isWholeNumber = false;
				if (( ! (isInteger) )){
					bool isNumber = ( ( value is double ) || ( ( value is int ) || ( value is uint ) ) );
					if (isNumber){
						isWholeNumber = ( ( global::haxe.lang.Runtime.toDouble(value) % 1 ) == 0 );
					}
				}
				
				if (( ( ! (isInteger) ) && ( ! (isWholeNumber) ) )){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.farm_id: Значение должно быть целым", ((string) (null) )));
				}
			}
			{
				// A missing time is accepted; a present one must be a double, int or uint.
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
			// A present time of 0 or below throws "value must be greater than 0".
			if (( global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)) ), ((object) (((int) (0) ))) ) <= 0 )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) )));
			}
			// type_id is checked after time, so an args with a bad time and no type_id reports the
			// time error.
			if (( ! (global::haxe.root.Reflect.hasField(args, "type_id")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.type_id: Отсутствует обязательное поле : type_id", ((string) (null) )));
			}
			if (( ! ((global::haxe.lang.Runtime.getField(args, "type_id", ((int) (2027188096) ), true) is string)) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.type_id: Значение должно быть строкой", ((string) (null) )));
			}
			// farm_id is cast to int and type_id converted to a string before the call, and time
			// is passed as a double.
			global::haxe.root.globals.context.map.crops.plantCrop(((int) (global::haxe.lang.Runtime.getField_f(args, "farm_id", ((int) (1177429508) ), true)) ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "type_id", ((int) (2027188096) ), true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)));
		}
		
		
		/// <summary>
		/// Lets the runtime fetch execute by name as a Closure bound to this instance; other fields
		/// fall back to the base class.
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
		/// Runs execute with the first dynamic argument as args and returns null. Other names are
		/// delegated to the base.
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
