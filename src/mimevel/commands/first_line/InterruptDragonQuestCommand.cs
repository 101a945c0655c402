/*
 * Validates an item_id and an optional time, puts that map item into state 3, and then hands the
 * same args to the executor registered as "finish_dragon_quest". The lookup goes through the
 * Executors registry: the name must be registered, its record may restrict it to players in a
 * guild, and it runs either as a class instance or as a function. Because the state change happens
 * first, the finishing executor works on an item already in state 3. A registry failure throws
 * after that change has been made.
 */
using haxe.lang;
using haxe.root;
using mimevel.core;

namespace mimevel.commands.first_line
{
	/// <summary>
	/// Command with no instance fields; it acts only through globals.context and the Executors
	/// registry.
	/// </summary>
	public class InterruptDragonQuestCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public InterruptDragonQuestCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public InterruptDragonQuestCommand()
		{
			global::mimevel.commands.first_line.InterruptDragonQuestCommand.__hx_ctor_mimevel_commands_first_line_InterruptDragonQuestCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_InterruptDragonQuestCommand(global::mimevel.commands.first_line.InterruptDragonQuestCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns this for any T_c, with no type check.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// Validation runs item_id first, then time, and the first failure throws a wrapped Error
		/// naming the field.
		/// </summary>
		public virtual   void execute(object args)
		{
			if ((! (global::haxe.root.Reflect.hasField(args, "item_id"))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
			}
			bool hx_1_is3 = false;
			object hx_5_e2 = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			
			// A boxed int or uint, or a value Runtime.isInt accepts, passes; anything else must be
			// a numeric value with no fractional part.
			hx_1_is3 = (((hx_5_e2 is int) || (hx_5_e2 is uint)) || global::haxe.lang.Runtime.isInt(hx_5_e2));
			bool hx_4_not3 = ( ! (hx_1_is3) );
			bool hx_2_e3 = false;
			if (hx_4_not3)
			{
				bool hx_3_is3 = false;
				object hx_6_e2 = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				
				hx_3_is3 = ((hx_6_e2 is double) || ((hx_6_e2 is int) || (hx_6_e2 is uint)));
				bool hx_0_mod3 = false;
				if (hx_3_is3)
				{
					hx_0_mod3 = ((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true))) % 1) == 0;
				}
				
				bool hx_7_and3 = (hx_3_is3 && hx_0_mod3);
				
				hx_2_e3 = ( ! (hx_7_and3) );
			}
			if ((hx_4_not3 && hx_2_e3))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
			}
			
			// For example, item_id 0 or -1 throws "must be greater than 0", while 15 passes.
			if (global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), ((int) (0) )) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
			}
			bool hx_10_is4 = global::haxe.root.Reflect.hasField(args, "time");
			bool hx_8_e2 = false;
			if (hx_10_is4)
			{
				bool hx_9_is4 = false;
				object hx_11_e2 = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				
				hx_9_is4 = ((hx_11_e2 is double) || ((hx_11_e2 is int) || (hx_11_e2 is uint)));
				hx_8_e2 = ( ! (hx_9_is4) );
			}
			if ((hx_10_is4 && hx_8_e2))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			// The sign check runs only when time is present.
			if (hx_10_is4 && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			// The existence check comes before the state change, so an unknown id stops here with
			// the item untouched.
			global::haxe.root.globals.context.map.checkItemExists(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ));
			// time is read as a double, and state 3 is written with it.
			global::haxe.root.globals.context.map.changeMapItemState(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), 3, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
			// Fixed executor name; every registry lookup below uses it.
			string executorType = @"finish_dragon_quest";

			// проверяем, зарегистрирована ли такая команда?
			if (!mimevel.core.Executors.isRegistered(executorType))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", executorType), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
			}

			// сначала проверяем ограничения на выполнение команды для гильдии
			global::mimevel.core.ExecutorRecord record = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.@field(global::mimevel.core.Executors.instance.classBindings, executorType)) );

			// The guild restriction applies only when the record's onlyInGuild flag is set and the
			// player is not in a guild.
			if (record.onlyInGuild
				&& !string.Equals("Guild_UseGuildServiceResultCommand", executorType)
				&& !global::haxe.root.globals.context.player.guild.isInGuild()
				)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", executorType), " не в гильдии"), "guild_command_execution_not_in_guild"));
			}

			// исполняем команду
			if (!global::haxe.lang.Runtime.typeEq(record.executorClass, null))
			{
				// The same args object, carrying item_id and time, is forwarded unchanged, and the
				// log line is written only after execute returns.
				global::mimevel.core.Executors.instance.getExecutor(executorType).execute(args);
				global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", executorType));
			}
			else if (record.executorFunction != null)
			{
				// A function executor receives args as the single element of an argument array and
				// is called with no target object.
				global::haxe.root.Array arguments = new global::haxe.root.Array<object>(new object[]{ args });
				global::haxe.root.Reflect.callMethod(null, record.executorFunction, arguments);
				global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", executorType));
			}
			else
			{
				// When the record has neither a class nor a function, the command throws with code
				// "executor_not_found".
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", executorType), " некорректная запись!"), "executor_not_found"));
			}
		}
		
		
		/// <summary>
		/// Only execute is exposed by hash, as a closure bound to this instance.
		/// </summary>
		public override   object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				
				default:
				{
					return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// A dynamic call to execute passes dynargs[0] as args and returns null; other names go to
		/// the base class.
		/// </summary>
		public override   object __hx_invokeField(string @field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1275922997:
				{
					this.execute(dynargs[0]);
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(@field, hash, dynargs);
				}
				
			}
			
			return default(object);
		}
		
		
	}
}
