/*
 * Removes an amulet from a slot of a dragon armor. execute requires whole-number armor_id and
 * slot, accepts an optional numeric time above 0, and reads an optional for_real_balance flag; the
 * first failed check throws a wrapped Error naming the field. It then calls
 * dragons.armors.removeAmulet on the global context with the armor id, slot, flag and time.
 * __hx_getField and __hx_invokeField route the dynamic name of execute to this method.
 */
using System;
using mimevel.core;
using haxe.lang;
namespace mimevel.commands.first_line{
	public class RemoveAmuletCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>{
		/// <summary>
		/// Skips the empty construction body, giving the same object as the parameterless
		/// constructor.
		/// </summary>
		public RemoveAmuletCommand(global::haxe.lang.EmptyObject empty){
		}
		
		public RemoveAmuletCommand(){
			global::mimevel.commands.first_line.RemoveAmuletCommand.__hx_ctor_mimevel_commands_first_line_RemoveAmuletCommand(this);
		}
		
		public static   void __hx_ctor_mimevel_commands_first_line_RemoveAmuletCommand(global::mimevel.commands.first_line.RemoveAmuletCommand __hx_this){
		}
		
		
		/// <summary>
		/// Returns this regardless of T_c.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// Checks run in the order armor_id, slot, then time, and the first failure ends the call.
		/// </summary>
		public virtual   void execute(object args){
			if (( ! (global::haxe.root.Reflect.hasField(args, "armor_id")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.armor_id: Отсутствует обязательное поле : armor_id", ((string) (null) )));
			}
			{
				object value = global::haxe.lang.Runtime.getField(args, "armor_id", ((int) (2058329307) ), true);
				// armor_id must be an int or uint, accepted by isInt, or a double with no
				// fraction. For example, 3.0 passes and 3.5 throws.
				bool isInteger = ( ( value is int ) || ( value is uint ) || global::haxe.lang.Runtime.isInt(value) );
				bool isWholeNumber = false;
				if (( ! (isInteger) )){
					bool isNumber = ( ( value is double ) || ( ( value is int ) || ( value is uint ) ) );
					if (isNumber){
						isWholeNumber = ( ( global::haxe.lang.Runtime.toDouble(value) % 1 ) == 0 );
					}
				}
				
				if (( ( ! (isInteger) ) && ( ! (isWholeNumber) ) )){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.armor_id: Значение должно быть целым", ((string) (null) )));
				}
			}
			if (( ! (global::haxe.root.Reflect.hasField(args, "slot")) )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.slot: Отсутствует обязательное поле : slot", ((string) (null) )));
			}
			{
				// slot must be whole like armor_id; neither field has a range check here, so 0 or
				// negatives pass.
				object value = global::haxe.lang.Runtime.getField(args, "slot", ((int) (1280695806) ), true);
				bool isInteger = ( ( value is int ) || ( value is uint ) || global::haxe.lang.Runtime.isInt(value) );
				bool isWholeNumber = false;
				if (( ! (isInteger) )){
					bool isNumber = ( ( value is double ) || ( ( value is int ) || ( value is uint ) ) );
					if (isNumber){
						isWholeNumber = ( ( global::haxe.lang.Runtime.toDouble(value) % 1 ) == 0 );
					}
				}
				
				if (( ( ! (isInteger) ) && ( ! (isWholeNumber) ) )){
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.slot: Значение должно быть целым", ((string) (null) )));
				}
			}
			{
				// time is optional but, when present, must be a double, int or uint.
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
			// A present time must be strictly above 0.
			if (( global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)) ), ((object) (((int) (0) ))) ) <= 0 )){
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) )));
			}
			// for_real_balance is optional. Without the field, the && stops before reading it and
			// false is passed; with it, its bool value is used. Both ids are cast to int and time
			// is passed as a double.
			global::haxe.root.globals.context.map.dragons.armors.removeAmulet(((int) (global::haxe.lang.Runtime.getField_f(args, "armor_id", ((int) (2058329307) ), true)) ), ((int) (global::haxe.lang.Runtime.getField_f(args, "slot", ((int) (1280695806) ), true)) ), ( global::haxe.root.Reflect.hasField(args, "for_real_balance") && ((bool) (global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(args, "for_real_balance", ((int) (1614621233) ), true)).@value) ) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", ((int) (1291635725) ), true)));
		}
		
		
		/// <summary>
		/// The execute key yields a Closure bound to this instance; any other field is looked up by
		/// the base class.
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
		/// Calls execute with the first dynamic argument and returns null; other names fall through
		/// to the base.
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
