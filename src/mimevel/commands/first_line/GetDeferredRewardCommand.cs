/*
 * Validates the optional time argument and then asks the player's resources to sell the deferred
 * reward. time must be a number above zero when present, but it is not passed on, because
 * sellDeferredReward takes no arguments; the checks only gate the call. A failed check throws a
 * wrapped Haxe error before any resource change is requested. The remaining overrides expose
 * execute to the runtime by hash.
 */
using mimevel.core;
using System;


namespace mimevel.commands.first_line {
	public class GetDeferredRewardCommand : haxe.lang.HxObject, haxe.lang.IGenericObject, haxe.lang.IHxObject, ICommand     ,ICommand<object>{
		public    GetDeferredRewardCommand(haxe.lang.EmptyObject empty){
		}
		
		
		public    GetDeferredRewardCommand(){
			global::mimevel.commands.first_line.GetDeferredRewardCommand.__hx_ctor_mimevel_commands_first_line_GetDeferredRewardCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_GetDeferredRewardCommand(global::mimevel.commands.first_line.GetDeferredRewardCommand __hx_this){
		}
		
		
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// A missing time passes every check here, while a present value such as 0 or the string
		/// "5" throws.
		/// </summary>
		public virtual   void execute(object args){
			bool _g = global::haxe.root.Reflect.hasField(args, "time");
			bool _g1 = false;
			if (_g) {
				bool _g2 = false;
				object i = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				if (( ( i is double ) || ( ( ( i is int ) || ( i is uint ) ) ) )) {
					_g2 = true;
				}
				else {
					_g2 = false;
				}
				
				_g1 = ! (_g2);
			}
			
			bool _g3 = ( _g && _g1 );
			if (_g3) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", null))) );
			}
			
			if (( _g && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0 )) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null))) );
			}
			
			// This call is reached only when time is absent or a positive number.
			global::haxe.root.globals.context.player.resources.sellDeferredReward();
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
