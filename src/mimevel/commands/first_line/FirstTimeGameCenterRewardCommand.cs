/*
 * Grants the first-time Game Center reward at most once per player. execute checks the optional
 * time argument and returns early if storage already holds a true flag. Otherwise it sets the
 * flag, and for clients whose type is neither "default" nor "hd" it credits resources taken from
 * the game_data.first_time_game_center_reward definition. The flag is written before the client
 * type is checked, so a "default" or "hd" client is marked as rewarded without getting resources,
 * and later calls from any client return early. Hash overrides let the runtime invoke execute by
 * name.
 */
using mimevel.modules;
using mimevel.core;
using System;


namespace mimevel.commands.first_line {
	public class FirstTimeGameCenterRewardCommand : haxe.lang.HxObject, haxe.lang.IGenericObject, haxe.lang.IHxObject, ICommand     ,ICommand<object>{
		public    FirstTimeGameCenterRewardCommand(haxe.lang.EmptyObject empty){
		}
		
		
		public    FirstTimeGameCenterRewardCommand(){
			global::mimevel.commands.first_line.FirstTimeGameCenterRewardCommand.__hx_ctor_mimevel_commands_first_line_FirstTimeGameCenterRewardCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_FirstTimeGameCenterRewardCommand(global::mimevel.commands.first_line.FirstTimeGameCenterRewardCommand __hx_this){
		}
		
		
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// time is validated the same way as in the other commands: optional, but a number above
		/// zero when present. It plays no further part in this method.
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
			
			// An absent flag and a stored false both continue; only a stored true stops here.
			global::haxe.lang.Null<bool> has_first_time_game_center_reward = global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.root.globals.context.storage.get(new global::haxe.root.Array<object>(new object[]{"player", "has_first_time_game_center_reward"})));
			if (( ( has_first_time_game_center_reward.hasValue && has_first_time_game_center_reward.value ) )) {
				return;
			}
			
			// This write happens before the client type check, so it takes effect even when no
			// resources are credited below.
			global::haxe.root.globals.context.storage.set_property("player.has_first_time_game_center_reward", true);
			string client_type = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.env.getInfo("client_type"));
			// Both comparisons must be false for the grant to happen; for example "hd" skips it,
			// while any other client_type string gets it.
			if (( ( ( global::haxe.lang.Runtime.eq(client_type, "default") == false ) && ( global::haxe.lang.Runtime.eq(client_type, "hd") == false ) ) )) {
				// The amounts come from the definitions tree under
				// game_data.first_time_game_center_reward and pass through CopyObject.copyObject
				// before reaching change_resource_balance, together with the reason value and the
				// flags shown.
				object data = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"game_data", "first_time_game_center_reward"})));
				global::haxe.root.globals.context.player.change_resource_balance(data, true, global::mimevel.modules._Reason.Reason_Impl_.CreateFirstTimeGameCenterReward(), null, new global::haxe.lang.Null<bool>(true, true));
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
