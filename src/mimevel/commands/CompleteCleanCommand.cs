/*
 * Completes the clearing of an obstacle item. execute checks archipelago_id, item_id and an
 * optional time. It looks up the item's type_id in storage and its def under map_items, and throws
 * if that def is missing. It then queues the def's rewards with kind "remove" and the
 * clean-obstacle reason, removes the item from the given archipelago, and sets a publish event
 * that carries the type and clear_obstacle. Rewards are queued before the item is removed, and the
 * event is set last.
 */
using System;
using haxe.lang;

namespace mimevel.commands
{
	/// <summary>
	/// Field-less command; one instance can serve many calls.
	/// </summary>
	public class CompleteCleanCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// Does nothing; with no fields, this matches the default constructor.
		/// </summary>
		public    CompleteCleanCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public    CompleteCleanCommand()
		{
			unchecked
			{
				global::mimevel.commands.CompleteCleanCommand.__hx_ctor_mimevel_commands_CompleteCleanCommand(this);
			}
		}
		
		public static    void __hx_ctor_mimevel_commands_CompleteCleanCommand(global::mimevel.commands.CompleteCleanCommand __hx_this)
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

        /// <summary>
        /// Checks run for archipelago_id, then item_id, then time. The first failure throws, and
        /// nothing after it runs.
        /// </summary>
        public virtual void execute(object args)
        {
            if (!(global::haxe.root.Reflect.hasField(((object)(args)), "archipelago_id")))
            {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Отсутствует обязательное поле : archipelago_id", default(string)));
            }
            // archipelago_id must be a string because it is passed to removeItem as the
            // archipelago.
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
            // For example, 12 passes here, 12.0 passes the fallback test below, and 12.3 throws.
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
            // time is optional. When present it must be a number above 0, but execute does not use
            // it after these checks.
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
            // For example, item 42 reads map.items.42.type_id.
            string itemTypeID = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))))), ".type_id"), true));
            // The whole map_items.<type_id> def is copied, so both the null test and the rewards
            // read below use this copy.
            object _build = ((object)(global::haxe.root.CopyObject.copyObject<object>(((object)(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[] { ((object)("map_items")), ((object)(itemTypeID)) })))))));
            // A missing def stops the command with an error naming the item id and the type id,
            // before any reward is queued or the item is removed.
            if (((object)(_build)) == null)
            {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Ссылка на несуществующий деф [", global::haxe.lang.Runtime.toString(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))))), ":{"), itemTypeID), "}]"), default(string)));
            }
            // Only the def's rewards field is passed on, with kind "remove", the clean-obstacle
            // reason and no final argument.
            global::haxe.root.globals.context.player.rewards.@add(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))), ((object)(global::haxe.lang.Runtime.getField(((object)(_build)), "rewards", 733865508, true))), "remove", global::mimevel.modules._Reason.Reason_Impl_.CreateCompleteCleanObstacle(((string)(itemTypeID))), default(global::haxe.lang.Null<int>));
            // removeItem uses args.archipelago_id to locate the item.
            global::haxe.root.globals.context.map.items.removeItem(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))), global::haxe.lang.Runtime.toString(((object)(global::haxe.lang.Runtime.getField(((object)(args)), "archipelago_id", 1064340661, true)))));
            // The publish event holds itemTypeID and the string clear_obstacle in two fields, with
            // no numeric fields.
            global::haxe.root.globals.context.storage.set_event("publish", ((object)(new global::haxe.lang.DynamicObject(new int[] { 1836776262, 2090667972 }, new object[] { ((object)(itemTypeID)), ((object)("clear_obstacle")) }, new int[] { }, new double[] { }))));
        }


        #endregion
	}
}
