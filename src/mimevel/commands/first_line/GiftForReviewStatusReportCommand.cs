/*
 * Handles a client's report about the gift-for-review offer. execute requires status to be a whole
 * number and allows an optional positive time, then branches on status: 2 asks giftForReview for
 * the gift, 3 and 4 record that value as the new status, and any other value throws. Statuses 3
 * and 4 are accepted only while the stored current status is 5; otherwise, including when no
 * status is stored, the call throws before anything changes. setStatus receives the stored current
 * id, or null when none is stored. Hash overrides expose execute to the runtime.
 */
using mimevel.core;
using System;


namespace mimevel.commands.first_line {
	public class GiftForReviewStatusReportCommand : haxe.lang.HxObject, haxe.lang.IGenericObject, haxe.lang.IHxObject, ICommand     ,ICommand<object>{
		public    GiftForReviewStatusReportCommand(haxe.lang.EmptyObject empty){
		}
		
		
		public    GiftForReviewStatusReportCommand(){
			global::mimevel.commands.first_line.GiftForReviewStatusReportCommand.__hx_ctor_mimevel_commands_first_line_GiftForReviewStatusReportCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_GiftForReviewStatusReportCommand(global::mimevel.commands.first_line.GiftForReviewStatusReportCommand __hx_this){
		}
		
		
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// status is checked first, then time, and all checks run before the switch, so an invalid
		/// time throws even for a status that would be rejected later.
		/// </summary>
		public virtual   void execute(object args){
			if ( ! (global::haxe.root.Reflect.hasField(args, "status")) ) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.status: Отсутствует обязательное поле : status", null))) );
			}
			
			// status must be whole: an int or uint, a value Runtime.isInt accepts, or a double
			// with no fraction. For example 3 and 3.0 pass, while 3.5 and "3" throw.
			bool _g = false;
			object i = global::haxe.lang.Runtime.getField(args, "status", 100394802, true);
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
				object i1 = global::haxe.lang.Runtime.getField(args, "status", 100394802, true);
				if (( ( i1 is double ) || ( ( ( i1 is int ) || ( i1 is uint ) ) ) )) {
					_g3 = true;
				}
				else {
					_g3 = false;
				}
				
				bool _g4 = false;
				if (_g3) {
					_g4 = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "status", 100394802, true)) % 1 ) == 0 );
				}
				
				bool _g5 = ( _g3 && _g4 );
				_g2 = ! (_g5);
			}
			
			bool _g6 = ( _g1 && _g2 );
			if (_g6) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.status: Значение должно быть целым", null))) );
			}
			
			// time is optional; when present it must be a number above zero, and fractions are
			// allowed.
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
			
			if (( _g7 && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0 )) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null))) );
			}
			
			// The status was shown whole above, so the cast loses no fraction.
			int _g11 = ((int) (global::haxe.lang.Runtime.getField_f(args, "status", 100394802, true)) );
			switch (_g11) {
				// Status 2 does not read or check the stored current status here; it passes only
				// the time to getGift.
				case 2:
				{
					global::haxe.root.globals.context.player.giftForReview.getGift(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
					break;
				}
				
				
				case 3:
				{
					global::mimevel.modules.GiftForReview _g1_g = global::haxe.root.globals.context.player.giftForReview;
					double _g1_t = global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true));
					// A missing status property counts as 0, which fails the check below. For
					// example, a stored status of 5 with a reported 3 continues, while a stored
					// status of 2 throws.
					global::haxe.lang.Null<int> status = ( global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.status") ? global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.status", true)) : new global::haxe.lang.Null<int>(0, true) );
					if (( status.value != 5 )) {
						throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Нельзя оценить без окна", null))) );
					}
					
					// The current id is read as a string only when the property exists, so
					// setStatus may receive null as the id.
					_g1_g.setStatus(_g1_t, ( global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.id") ? global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.id", true)) : null ), 3);
					break;
				}
				
				
				// Same steps as status 3, with 4 passed to setStatus.
				case 4:
				{
					global::mimevel.modules.GiftForReview _g2_g = global::haxe.root.globals.context.player.giftForReview;
					double _g2_t = global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true));
					global::haxe.lang.Null<int> status1 = ( global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.status") ? global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.status", true)) : new global::haxe.lang.Null<int>(0, true) );
					if (( status1.value != 5 )) {
						throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Нельзя оценить без окна", null))) );
					}
					
					_g2_g.setStatus(_g2_t, ( global::haxe.root.globals.context.storage.has_property("player.gift_for_review.current.id") ? global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.gift_for_review.current.id", true)) : null ), 4);
					break;
				}
				
				
				// Catches every other whole value, including 0, 1, 5 and negatives.
				default:
				{
					throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Клиент не может сообщать о таком статусе акции", null))) );
				}
				
			}
		}
		
		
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
		/// Runs execute with the first dynamic argument and returns null; other hashes go to the
		/// base class.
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
