/*
 * Resets one stored achievement flag of the player. execute checks that achievement_id is a string
 * and that an optional time is positive. If storage holds "player.achievements", it walks that
 * array of key/value objects and sets value to false on the first entry whose key equals
 * achievement_id, then writes the array back. A missing property, an unknown id or an entry
 * already false leaves storage unchanged.
 */
using System;
using haxe.lang;
using Reflect = haxe.root.Reflect;
using StringBuf = System.Text.StringBuilder;
namespace mimevel.commands.first_line
{
	
	public class DeletePlayerAchievementCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public DeletePlayerAchievementCommand(global::haxe.lang.EmptyObject empty) : base(empty)
		{
		}
		
		public DeletePlayerAchievementCommand() : base(global::haxe.lang.EmptyObject.EMPTY)
		{
			global::mimevel.commands.first_line.DeletePlayerAchievementCommand.__hx_ctor_mimevel_commands_first_line_DeletePlayerAchievementCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_first_line_DeletePlayerAchievementCommand(global::mimevel.commands.first_line.DeletePlayerAchievementCommand __hx_this)
		{
		}
		
		
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// achievement_id is checked before time, and time is never used after its checks.
		/// </summary>
		public virtual   void execute(object args)
		{
			if (!global::haxe.root.Reflect.hasField(args, "achievement_id"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.achievement_id: Отсутствует обязательное поле : achievement_id", default(string)));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "achievement_id", 828530923, true) is string))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.achievement_id: Значение должно быть строкой", default(string)));
			}
			
			bool a = global::haxe.root.Reflect.hasField(args, "time");
			bool b = false;
			
			
			if (a)
			{
				bool c = false;
				
				object d = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				c = (((d is double || d is int || d is uint)));
				b = !(c);
			}
			bool e = (a && b);
			
			if (e)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
			}
			
			if (a && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
			}
			
			// Without the stored array there is nothing to reset, so the call returns quietly
			// instead of throwing.
			if (!global::haxe.root.globals.context.storage.has_property("player.achievements"))
			{
				return;
			}
			
			string achievementId = ((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "achievement_id", 828530923, true))) );
			
			// The stored property is treated as an array of objects that each carry a key and a
			// value field.
			global::haxe.root.Array<object> storedArray = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty("player.achievements", true)) ))) );
			
			{
				int index = 0;
				while (index < storedArray.length)
				{
					object arrayObject = storedArray[index];
					
					++index;
					
					// Keys are compared as strings. Only the first match is handled, because the
					// method returns right after it.
					if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(arrayObject, "key", 5343647, true)), achievementId))
					{
						// The array is written back only when value was truthy. For example, {key:
						// "a", value: true} with achievement_id "a" becomes value false and is
						// saved, while an entry with value false causes no write.
						if (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(arrayObject, "value", 834174833, true)))
						{
							global::haxe.lang.Runtime.setField(arrayObject, "value", 834174833, false);
							
							global::haxe.root.globals.context.storage.set_property("player.achievements", ((global::haxe.root.Array<object>) (storedArray) ));
						}
						
						return;
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// The execute case returns a Closure bound to this instance; other hashes defer to the
		/// base class.
		/// </summary>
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
		/// Calls execute with the first dynamic argument and returns null.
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
