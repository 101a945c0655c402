/*
 * Validates a dynamic argument object for a dragon-feeding request, then passes it to the dragon
 * map of the global context. item_id must be present, a whole number and above zero. time is
 * optional, but when present it must be a number above zero. feed_dragon is called only after
 * every check passes, so a bad request throws a wrapped Haxe error and changes nothing here. The
 * remaining members let the Haxe runtime find and invoke execute by name hash.
 */
using mimevel.core;
using System;


namespace mimevel.commands.first_line {
	public class FeedDragonCommand : haxe.lang.HxObject, haxe.lang.IGenericObject, haxe.lang.IHxObject, ICommand     ,ICommand<object>{
		/// <summary>
		/// Builds the object without running the shared constructor body; the parameterless
		/// constructor below runs that body through the static method instead.
		/// </summary>
		public    FeedDragonCommand(haxe.lang.EmptyObject empty){
		}
		
		
		public    FeedDragonCommand(){
			global::mimevel.commands.first_line.FeedDragonCommand.__hx_ctor_mimevel_commands_first_line_FeedDragonCommand(this);
		}
		
		
		/// <summary>
		/// The constructor body sets nothing, since this command keeps no state between calls.
		/// </summary>
		public static   void __hx_ctor_mimevel_commands_first_line_FeedDragonCommand(global::mimevel.commands.first_line.FeedDragonCommand __hx_this){
		}
		
		
		/// <summary>
		/// Returns the same instance whatever T_c is.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// The checks run in field order, item_id before time, so the first bad field decides which
		/// error is thrown.
		/// </summary>
		public virtual   void execute(object args){
			if ( ! (global::haxe.root.Reflect.hasField(args, "item_id")) ) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", null))) );
			}
			
			// Whole-number test: an int or uint passes at once, otherwise Runtime.isInt decides,
			// and if that also fails a double passes only when it has no fraction. For example 7
			// and 7.0 pass, while 7.5 or the string "7" reach the throw below.
			bool _g = false;
			object i = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			if (( ( i is int ) || ( i is uint ) )) {
				_g = true;
			}
			else {
				_g = global::haxe.lang.Runtime.isInt(i);
			}
			
			bool _g1 = ! (_g);
			bool _g2 = false;
			if (_g1) {
				bool _g3 = false;
				object i1 = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				if (( ( i1 is double ) || ( ( ( i1 is int ) || ( i1 is uint ) ) ) )) {
					_g3 = true;
				}
				else {
					_g3 = false;
				}
				
				bool _g4 = false;
				if (_g3) {
					// The value is read as a double before the modulo, so a fractional float
					// leaves a remainder and fails this step.
					_g4 = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) % 1 ) == 0 );
				}
				
				bool _g5 = ( _g3 && _g4 );
				_g2 = ! (_g5);
			}
			
			bool _g6 = ( _g1 && _g2 );
			if (_g6) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", null))) );
			}
			
			// Zero and negatives fail here, for example an item_id of 0 or -2; a whole-valued
			// double such as 4.0 is cast to 4 before the comparison.
			if (( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), ((int) (0) )) <= 0 )) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", null))) );
			}
			
			// time is optional, but when present it must be an int, uint or double; unlike
			// item_id, fractions are allowed.
			bool _g7 = global::haxe.root.Reflect.hasField(args, "time");
			bool _g8 = false;
			if (_g7) {
				bool _g9 = false;
				object i2 = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				if (( ( i2 is double ) || ( ( ( i2 is int ) || ( i2 is uint ) ) ) )) {
					_g9 = true;
				}
				else {
					_g9 = false;
				}
				
				_g8 = ! (_g9);
			}
			
			bool _g10 = ( _g7 && _g8 );
			if (_g10) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", null))) );
			}
			
			// This comparison runs only when time is present, so a request without time passes.
			if (( _g7 && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0 )) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null))) );
			}
			
			// item_id is cast to int and time is converted to double again here, matching the
			// forms used during validation.
			global::haxe.root.globals.context.map.dragons.feed_dragon(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
		}
		
		
		/// <summary>
		/// A lookup with the hash paired with execute returns a closure bound to this instance; any
		/// other hash goes to the base class.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
			#pragma warning disable 162
			int _g = hash;
			
			if (_g == 1275922997) {
				return new global::haxe.lang.Closure(this, "execute", 1275922997);
			}
			else {
				return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
			}
			#pragma warning restore 162
		}
		
		
		/// <summary>
		/// Calls execute with the first dynamic argument and returns null, since execute has no
		/// result; other hashes go to the base class.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs){
			#pragma warning disable 162
			int _g = hash;
			
			if (_g == 1275922997) {
				this.execute(dynargs[0]);
			}
			else {
				return base.__hx_invokeField(field, hash, dynargs);
			}
			
			return null;
			#pragma warning restore 162
		}
		
		
	}
}
