/*
 * Finishes clearing an obstacle that was worked by dragons. execute checks archipelago_id, item_id
 * and an optional time, reads the whole item from map.items.<item_id>, and sets the activity of
 * each dragon in its dragons_id list to null at args.time. It then looks up the def for the item's
 * type_id. If the def exists and has build_result, the item is removed and a new item of that
 * result type is added at the same coords and archipelago. Otherwise the def's rewards are queued
 * with kind "remove" and the dragon-obstacle reason, and the item is removed. The dragons are
 * updated before either branch runs.
 */
using System;
using haxe.lang;

namespace mimevel.commands
{
	/// <summary>
	/// Field-less command; all state comes through args and globals.context.
	/// </summary>
	public class CompleteCleanDragonCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// Does nothing; with no fields, this matches the default constructor.
		/// </summary>
		public    CompleteCleanDragonCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public    CompleteCleanDragonCommand()
		{
			unchecked
			{
				global::mimevel.commands.CompleteCleanDragonCommand.__hx_ctor_mimevel_commands_CompleteCleanDragonCommand(this);
			}
		}
		
		public static    void __hx_ctor_mimevel_commands_CompleteCleanDragonCommand(global::mimevel.commands.CompleteCleanDragonCommand __hx_this)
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
            if (!(global::haxe.root.Reflect.hasField(((object)(args)), "archipelago_id")))
            {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Отсутствует обязательное поле : archipelago_id", default(string)));
            }


			// archipelago_id must be a string because both branches pass it to removeItem, and the
			// build_result branch also passes it to addItem.
			if (!(((global::haxe.lang.Runtime.getField(((object)(args)), "archipelago_id", 1064340661, true) is global::System.String))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Значение должно быть строкой", default(string)));
			}


			if (!(global::haxe.root.Reflect.hasField(((object)(args)), "item_id")))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
			}
			bool condition = false;
			object tmp = ((object)(global::haxe.lang.Runtime.getField(((object)(args)), "item_id", 1602280135, true)));
			// For example, 3 passes at once, 3.0 passes the mod-1 test below, and 3.5 throws.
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
			// Runs after the wholeness test. For example, 0 throws and 1 passes.
			if (((global::haxe.lang.Runtime.compare(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))), ((int)(0))) <= 0)))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
			}
			// time is optional. When present it must be a number above 0; it is later passed to
			// setActivity and addItem.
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
			// The whole item record is read because dragons_id, type_id and coords are all needed
			// below.
			object _item = ((object)(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))))), true)));
			int dragonIndex = 0;
			// The list is cast to ints and walked by index from 0 to length - 1.
			global::haxe.root.Array<int> dragonIds = ((global::haxe.root.Array<int>)(global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array)(global::haxe.lang.Runtime.getField(((object)(_item)), "dragons_id", 2010411770, true))))));
			while (( dragonIndex < dragonIds.length ))
			{
				int dragonID = ((int)(dragonIds[dragonIndex]) );
				dragonIndex++;
				// Each dragon gets null as its activity at args.time, and the last argument stays
				// at its default.
				global::haxe.root.globals.context.map.dragons.setActivity(((int)(dragonID) ), null, ((double)(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object)(args)), "time", 1291635725, true)))), default(global::haxe.lang.Null<bool>));
			}
			// The def is looked up by the item's type_id and copied. The test below checks for
			// null first, so a missing def takes the rewards branch.
			object _build = ((object)(global::haxe.root.CopyObject.copyObject<object>(((object)(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((object)("map_items")), ((object)(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object)(_item)), "type_id", 2027188096, true))))})))))));
			// With build_result the item is replaced. Without it, or with no def at all, rewards
			// are paid instead.
			if (( ( ( ! (((object)(_build)) == null) ) && global::haxe.root.Reflect.hasField(((object)(_build)), "build_result") ) ))
			{
				// The old item is removed before addItem, so the new one is placed at the coords
				// the old item held.
				global::haxe.root.globals.context.map.items.removeItem(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))), global::haxe.lang.Runtime.toString(((object)(global::haxe.lang.Runtime.getField(((object)(args)), "archipelago_id", 1064340661, true)))));
				// The new item uses build_result as its type, the old coords, the same archipelago
				// and args.time; the last argument stays at its default.
				global::haxe.root.globals.context.map.items.addItem(global::haxe.lang.Runtime.toString(((object)(global::haxe.lang.Runtime.getField(((object)(_build)), "build_result", 1006797070, true)))), global::haxe.lang.Runtime.getField(((object)(_item)), "coords", 1216652318, true), global::haxe.lang.Runtime.toString(((object)(global::haxe.lang.Runtime.getField(((object)(args)), "archipelago_id", 1064340661, true)))), ((double)(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object)(args)), "time", 1291635725, true)))), default(global::haxe.lang.Null<int>));
			}
			else
			{
				// The rewards are looked up again as map_items.<type_id>.rewards and copied.
				object _build_rewards = ((object)(global::haxe.root.CopyObject.copyObject<object>(((object)(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((object)("map_items")), ((object)(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object)(_item)), "type_id", 2027188096, true)))), ((object)("rewards"))})))))));
				// The rewards are queued with kind "remove", the dragon-obstacle reason for the
				// type and 6 as the last argument, and this happens before the item is removed.
				global::haxe.root.globals.context.player.rewards.@add(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))), ((object)(_build_rewards)), "remove", global::mimevel.modules._Reason.Reason_Impl_.CreateCompleteCleanDragonObstacle(global::haxe.lang.Runtime.toString(((object)(global::haxe.lang.Runtime.getField(((object)(_item)), "type_id", 2027188096, true))))), new global::haxe.lang.Null<int>(6, true));
				global::haxe.root.globals.context.map.items.removeItem(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))), global::haxe.lang.Runtime.toString(((object)(global::haxe.lang.Runtime.getField(((object)(args)), "archipelago_id", 1064340661, true)))));
			}
		}


        #endregion
	}
}
