/*
 * Runs the executor registered under "finish_breed" for a single argument. It throws when nothing
 * is registered for that name, and it throws when the record is guild-only and the player is not
 * in a guild. Otherwise it calls either the executor class or the executor function and logs which
 * one ran. It reads Executors.instance and the global context, and it always returns null.
 */
using System;
namespace mimevel.commands.first_line
{
	public class ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_63__Fun : global::haxe.lang.Function
	{
		
		public static mimevel.commands.first_line.ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_63__Fun __hx_current;
		
		public ClickCommand___hx_ctor_mimevel_commands_first_line_ClickCommand_63__Fun() : base(1, 0)
		{
		}
		
		
		public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1)
		{
			// When the dynamic slot holds Runtime.undefined, the argument arrived as a number, so
			// the float is boxed instead; otherwise the dynamic value is used as it is.
			object args = ((__fn_dyn1 == global::haxe.lang.Runtime.undefined) ? ((object) (__fn_float1)) : __fn_dyn1);
			if (!(global::mimevel.core.Executors.isRegistered("finish_breed")))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error((global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "finish_breed"), " не установлен исполнитель!")), "guild_command_execution_not_in_guild"));
			}
			
			global::mimevel.core.ExecutorRecord executorRecord = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, "finish_breed")) );
			// The guild check applies only to records flagged onlyInGuild; every other record
			// skips it.
			if (executorRecord.onlyInGuild)
			{
				bool condition = false;
				condition = ! (global::haxe.root.globals.context.player.guild.isInGuild());
				if (condition)
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error((global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", "finish_breed"), " не в гильдии")), "guild_command_execution_not_in_guild"));
				}
				
			}
			
			// A class executor takes precedence, so when a record has both a class and a function,
			// only the class runs.
			if (!(global::haxe.lang.Runtime.typeEq(executorRecord.executorClass, null)))
			{
				global::mimevel.core.Executors.instance.getExecutor("finish_breed").execute(args);
				global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", "finish_breed"));
			}
			else if (((object) (executorRecord.executorFunction) != null))
			{
				// The function is called with a null target and with args as its single parameter.
				global::haxe.root.Reflect.callMethod(null, executorRecord.executorFunction, new global::haxe.root.Array<object>(new object[]{args}));
				global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", "finish_breed"));
			}
			else
			{
				// Reached when the record is registered but has neither an executor class nor an
				// executor function set.
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error((global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", "finish_breed"), " некорректная запись!")), "executor_not_found"));
			}
			
			return null;
		}
		
		
	}
}
