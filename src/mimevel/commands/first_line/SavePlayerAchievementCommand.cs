/*
 * Marks an achievement as earned in player.achievements in storage, a list of objects with key and
 * value fields. The first entry whose key matches achievement_id is set to true. If no entry
 * matches, a new entry with value true is appended. The whole list is written back to
 * player.achievements only when an entry changed or was added.
 */
using System;
namespace mimevel.commands.first_line
{
	public class SavePlayerAchievementCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public SavePlayerAchievementCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public SavePlayerAchievementCommand()
		{
			global::mimevel.commands.first_line.SavePlayerAchievementCommand.__hx_ctor_mimevel_commands_first_line_SavePlayerAchievementCommand(this);
		}
		
		public static void __hx_ctor_mimevel_commands_first_line_SavePlayerAchievementCommand(global::mimevel.commands.first_line.SavePlayerAchievementCommand __hx_this)
		{
		}
		
		
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		public virtual void execute(object args)
		{
			// achievement_id must be present and a string; the first failed check throws before
			// storage is read.
			if (( ! (((bool) (global::haxe.root.Reflect.hasField(args, "achievement_id")) )) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.achievement_id: Отсутствует обязательное поле : achievement_id", null));
			}
			
			if ((! ((( (( global::haxe.lang.Runtime.getField(args, "achievement_id", 828530923, true) is string )) ))) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.achievement_id: Значение должно быть строкой", null));
			}
			
			bool hasTime = global::haxe.root.Reflect.hasField(args, "time");
			bool timeNotNumber = false;
			if (hasTime) {
				object timeValue = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				bool timeIsNumber = ( ( timeValue is double ) || ( ( timeValue is int ) || ( timeValue is uint ) ) );
				timeNotNumber = ( ! (timeIsNumber) );
			}
			if (( hasTime && timeNotNumber )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", null));
			}
			
			if ((hasTime && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((int) (0) )) <= 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", null));
			}
			
			string achievement_id = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "achievement_id", 828530923, true));
			global::haxe.root.Array<object> playerAchievements = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.get(new global::haxe.root.Array<object>(new object[]{"player", "achievements"}))) ))) );
			// A missing list is replaced by a new empty one, so a player's first achievement
			// reaches storage through the append path below.
			global::haxe.root.Array<object> actualAchievements = ( ( (playerAchievements != default(global::haxe.root.Array<object>)) ) ? (playerAchievements) : (new global::haxe.root.Array<object>(new object[]{})) );
			{
				int index = 0;
				while (( (index < actualAchievements.length) )) {
					object achievement = actualAchievements[index];
					 ++index;
					// Keys are compared as strings, and the method returns inside the loop, so
					// only the first matching entry is looked at.
					if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(achievement, "key", 5343647, true)), achievement_id)) {
						// An entry already true is left alone and nothing is written. A false or
						// missing value is set to true and the list is stored again: for example,
						// [{key:a,value:false}] with id a becomes [{key:a,value:true}].
						if ((! (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(achievement, "value", 834174833, true)))) ) {
							global::haxe.lang.Runtime.setField(achievement, "value", 834174833, ((object) (true) ));
							global::haxe.root.globals.context.storage.set_property("player.achievements", ((object) (actualAchievements) ));
						}
						
						return;
					}
					
				}
				
			}
			
			// Reached only when no key matched. The new object has the same key and value fields
			// read above, with value true; for example, id b is appended to the list from the
			// example.
			actualAchievements.push(new global::haxe.lang.DynamicObject(new int[]{5343647, 834174833}, new object[]{achievement_id, true}, new int[]{}, new double[]{}));
			global::haxe.root.globals.context.storage.set_property("player.achievements", ((object) (actualAchievements) ));
		}
		
		
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash) {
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
		
		
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash) {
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
			
			return default(object);
		}
		
	}
}
