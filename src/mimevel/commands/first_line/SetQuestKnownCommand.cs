/*
 * Records that a quest is known by setting storage key quests.known.<quest_id> to true. execute
 * first requires quest_id to be a string and lets time be absent, but a given time must be a
 * positive number; any failure throws a wrapped Error before storage is touched. time is only
 * validated, never stored. Runtime access to execute goes through its name hash in __hx_getField
 * and __hx_invokeField.
 */
using System;
using haxe.lang;
namespace mimevel.commands.first_line{
	/// <summary>
	/// Информация о том, что пользователю стал известен квест.
	/// </summary>
	public class SetQuestKnownCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public    SetQuestKnownCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public    SetQuestKnownCommand()
		{
			global::mimevel.commands.first_line.SetQuestKnownCommand.__hx_ctor_mimevel_commands_first_line_SetQuestKnownCommand(this);
		}
		
		
		public static    void __hx_ctor_mimevel_commands_first_line_SetQuestKnownCommand(global::mimevel.commands.first_line.SetQuestKnownCommand __hx_this)
		{
		}
		
		/// <summary>
		/// Returns this same instance for every type argument.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		public virtual    void execute(object args)
		{
			// Presence is checked before type, so a missing quest_id gives the required-field
			// message rather than the string-type message.
			if (!global::haxe.root.Reflect.hasField(args, "quest_id"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.quest_id: Отсутствует обязательное поле : quest_id", ((string) (null))));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "quest_id", 648609624, true) is global::System.String))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.quest_id: Значение должно быть строкой", ((string) (null))));
			}
			
			// time is optional; when present it also goes through the positivity comparison
			// below.
			bool cond = global::haxe.root.Reflect.hasField(args, "time");
			bool cond2 = false;
			if (cond)
			{
				bool cond3 = false;
				object tmp = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				// Double, Int32 and UInt32 are the accepted number types.
				cond3 = ((tmp is global::System.Double || (tmp is global::System.Int32) || (tmp is global::System.UInt32)));
				cond2 = !(cond3);
			}
			
			bool cond4 = (cond && cond2);
			if (cond4)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null))));
			}
			
			if (cond && ((int) (global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0)) <= 0))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null))));
			}
			
			// The flag is always written as true, so running again for the same quest_id rewrites
			// the same value; quest_id "q1" gives the key quests.known.q1.
			global::haxe.root.globals.context.storage.set_property(((string) (global::haxe.lang.Runtime.concat("quests.known.", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "quest_id", 648609624, true))))), ((object) (((bool) (true)) )));
		}
		
		
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// Runs execute with dynargs[0] and returns null; other hashes go to the base class.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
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
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
		}
		
		
	}
}
