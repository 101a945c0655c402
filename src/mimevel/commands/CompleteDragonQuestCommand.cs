/*
 * Completes the quest tied to a map item. execute checks item_id and an optional time, reads the
 * item, and takes quest_id from the map_items def for the item's type_id. If
 * quests.completed.<quest_id> already exists in storage, it returns before touching anything.
 * Otherwise it sets every dragon listed in the item's dragons_id to null activity at args.time,
 * clears dragons_id, sets wait_for_reward_collect to true, and then completes the quest through
 * context.quest. The class holds no state of its own.
 */
using System;
using haxe.lang;

namespace mimevel.commands
{
	/// <summary>
	/// Field-less command; all data comes from args and globals.context.
	/// </summary>
	public class CompleteDragonQuestCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// Does nothing; with no fields, this matches the default constructor.
		/// </summary>
		public    CompleteDragonQuestCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public    CompleteDragonQuestCommand()
		{
			unchecked
			{
				global::mimevel.commands.CompleteDragonQuestCommand.__hx_ctor_mimevel_commands_CompleteDragonQuestCommand(this);
			}
		}
		
		public static    void __hx_ctor_mimevel_commands_CompleteDragonQuestCommand(global::mimevel.commands.CompleteDragonQuestCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns this instance for any T_c.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		/// <summary>
		/// Exposes only execute by hash; other names go to the base lookup.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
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
		/// Calls execute with dynargs[0] and returns null.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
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

        #region ICommand<object> Members

        public virtual void execute(object args)
        {
            // Every check throws before the item or the quest is read, so bad input changes
            // nothing.
            if (!(global::haxe.root.Reflect.hasField(((object)(args)), "item_id")))
            {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
            }
            bool condition = false;
            object tmp = ((object)(global::haxe.lang.Runtime.getField(((object)(args)), "item_id", 1602280135, true)));
            // For example, 8 passes here at once, 8.0 passes the fallback test below, and 8.25
            // throws.
            condition = (((tmp is global::System.Int32)) || ((tmp is global::System.UInt32)) || (global::haxe.lang.Runtime.isInt(tmp)));
            bool condition1 = ( ! (condition) );
            bool condition2 = false;
            if (condition1)
            {
                bool condition3 = false;
                object tmp1 = ((object)(global::haxe.lang.Runtime.getField(((object)(args)), "item_id", 1602280135, true)));
                condition3 = (((tmp1 is global::System.Double)) || (((tmp1 is global::System.Int32)) || ((tmp1 is global::System.UInt32))));
                bool condition4 = false;
                if (condition3)
                {
                    condition4 = ((global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object)(args)), "item_id", 1602280135, true)) % 1) == 0);
                }
                bool condition5 = ( condition3 && condition4 );
                condition2 = ( ! (condition5) );
            }
            bool condition6 = ( condition1 && condition2 );
            if (condition6)
            {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
            }
            // Reached only with a whole item_id. For example, 0 and negative values throw.
            if (((global::haxe.lang.Runtime.compare(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))), ((int)(0))) <= 0)))
            {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
            }
            // time is optional; it is used only as the time passed to setActivity below.
            bool condition7 = global::haxe.root.Reflect.hasField(((object)(args)), "time");
            bool condition8 = false;
            if (condition7)
            {
                bool condition9 = false;
                object tmp2 = ((object)(global::haxe.lang.Runtime.getField(((object)(args)), "time", 1291635725, true)));
                condition9 = (((tmp2 is global::System.Double)) || (((tmp2 is global::System.Int32)) || ((tmp2 is global::System.UInt32))));
                bool condition10 = ( ! (condition9) );
                condition8 = condition10;
            }
            bool condition11 = ( condition7 && condition8 );
            if (condition11)
            {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
            }
            if ((condition7 && (global::haxe.lang.Runtime.compare(((object)(global::haxe.lang.Runtime.getField(((object)(args)), "time", 1291635725, true))), ((int)(0))) <= 0)))
            {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
            }
            // The whole record at map.items.<item_id> is read because both type_id and dragons_id
            // are needed.
            object item = ((object)(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))))), true)));
            // quest_id comes from map_items.<type_id>.quest_id in the defs and is turned into a
            // string.
            string quest_id = global::haxe.lang.Runtime.toString(((object)(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((object)("map_items")), ((object)(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object)(item)), "type_id", 2027188096, true)))), ((object)("quest_id"))})))));
			global::mimevel.modules.Quest quest = ((global::mimevel.modules.Quest)(global::haxe.root.globals.context.quest) );
			// An existing quests.completed.<quest_id> entry ends the command before any dragon or
			// item field changes.
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.completed.", quest_id)))
			{
				return ;
			}
			// dragons_id is optional here; an item without it has no dragons to update.
			if (global::haxe.root.Reflect.hasField(((object)(item)), "dragons_id"))
			{
				{
					int dragonIndex = 0;
					global::haxe.root.Array<int> dragonIds = ((global::haxe.root.Array<int>)(global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array)(global::haxe.lang.Runtime.getField(((object)(item)), "dragons_id", 2010411770, true))))));
					while (( dragonIndex < dragonIds.length ))
					{
						int dragon_id = ((int)(dragonIds[dragonIndex]) );
						dragonIndex++;
						// Each dragon gets null as its activity at args.time, and the last
						// argument stays at its default.
						global::haxe.root.globals.context.map.dragons.setActivity(((int)(dragon_id) ), null, ((double)(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object)(args)), "time", 1291635725, true)))), default(global::haxe.lang.Null<bool>));
					}
				}
			}


			// dragons_id is set to null whether or not the item had the field.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))))), ".dragons_id"), default(object));
			// The item is flagged as waiting for reward collection before the quest is completed.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))))), ".wait_for_reward_collect"), ((object)(true)));
			// The quest is completed last, after all of the item's fields have been updated.
			global::haxe.root.globals.context.quest.complete_quest(((string)(quest_id)));
		}


        #endregion
    }
}
