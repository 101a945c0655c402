/*
 * Finishes building a map item. execute checks item_id and an optional time, advances the item's
 * state_id by one at args.time, and marks the item built. It then runs extra handling chosen by
 * the map_item_type that the defs give for the item's type_id. Amplifiers and habitats are
 * registered on the island that holds the item, a forge moves deferred forge items, and every
 * other type skips this step. Last, the type's rewards from the defs are queued through
 * player.rewards with the complete-build reason. The class holds no state; all reads and writes go
 * through globals.context.
 */
using System;
using haxe.lang;

namespace mimevel.commands
{
	/// <summary>
	/// Field-less command; every value it uses comes from args or globals.context.
	/// </summary>
	public class CompleteBuildCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// Does nothing; with no fields to set, this matches the default constructor.
		/// </summary>
		public    CompleteBuildCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public    CompleteBuildCommand()
		{
			unchecked
			{
				global::mimevel.commands.CompleteBuildCommand.__hx_ctor_mimevel_commands_CompleteBuildCommand(this);
			}
		}
		
		public static    void __hx_ctor_mimevel_commands_CompleteBuildCommand(global::mimevel.commands.CompleteBuildCommand __hx_this)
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
		/// Only execute is exposed by hash here; any other name falls through to the base lookup.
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
		/// Calls execute with the first dynamic argument and returns null, because execute is void.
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
            
            // Checks run in the order item_id presence, wholeness, positivity, then time. The
            // first failure throws before any storage access.
            if (!(global::haxe.root.Reflect.hasField(((object)(args)), "item_id")))
            {
                throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
            }
			bool condition = false;
			object tmp = ((object)(global::haxe.lang.Runtime.getField(((object)(args)), "item_id", 1602280135, true)));
			// A value already stored as an integer passes here at once; for example, 7 passes.
			condition = (((tmp is global::System.Int32)) || ((tmp is global::System.UInt32)) || (global::haxe.lang.Runtime.isInt(tmp)));
			bool condition1 = ( ! (condition) );
			bool condition2 = false;
			// Other numbers get a second chance: 7.0 passes the mod-1 test, while 7.5 or a string
			// throws below.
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
			// Reached only with a whole item_id. For example, 0 and -4 throw here.
			if (((global::haxe.lang.Runtime.compare(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))), ((int)(0))) <= 0)))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
			}
			// time is checked only when present. When present it must be a number above 0.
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
			// The current state record is read only for its state_id; it is not written back here.
			object new_map_state = ((object)(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))))), ".state"), true)));
			// The item moves to state_id + 1 at args.time; for example, a stored state_id of 2
			// becomes 3. The last three optional arguments stay at their defaults.
			global::haxe.root.globals.context.map.changeMapItemState(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))), ((int)(((int)(global::haxe.lang.Runtime.getField_f(((object)(new_map_state)), "state_id", 1602706569, true))) + 1)), ((double)(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object)(args)), "time", 1291635725, true)))), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
			// map.items.<item_id>.built is set to true after the state change.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))))), ".built"), ((object)(true)));
			// type_id is the key into the map_items defs, used both for the switch below and for
			// the rewards lookup.
			string itemTypeID = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))))), ".type_id"), true));
			// The map_item_type from the defs is copied and turned into a string, and that string
			// picks the branch below.
			string columnType = global::haxe.lang.Runtime.toString(global::haxe.root.CopyObject.copyObject<object>(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((object)("map_items")), ((object)(itemTypeID)), ((object)("map_item_type"))})))));
			{
				string field = global::haxe.lang.Runtime.toString(((object)(columnType)));
				switch (field)
				{
					case "amplifier":
					{
						// The island that holds the item is looked up first, so the amplifier is
						// added to it together with args.time.
						object isIsland = ((object)(global::haxe.root.globals.context.map.getIslandByItem(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))))));
						global::haxe.root.globals.context.map.islands.addAmplifier(((object)(isIsland)), ((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))), ((double)(global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(((object)(args)), "time", 1291635725, true)))));
						break;
					}
					
					
					case "forge":
					{
						// A forge needs no item data; only the player's deferred forge items are
						// moved.
						global::haxe.root.globals.context.player.itemsStorage.moveDeferredForgeItems();
						break;
					}
					
					
					case "habitat":
					{
						// A habitat is also registered on its island, but no time is passed.
						object isIsland1 = ((object)(global::haxe.root.globals.context.map.getIslandByItem(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))))));
						global::haxe.root.globals.context.map.islands.addHabitat(((object)(isIsland1)), ((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))));
						break;
					}
					
					
					default:
					{
						break;
					}
					
				}
			}
			// The rewards def for this item type is copied before being handed to player.rewards.
			object build = ((object)(global::haxe.root.CopyObject.copyObject<object>(((object)(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((object)("map_items")), ((object)(itemTypeID)), ((object)("rewards"))})))))));
			// The reward is queued under the item id with kind "build", the complete-build reason
			// for the type, and 2 as the final argument.
			global::haxe.root.globals.context.player.rewards.@add(((int)(global::haxe.lang.Runtime.getField_f(((object)(args)), "item_id", 1602280135, true))), ((object)(build)), "build", global::mimevel.modules._Reason.Reason_Impl_.CreateCompleteBuild(((string)(itemTypeID))), new global::haxe.lang.Null<int>(2, true));
		}


        #endregion
	}
}
