/*
 * Applies the result of an outside service operation to the game. The static initializer fills a
 * Services registry that maps service ids such as payment, gift or ad_reward to executor objects,
 * plus one function bound to the player's guild. canExecute asks that registry whether an id is
 * registered. execute validates args and then leaves by one of three exits. An expired result,
 * where time is at or past result.expires_date, is only reported through env.useService. A gift
 * whose type has no def ends with no further calls. Otherwise the registry applies the result,
 * env.useService is told and the args are logged. The registry in the services field is the only
 * state, and the runtime can read and replace it by hash.
 */
using haxe.lang;
using mimevel.commands.services;
using mimevel.core;

namespace mimevel.commands.first_line
{
	/// <summary>
	/// Its only field is the services registry; every other value comes from args or the global
	/// context.
	/// </summary>
	public class UseServiceResultCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// This overload does not run the static initializer, so services is not set here and stays
		/// null until it is assigned directly or through __hx_setField.
		/// </summary>
		public UseServiceResultCommand(global::haxe.lang.EmptyObject empty)
		{
		}

		public UseServiceResultCommand()
		{
			global::mimevel.commands.first_line.UseServiceResultCommand.__hx_ctor_mimevel_commands_first_line_UseServiceResultCommand(this);
		}

		public static void __hx_ctor_mimevel_commands_first_line_UseServiceResultCommand(global::mimevel.commands.first_line.UseServiceResultCommand __hx_this)
		{
			// Each instance gets its own registry and its own executor objects, so no executor is
			// shared between command instances.
			__hx_this.services = new Services();
			
			// Each executor is registered under the string that execute later receives as
			// service_id; eleven executors are registered this way.
			__hx_this.services.add_executor("payment", new mimevel.commands.services.PaymentService());
			
			__hx_this.services.add_executor("gift", new mimevel.commands.services.GiftService());
			
			__hx_this.services.add_executor("wish", new mimevel.commands.services.WishService());
			
			__hx_this.services.add_executor("sharing_apply", new mimevel.commands.services.SharingService());
			
			__hx_this.services.add_executor("league_stage", new mimevel.commands.services.DLFLeagueService());
			
			__hx_this.services.add_executor("tournament", new mimevel.commands.services.DLFTournamentService());
			
			__hx_this.services.add_executor("gift_for_review", new mimevel.commands.services.GiftForReviewService());
			
			__hx_this.services.add_executor("tournament_reward", new mimevel.commands.services.DLFTournamentRewardService());
			
			__hx_this.services.add_executor("ad_reward", new mimevel.commands.services.AdRewardService());
			
			__hx_this.services.add_executor("service_command", new mimevel.commands.services.ServiceCommandService());
			
			__hx_this.services.add_executor("offer_reward", new mimevel.commands.services.OfferRewardService());
			
			// This entry is registered as a function, not an executor: a closure over
			// context.player.guild and its recievePrivateMessage. The guild object is read once,
			// when the command is built, and NotifyOnFail is chained on the returned value.
			__hx_this.services.add_function("guild_privateMessage", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "recievePrivateMessage", 1921972159)).NotifyOnFail();
		}

		/// <summary>
		/// Returns this same instance for any T_c.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}

		/// <summary>
		/// Returns true only for ids registered in the static initializer; it does not look at any
		/// args.
		/// </summary>
		public virtual bool canExecute(string serviceId)
		{
			return this.services.is_registered(serviceId);
		}

		/// <summary>
		/// Requires client_params, a whole operation_id, a result object, a string service_id and a
		/// numeric time above 0 when given. executor_error_code, result.expires_date and result.type_id are
		/// optional but are type-checked when present.
		/// </summary>
		public virtual void execute(object args)
		{
			// client_params only has to be present; its type and contents are not checked here.
			if (!global::haxe.root.Reflect.hasField(args, "client_params"))
			{
				throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.client_params: Отсутствует обязательное поле : client_params", null))));
			}
			
			// executor_error_code may be absent, but when present it must be a string.
			if ((global::haxe.root.Reflect.hasField(args, "executor_error_code") && (!((global::haxe.lang.Runtime.getField(args, "executor_error_code", 1262999280, true) is string)))))
			{
				throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.executor_error_code: Значение должно быть строкой", null))));
			}
			
			// operation_id must be present and whole; no sign check follows, so 0 and negative
			// values pass.
			if (!global::haxe.root.Reflect.hasField(args, "operation_id"))
			{
				throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.operation_id: Отсутствует обязательное поле : operation_id", null))));
			}
			else
			{
				bool operationIdIsInt = false;
				
				object operationIdValue = global::haxe.lang.Runtime.getField(args, "operation_id", 1643757619, true);
				
				// Values already held as integers pass without the modulo fallback.
				operationIdIsInt = (operationIdValue is int || operationIdValue is uint || global::haxe.lang.Runtime.isInt(operationIdValue));
				
				bool operationIdNotInt = !(operationIdIsInt);
				
				bool operationIdNotWhole = false;
				
				if (operationIdNotInt)
				{
					bool operationIdIsNumber = false;
					
					object operationIdNumber = global::haxe.lang.Runtime.getField(args, "operation_id", 1643757619, true);
					
					operationIdIsNumber = (((operationIdNumber is double || (operationIdNumber is int || operationIdNumber is uint))));
					
					bool operationIdWhole = false;
					
					if (operationIdIsNumber)
					{
						// Fallback for doubles: 15.0 % 1 == 0 passes, 15.5 fails, and NaN or
						// infinity fail.
						operationIdWhole = (((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "operation_id", 1643757619, true)) % ((double)(1)))) == (0));
					}
					
					bool operationIdIsWholeNumber = (((operationIdIsNumber && operationIdWhole)));
					
					operationIdNotWhole = !(operationIdIsWholeNumber);
				}
				
				bool operationIdInvalid = (((operationIdNotInt && operationIdNotWhole)));
				
				if (operationIdInvalid)
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.operation_id: Значение должно быть целым", null))));
				}
				
				// result must be present; the fields inside it are optional and are checked below.
				if (!global::haxe.root.Reflect.hasField(args, "result"))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.result: Отсутствует обязательное поле : result", null))));
				}
				
				// expires_date may be absent; only a present value is type-checked.
				bool hasExpiresDate = global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date");
				
				bool expiresDateInvalid = false;
				
				if (hasExpiresDate)
				{
					bool expiresDateIsInt = false;
					
					object expiresDateValue = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date", 1330554329, true);
					
					expiresDateIsInt = (expiresDateValue is int || expiresDateValue is uint || global::haxe.lang.Runtime.isInt(expiresDateValue));
					
					bool expiresDateNotInt = !(expiresDateIsInt);
					
					bool expiresDateNotWhole = false;
					
					if (expiresDateNotInt)
					{
						bool expiresDateIsNumber = false;
						
						object expiresDateNumber = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date", 1330554329, true);
						
						expiresDateIsNumber = (((expiresDateNumber is double || (expiresDateNumber is int || expiresDateNumber is uint))));
						
						bool expiresDateWhole = false;
						
						if (expiresDateIsNumber)
						{
							expiresDateWhole = (((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date", 1330554329, true)) % ((double)(1)))) == (0));
						}
						
						bool expiresDateIsWholeNumber = (((expiresDateIsNumber && expiresDateWhole)));
						
						expiresDateNotWhole = !(expiresDateIsWholeNumber);
					}
					
					// The value is bad only when it is neither integer-typed nor a whole double;
					// for example, 1700.5 fails.
					bool expiresDateBad = (((expiresDateNotInt && expiresDateNotWhole)));
					
					expiresDateInvalid = expiresDateBad;
				}
				
				bool expiresDateCheckFailed = (((hasExpiresDate && expiresDateInvalid)));
				
				if (expiresDateCheckFailed)
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.result.expires_date: Значение должно быть целым", null))));
				}
				
				// type_id may be absent but must be a string when present; the gift branch below
				// reads it.
				if ((global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "type_id") && (!((global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "type_id", 2027188096, true) is string)))))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.result.type_id: Значение должно быть строкой", null))));
				}
				
				// service_id is required because it picks the service in env.useService and the
				// registry, and it is compared with "gift" below.
				if (!global::haxe.root.Reflect.hasField(args, "service_id"))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.service_id: Отсутствует обязательное поле : service_id", null))));
				}
				
				// The value must already be a string; no conversion is tried.
				if ((!((global::haxe.lang.Runtime.getField(args, "service_id", 2101159141, true) is string))))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.service_id: Значение должно быть строкой", null))));
				}
				
				// When time is absent, both time checks below are skipped.
				bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
				
				bool timeNotNumber = false;
				
				if (hasTime)
				{
					bool timeIsNumber = false;
					
					object timeValue = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
					
					// Only double, int or uint count as numbers.
					timeIsNumber = (((timeValue is double || (timeValue is int || timeValue is uint))));
					
					timeNotNumber = !(timeIsNumber);
				}
				
				bool timeInvalid = (((hasTime && timeNotNumber)));
				
				if (timeInvalid)
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.time: Значение должно быть числом", null))));
				}
				
				// This is reached only with a numeric time; 0 and negative values throw.
				if ((hasTime && (global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true),   ((int)(0)))) <= (0)))
				{
					throw haxe.lang.HaxeException.wrap(((global::haxe.root.Error)(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null))));
				}
				
				// The expiry test applies only when expires_date converts to an int and is above
				// 0, so an expires_date of 0 or less means the result does not expire.
				if (((global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date", 1330554329, true)).hasValue && ((global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date", 1330554329, true),   ((int)(0)))) > (0)))))
				{
					// The result is expired when time is at or past expires_date. With
					// expires_date 1000, a time of 1000 or 1001 takes this exit, while 999 carries
					// on.
					if (((global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "expires_date", 1330554329, true))) >= (0)))
					{
						// An expired result is still reported to env.useService, but
						// services.use_result and the log line below are skipped.
						global::haxe.root.globals.context.env.useService(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "service_id", 2101159141, true)), args);
						
						return;
					}
				}
				
				// Only the gift service needs its type def, which is looked up at the path
				// ["gifts", "giftTypes", type_id].
				if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "service_id", 2101159141, true)), "gift"))
				{
					string giftTypeId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(args, "result", 142895325, true), "type_id", 2027188096, true));
					
					object giftDef = ((object)(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((object)("gifts")), ((object)("giftTypes")), ((object)(giftTypeId))})))));
					
					// When there is no def for the gift type, the call ends quietly: nothing is
					// applied, reported or logged, and no error is thrown.
					if ((giftDef == null))
					{
						return;
					}
				}
				
				// The registered executor runs first. If it throws, useService and the log below
				// are not reached.
				this.services.use_result(args);
				
				// The service is reported only after its result has been applied, with the same
				// args object.
				global::haxe.root.globals.context.env.useService(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "service_id", 2101159141, true)), args);
				
				// The log line is "UseServiceArgs:" followed by the runtime's string form of the
				// whole args object.
				global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("UseServiceArgs:", global::haxe.root.Std.@string(args)));
			}
		}

		/// <summary>
		/// For dynamic writes, only the hash that __hx_getField also maps to services is handled
		/// here, with a cast to Services; every other hash goes to the base class.
		/// </summary>
		public override object __hx_setField(string @field, int hash, object value, bool handleProperties)
		{
			int data0 = hash;
			
			if ((data0 == (1699451550)))
			{
				this.services = ((global::mimevel.Services)(value));
				
				return value;
			}
			else
			{
				return base.__hx_setField(field, hash, value, handleProperties);
			}
		}

		/// <summary>
		/// For dynamic reads, execute and canExecute come back as closures bound to this instance
		/// and services as the field value; anything else goes to the base.
		/// </summary>
		public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
			    case 1275922997:
			    {
			        return new global::haxe.lang.Closure(this, "execute", (1275922997));
			    }
			    
			    
			    case 2001756165:
			    {
			        return new global::haxe.lang.Closure(this, "canExecute", (2001756165));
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
		}

		/// <summary>
		/// For dynamic calls, execute breaks out to the final return null, while canExecute returns
		/// its boolean boxed as object.
		/// </summary>
		public override object __hx_invokeField(string @field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
			    case 1275922997:
			    {
			        this.execute(dynargs[0]);
			        
			        break;
			    }
			    
			    
			    case 2001756165:
			    {
			        // The first dynamic argument is turned into a string before the registry
			        // lookup.
			        return this.canExecute(global::haxe.lang.Runtime.toString(dynargs[0]));
			    }
			    
			    
			    default:
			    {
			        return base.__hx_invokeField(field, hash, dynargs);
			    }
			    
			}
			
			return null;
		}

		/// <summary>
		/// Adds services to the reflected field list before the base class adds its own names.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			baseArr.push("services");
			
			base.__hx_getFields(baseArr);
		}

		/// <summary>
		/// This field holds the registry built in the static initializer and is read by canExecute
		/// and execute. It can be replaced by direct assignment or through __hx_setField.
		/// </summary>
		public global::mimevel.Services services;
	}
}
