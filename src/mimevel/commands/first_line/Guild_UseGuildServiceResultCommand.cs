/*
 * Routes the result of a guild service call to the matching handler on the player's guild. The
 * constructor fills a Services registry with seven service ids, each bound to a receive method of
 * context.player.guild and marked NotifyOnFail, and canExecute asks that registry whether an id is
 * registered. execute validates the argument object field by field. It then either skips the
 * handler when the result has already expired, or passes the arguments to the registry through
 * use_result. Both paths then report the service id to env.useService, and only the non-expired
 * path logs the arguments. The remaining overrides expose execute, canExecute and services to the
 * runtime.
 */
using mimevel.core;
using System;


namespace mimevel.commands.first_line {
	public class Guild_UseGuildServiceResultCommand : haxe.lang.HxObject, haxe.lang.IGenericObject, haxe.lang.IHxObject, ICommand     ,ICommand<object>{
		/// <summary>
		/// Does not run the static constructor, so services keeps its default null until it is
		/// assigned, for example through __hx_setField.
		/// </summary>
		public    Guild_UseGuildServiceResultCommand(haxe.lang.EmptyObject empty){
		}
		
		
		public    Guild_UseGuildServiceResultCommand(){
			global::mimevel.commands.first_line.Guild_UseGuildServiceResultCommand.__hx_ctor_mimevel_commands_first_line_Guild_UseGuildServiceResultCommand(this);
		}
		
		
		/// <summary>
		/// Each closure captures the guild object held by context.player.guild when the command is
		/// built, so the context must already have a player at that point, and a guild swapped in
		/// later is not seen by these handlers.
		/// </summary>
		public static   void __hx_ctor_mimevel_commands_first_line_Guild_UseGuildServiceResultCommand(global::mimevel.commands.first_line.Guild_UseGuildServiceResultCommand __hx_this){
			__hx_this.services = new Services();
			__hx_this.services.add_function("guild_create", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "receiveCreateGuild", 1133052916)).NotifyOnFail();
			__hx_this.services.add_function("guild_joinOpen", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "receiveJoinOpenGuild", 1655852124)).NotifyOnFail();
			__hx_this.services.add_function("guild_respondInvite", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "receiveRespondInvite", 1959352603)).NotifyOnFail();
			__hx_this.services.add_function("guild_respondRequest", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "receiveRespondRequestEntry", 1168956277)).NotifyOnFail();
			__hx_this.services.add_function("guild_kick", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "receiveKick", 2054525769)).NotifyOnFail();
			__hx_this.services.add_function("guild_leave", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "receiveLeaveGuild", 1270177023)).NotifyOnFail();
			__hx_this.services.add_function("guild_remove", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "receiveRemoveGuild", 406956460)).NotifyOnFail();
		}
		
		
		public virtual   object mimevel_core_ICommand_cast<T_c>(){
			return this;
		}
		
		
		/// <summary>
		/// Delegates to the registry; the ids this class adds in its constructor, such as
		/// guild_kick, are the ones it registers itself.
		/// </summary>
		public virtual   bool canExecute(string serviceId){
			return this.services.is_registered(serviceId);
		}
		
		
		/// <summary>
		/// Fields are checked in this order: client_params, executor_error_code, operation_id,
		/// result and its fields, service_id, then time; the first failing field decides the error.
		/// client_params, operation_id, result and service_id are required.
		/// </summary>
		public virtual   void execute(object args){
			if ( ! (global::haxe.root.Reflect.hasField(args, "client_params")) ) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.client_params: Отсутствует обязательное поле : client_params", null))) );
			}
			
			// executor_error_code may be absent, but when present it must be a string.
			if (( global::haxe.root.Reflect.hasField(args, "executor_error_code") && ( global::haxe.lang.Runtime.getField(args, "executor_error_code", 1262999280, true) is string == false ) )) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.executor_error_code: Значение должно быть строкой", null))) );
			}
			
			if ( ! (global::haxe.root.Reflect.hasField(args, "operation_id")) ) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.operation_id: Отсутствует обязательное поле : operation_id", null))) );
			}
			
			// operation_id uses the same whole-number test as the other commands: 9 and 9.0 pass,
			// while 9.5 throws.
			bool _g = false;
			object i = global::haxe.lang.Runtime.getField(args, "operation_id", 1643757619, true);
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
				object i1 = global::haxe.lang.Runtime.getField(args, "operation_id", 1643757619, true);
				if (( ( i1 is double ) || ( ( ( i1 is int ) || ( i1 is uint ) ) ) )) {
					_g3 = true;
				}
				else {
					_g3 = false;
				}
				
				bool _g4 = false;
				if (_g3) {
					_g4 = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "operation_id", 1643757619, true)) % 1 ) == 0 );
				}
				
				bool _g5 = ( _g3 && _g4 );
				_g2 = ! (_g5);
			}
			
			bool _g6 = ( _g1 && _g2 );
			if (_g6) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.operation_id: Значение должно быть целым", null))) );
			}
			
			if ( ! (global::haxe.root.Reflect.hasField(args, "result")) ) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.result: Отсутствует обязательное поле : result", null))) );
			}
			
			// expires_date inside result is optional, but when present it must be whole in the
			// same way, so 100.0 passes and 100.5 throws.
			bool _g7 = global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date");
			bool _g8 = false;
			if (_g7) {
				bool _g9 = false;
				object i2 = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date", 1330554329, true);
				if (( ( i2 is int ) || ( i2 is uint ) )) {
					_g9 = true;
				}
				else {
					_g9 = global::haxe.lang.Runtime.isInt(i2);
				}
				
				bool _g10 = ! (_g9);
				bool _g11 = false;
				if (_g10) {
					bool _g12 = false;
					object i3 = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date", 1330554329, true);
					if (( ( i3 is double ) || ( ( ( i3 is int ) || ( i3 is uint ) ) ) )) {
						_g12 = true;
					}
					else {
						_g12 = false;
					}
					
					bool _g13 = false;
					if (_g12) {
						_g13 = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date", 1330554329, true)) % 1 ) == 0 );
					}
					
					bool _g14 = ( _g12 && _g13 );
					_g11 = ! (_g14);
				}
				
				bool _g15 = ( _g10 && _g11 );
				_g8 = _g15;
			}
			
			bool _g16 = ( _g7 && _g8 );
			if (_g16) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.result.expires_date: Значение должно быть целым", null))) );
			}
			
			// type_id inside result is optional, but when present it must be a string.
			if (( global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "type_id") && ( global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "type_id", 2027188096, true) is string == false ) )) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.result.type_id: Значение должно быть строкой", null))) );
			}
			
			if ( ! (global::haxe.root.Reflect.hasField(args, "service_id")) ) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.service_id: Отсутствует обязательное поле : service_id", null))) );
			}
			
			// service_id must be present and a string, since it is later passed to useService
			// through Runtime.toString.
			if (( global::haxe.lang.Runtime.getField(args, "service_id", 2101159141, true) is string == false )) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.service_id: Значение должно быть строкой", null))) );
			}
			
			// time is optional and must be a positive number when present; it also feeds the
			// expiry check below.
			bool _g17 = global::haxe.root.Reflect.hasField(args, "time");
			bool _g18 = false;
			if (_g17) {
				bool _g19 = false;
				object i4 = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				if (( ( i4 is double ) || ( ( ( i4 is int ) || ( i4 is uint ) ) ) )) {
					_g19 = true;
				}
				else {
					_g19 = false;
				}
				
				_g18 = ! (_g19);
			}
			
			bool _g20 = ( _g17 && _g18 );
			if (_g20) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", null))) );
			}
			
			if (( _g17 && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0 )) {
				throw ((global::System.Exception) (global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null))) );
			}
			
			// The expired path needs expires_date to be present and above zero, and time to be at
			// or past it. For example, expires_date 100 with time 150 or 100 skips the handler,
			// while time 50, an expires_date of 0 or no expires_date goes on to use_result.
			global::haxe.lang.Null<int> expires_date = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date", 1330554329, true));
			if (( ( ( ( expires_date.hasValue && ( global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date", 1330554329, true), ((int) (0) )) > 0 ) ) && ( global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date", 1330554329, true)) >= 0 ) ) ) )) {
				// The service is still reported to env here, but use_result and the log are
				// skipped.
				global::haxe.root.globals.context.env.useService(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "service_id", 2101159141, true)), args);
				return;
			}
			
			// The guild handler runs through the registry before env.useService is called, so if
			// use_result throws, useService and the log below are not reached.
			this.services.use_result(args);
			global::haxe.root.globals.context.env.useService(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "service_id", 2101159141, true)), args);
			global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("UseServiceArgs:", global::haxe.root.Std.@string(args)));
		}
		
		
		/// <summary>
		/// services is the only field that can be set by hash here; other fields go to the base
		/// class.
		/// </summary>
		public override   object __hx_setField(string field, int hash, object value, bool handleProperties){
			int _g = hash;
			
			if (_g == 1699451550) {
				this.services = ((Services) (value) );
				return value;
			}
			else {
				return base.__hx_setField(field, hash, value, handleProperties);
			}
		}
		
		
		/// <summary>
		/// Returns closures for execute and canExecute, or the current services object; other
		/// hashes go to the base class.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
			#pragma warning disable 162
			
			switch (hash) {
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				
				case 2001756165:
				{
					return new global::haxe.lang.Closure(this, "canExecute", 2001756165);
				}
				
				
				case 1699451550:
				{
					return this.services;
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			#pragma warning restore 162
		}
		
		
		/// <summary>
		/// execute returns null after it runs, while canExecute returns its boolean, with the first
		/// argument converted by Runtime.toString.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs){
			#pragma warning disable 162
			
			switch (hash) {
				case 1275922997:
				{
					this.execute(dynargs[0]);
					break;
				}
				
				
				case 2001756165:
				{
					return this.canExecute(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
			#pragma warning restore 162
		}
		
		
		/// <summary>
		/// Adds services to the list before the base class adds its own fields.
		/// </summary>
		public override   void __hx_getFields(global::haxe.root.Array<object> baseArr){
			baseArr.push("services");
			{
				base.__hx_getFields(baseArr);
			}
			
		}
		
		
		/// <summary>
		/// Built once per instance in the constructor and shared by every later call to canExecute
		/// and execute.
		/// </summary>
		public Services services;
	}
}
