/*
 * Validates a dynamic args object for a finished dragon quest, marks the quest tied to the map
 * item as done in storage, and then runs the calculate_next_dragon_quest command with the same
 * args. execute checks that item_id is a whole number above 0 and that time, if given, is a number
 * above 0, throwing a wrapped Error at the first failure. The quest id is found by reading the
 * item's type_id from storage and looking up that type's quest_id in the defs. The follow-up
 * command goes through the Executors registry, whose record may hold a class or a function and may
 * require guild membership. __hx_getField and __hx_invokeField let dynamic code look up and call
 * execute.
 */
using System;
using haxe.root;

namespace mimevel.commands
{
	/// <summary>
	/// Has no fields; all state it touches lives in the global context and storage.
	/// </summary>
	public class FinishDragonQuestCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// Takes the EmptyObject path and never calls the static helper, which is empty anyway.
		/// </summary>
		public    FinishDragonQuestCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		/// <summary>
		/// Runs the empty static helper, so a new command starts with no state.
		/// </summary>
		public    FinishDragonQuestCommand()
		{
			global::mimevel.commands.FinishDragonQuestCommand.__hx_ctor_mimevel_commands_FinishDragonQuestCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_FinishDragonQuestCommand(global::mimevel.commands.FinishDragonQuestCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns this same instance whatever T_c is.
		/// </summary>
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		public virtual   void execute(object args)
		{
			// item_id is the only required field for this command.
			if (( ! (global::haxe.root.Reflect.hasField(args, "item_id")) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
			}
			
			bool __temp_stmt585 = default(bool);
			object __temp_expr586 = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			// True when the value is already an integer; other numbers go to the whole-number test
			// below.
			__temp_stmt585 = (( ( global::haxe.lang.Runtime.isInt(__temp_expr586) || ((__temp_expr586 is global::System.Int32||__temp_expr586 is global::System.UInt32)) ) || global::haxe.lang.Runtime.isInt(__temp_expr586) ));
			bool __temp_stmt587 = default(bool);
			if (( ! (__temp_stmt585) ))
			{
				bool __temp_stmt588 = default(bool);
				object __temp_expr589 = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				// The whole-number test runs on the double value, so a fractional double fails
				// here.
				__temp_stmt588 = ( ( (( (__temp_expr589 is global::System.Double) || ((__temp_expr589 is global::System.Int32||__temp_expr589 is global::System.UInt32)) ))) && ((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) % 1 == 0)) );
				__temp_stmt587 = ( ! (__temp_stmt588) );
			}
			
			// Throws unless the value is an integer or a whole-valued number: 5 and 5.0 pass, 5.5
			// fails.
			if (( ( ! (__temp_stmt585) ) && __temp_stmt587 ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
			}
			
			// The cast value must be at least 1, so 0 and negative ids are rejected.
			if (( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), ((int) (0) )) <= 0 ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
			}
			
			bool __temp_stmt590 = global::haxe.root.Reflect.hasField(args, "time");
			bool __temp_stmt591 = default(bool);
			if (__temp_stmt590)
			{
				bool __temp_stmt592 = default(bool);
				object __temp_expr593 = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				__temp_stmt592 = (( (__temp_expr593 is global::System.Double) || ((__temp_expr593 is global::System.Int32||__temp_expr593 is global::System.UInt32)) ));
				__temp_stmt591 = ( ! (__temp_stmt592) );
			}
			
			if (( __temp_stmt590 && __temp_stmt591 ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			// time is never read after validation here; when present it must be greater than 0.
			if (( __temp_stmt590 && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0 ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// For item_id 9 this reads "map.items.9.type_id" and converts the result to a string.
			string map_Item_Type = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ))), ".type_id"), true));
			// The defs search walks the path map_items, then the item type, then quest_id.
			string quest_id = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", map_Item_Type, "quest_id"})));
			// Four keys are written for the same quest id: completed and known get an empty
			// Null<bool>, accepted is set to null, and done is set to true.
			global::haxe.root.globals.context.storage.@set_property(global::haxe.lang.Runtime.concat("quests.completed.", quest_id), new global::haxe.lang.Null<bool>(default(bool), false).toDynamic());
			global::haxe.root.globals.context.storage.@set_property(global::haxe.lang.Runtime.concat("quests.accepted.", quest_id), default(object));
			global::haxe.root.globals.context.storage.@set_property(global::haxe.lang.Runtime.concat("quests.done.", quest_id), true);
			global::haxe.root.globals.context.storage.@set_property(global::haxe.lang.Runtime.concat("quests.known.", quest_id), new global::haxe.lang.Null<bool>(default(bool), false).toDynamic());
			// The follow-up command name is fixed, so the registry checks below always concern
			// this one command.
			string commandName = "calculate_next_dragon_quest";
			// An unregistered name throws before any executor record is read.
			if (( ! (global::mimevel.core.Executors.isRegistered(commandName)) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", commandName), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
			}
			
			// The record is read from classBindings by name, and its contents decide which call
			// path runs below.
			global::mimevel.core.ExecutorRecord __temp_stmt594 = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, commandName)) );
			// Guild membership is checked only when the record is marked onlyInGuild.
			if (( __temp_stmt594.onlyInGuild && ( ! (string.Equals("Guild_UseGuildServiceResultCommand", commandName)) ) && ( ! (global::haxe.root.globals.context.player.guild.isInGuild()) ) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", commandName), " не в гильдии"), "guild_command_execution_not_in_guild"));
			}
			
			// A class executor takes priority over a function when the record holds both.
			if (( ! (global::haxe.lang.Runtime.typeEq(__temp_stmt594.executorClass, default(object))) ))
			{
				// The same args object is passed on unchanged, and the log line is written only
				// after execute returns, so a throwing executor leaves no log.
				global::mimevel.core.Executors.instance.getExecutor(commandName).execute(args);
				global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", commandName));
			}
			else
			{
				if (( __temp_stmt594.executorFunction != default(global::haxe.root.Function) ))
				{
					// The function gets args as its only argument and is called with null as the
					// target.
					global::haxe.root.Array dependentArgs = new global::haxe.root.Array<object>(new object[]{args});
					global::haxe.root.Reflect.callMethod(default(object), __temp_stmt594.executorFunction, dependentArgs);
					global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", commandName));
				}
				else
				{
					// A record with neither a class nor a function throws with the
					// executor_not_found code.
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", commandName), " некорректная запись!"), "executor_not_found"));
				}
				
			}
			
		}
		
		
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (((int) (hash) ))
			{
				// Only execute is handled here; any other hash goes to the base lookup.
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
			}
			
			return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
		}
		
		
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (((int) (hash) ))
			{
				case 1275922997:
				{
					// Passes only the first dynamic argument and returns null, since execute has
					// no result.
					this.execute(dynargs[0]);
					return null;
				}
				
			}
			
			return base.__hx_invokeField(field, hash, dynargs);
		}
		
	}
}
