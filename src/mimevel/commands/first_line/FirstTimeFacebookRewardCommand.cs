/*
 * Marks the player as having received the first-time Facebook reward, and does so only once. After
 * the optional time argument passes the usual checks, execute reads the flag from storage and
 * stops if it is already true. Otherwise it writes true under
 * player.has_first_time_facebook_reward. This method grants no resources; it only sets the flag.
 * The hash overrides at the end let the runtime find and call execute.
 */
using mimevel.core;
using System;


namespace mimevel.commands.first_line {
	public class FirstTimeFacebookRewardCommand : haxe.lang.HxObject, haxe.lang.IGenericObject, haxe.lang.IHxObject, ICommand     ,ICommand<object>{
		public    FirstTimeFacebookRewardCommand(haxe.lang.EmptyObject empty){
		}
		
		
		public    FirstTimeFacebookRewardCommand(){
			global::mimevel.commands.first_line.FirstTimeFacebookRewardCommand.__hx_ctor_mimevel_commands_first_line_FirstTimeFacebookRewardCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_FirstTimeFacebookRewardCommand(global::mimevel.commands.first_line.FirstTimeFacebookRewardCommand __hx_this){
		}
		
		
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// time must be a number above zero when present, but the value is only checked and is not
		/// used later in this method.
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
			
			// An absent flag and a stored false both fall through to the write below, so only a
			// stored true turns the command into a no-op.
			global::haxe.lang.Null<bool> has_first_time_facebook_reward = global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.root.globals.context.storage.get(new global::haxe.root.Array<object>(new object[]{"player", "has_first_time_facebook_reward"})));
			if (( ( has_first_time_facebook_reward.hasValue && has_first_time_facebook_reward.value ) )) {
				return;
			}
			
			// After this write, repeat calls return early at the check above.
			global::haxe.root.globals.context.storage.set_property("player.has_first_time_facebook_reward", true);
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
