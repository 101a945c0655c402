/*
 * Sells one dragon from the map. After validating args, it refuses the sale when storage holds at
 * most one dragon and posts an alert window event instead. Otherwise it credits the sell cost,
 * plays visual effects, grants rewards when the dragon's state_id is at most 1, and removes the
 * dragon. The sell cost and reward set come from the dragon's map_items definition, or from the
 * definition of its random_dragon_type_id when defs list its type under random_dragons_eggs. A
 * single Reason built from the dragon's type_id is shared by the balance change, the reward grant
 * and the dragon count update. Every read of the dragon's stored data happens before remove_dragon
 * and updateDragonCount run last.
 */
using System;
using haxe.lang;
namespace mimevel.commands
{
	public class SellMapDragonCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public static   int NURSERY_ITEM_ID;
		
		static SellMapDragonCommand()
		{
			unchecked
			{
				global::mimevel.commands.SellMapDragonCommand.NURSERY_ITEM_ID = 1;
			}
		}
		public    SellMapDragonCommand(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public    SellMapDragonCommand()
		{
			global::mimevel.commands.SellMapDragonCommand.__hx_ctor_mimevel_commands_SellMapDragonCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_SellMapDragonCommand(global::mimevel.commands.SellMapDragonCommand __hx_this)
		{
		}
		
		
		public virtual   object mimevel_core_ICommand_cast<T_c>()
		{
			unchecked
			{
				return this;
			}
		}
		
		
		public virtual   void execute(object args)
		{
			unchecked
			{
				// item_id is required; validation order and messages match the other sell and
				// reward commands.
				if (( ! (global::haxe.root.Reflect.hasField(args, "item_id")) ))
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
				}
				
				object item_id = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				// Boxed int and uint values, or anything Runtime.isInt accepts, pass; 5.0 also
				// passes the fractional check below, while 5.5 and non-numbers throw.
				bool item_id_is_int = ( ( ( item_id is int ) || ( item_id is uint ) ) || global::haxe.lang.Runtime.isInt(item_id) );
				if (( ! (item_id_is_int) ))
				{
					bool item_id_is_number = ( ( item_id is double ) || ( ( item_id is int ) || ( item_id is uint ) ) );
					if (( ! (( item_id_is_number && ( ( global::haxe.lang.Runtime.toDouble(item_id) % 1 ) == 0 ) )) ))
					{
						throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
					}
					
				}
				
				// The value is cast to int before the comparison, so 0 and negative item IDs
				// throw.
				if (( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ), ((object) (0) )) <= 0 ))
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
				}
				
				// time is optional, but when present it must be a double, int or uint and, per the
				// next check, greater than 0.
				if (global::haxe.root.Reflect.hasField(args, "time"))
				{
					object time = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
					bool time_is_number = ( ( time is double ) || ( ( time is int ) || ( time is uint ) ) );
					if (( ! (time_is_number) ))
					{
						throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
					}
					
				}
				
				// Evaluated only when a time field is present, so time stays optional but must be
				// positive when given.
				if (( global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0 ))
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
				}
				
				// The dragon record is read before the last-dragon check, but its fields are used
				// only after that check passes.
				object dragon = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ))), true);
				// Counts the keys under map.dragons. With 0 or 1 dragons the sale is refused: the
				// only effect is a show_window event whose data holds the alert object and the
				// string alert, and the method returns.
				if (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty("map.dragons", false)).length <= 1)
				{
					object @alert = ((object) (new global::haxe.lang.DynamicObject(new int[]{1595738364}, new object[]{"cant_sell_last_dragon"}, new int[]{}, new double[]{})) );
					object show_window = ((object) (new global::haxe.lang.DynamicObject(new int[]{1236850421, 1505080378}, new object[]{((object) (@alert) ), "alert"}, new int[]{}, new double[]{})) );
					global::haxe.root.globals.context.storage.set_event("show_window", show_window);
					return;
				}
				
				object def_dragon = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true))})));
				object sellCost = default(object);
				object rewardSet = default(object);
				// A random_dragons_eggs entry for the dragon's type redirects pricing and rewards
				// to the map_items definition named by the dragon's own random_dragon_type_id.
				if (( global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"random_dragons_eggs", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true))})) != default(object) ))
				{
					string prerandomDragonTypeID = ((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "random_dragon_type_id", 985393168, true))) );
					sellCost = ((object) (global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", prerandomDragonTypeID}))), "sell_cost", 29891930, true)) );
					rewardSet = ((object) (global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", prerandomDragonTypeID}))), "rewards", 733865508, true)) );
				}
				else
				{
					sellCost = ((object) (global::haxe.lang.Runtime.getField(def_dragon, "sell_cost", 29891930, true)) );
					rewardSet = ((object) (global::haxe.lang.Runtime.getField(def_dragon, "rewards", 733865508, true)) );
				}
				
				// The same reason array is passed to the balance change, the reward grant and
				// updateDragonCount, so all three record the same sale.
				global::haxe.root.Array<object> reason = ((global::haxe.root.Array<object>) (global::mimevel.modules._Reason.Reason_Impl_.CreateSell(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true)))) );
				global::haxe.root.globals.context.player.change_resource_balance(sellCost, true, reason, default(string), new global::haxe.lang.Null<bool>(true, true));
				// The effect uses the game_balance part of sellCost, converted to int, for the
				// sold item_id.
				global::haxe.root.globals.context.visualEffect.showGameBalanceTakeEffect(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(sellCost, "game_balance", 1048915087, true)));
				// Only a dragon with location_id 1 triggers the scan below, which reads the
				// dragons_id list stored on map item 1.
				if (( ((int) (global::haxe.lang.Runtime.getField_f(dragon, "location_id", 54727397, true)) ) == 1 ))
				{
					// hasEggs becomes true at the first other listed dragon whose state_id is 1,
					// and once true it stays true for the rest of the loop.
					bool hasEggs = false;
					global::haxe.root.Array<int> dragons_id = ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (1) ))), ".dragons_id"), true)) ))) );
					int _g = 0;
					while (( _g < dragons_id.length ))
					{
						int dragon_id = dragons_id[_g];
						 ++ _g;
						if (( dragon_id == ((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ) ))
						{
							// The dragon being sold is skipped, so it does not count toward
							// hasEggs.
							continue;
						}
						
						object nursery_dragon = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(((object) (dragon_id) ))), true);
						if (( ! (hasEggs) ))
						{
							// Example: with dragons_id [7, 9] and item 7 sold, 7 is skipped, and
							// hasEggs ends true only if dragon 9 has state_id 1.
							hasEggs = ( ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(nursery_dragon, "state", 67859985, true), "state_id", 1602706569, true)) ) == 1 );
						}
						else
						{
							hasEggs = true;
						}
						
					}
					
					// When no other listed dragon has state_id 1, showEggTakeEffect(1) is played;
					// otherwise no egg effect is shown.
					if (( ! (hasEggs) ))
					{
						global::haxe.root.globals.context.visualEffect.showEggTakeEffect(1);
					}
					
				}
				
				// A state_id of 1 or less grants rewardSet tagged hatch, with the shared reason,
				// and logs an egg for the dragon's type_id.
				if (( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(dragon, "state", 67859985, true), "state_id", 1602706569, true)) )) ), ((object) (1) )) <= 0 ))
				{
					global::haxe.root.globals.context.player.rewards.@add(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), rewardSet, "hatch", reason, new global::haxe.lang.Null<int>(2, true));
					global::haxe.root.globals.context.tracker.logEgg(((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true))) ), true);
				}
				
				// Removal comes after every read of the dragon's stored data, and
				// updateDragonCount follows it with the same reason.
				global::haxe.root.globals.context.map.dragons.remove_dragon(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
				global::haxe.root.globals.context.map.dragons.updateDragonCount(reason);
			}
		}
		
		
		/// <summary>
		/// Dynamic member lookup: the execute hash returns a Closure bound to this instance, and
		/// any other hash goes to the base class.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1275922997:
				{
					return ((global::haxe.lang.Function) (new global::haxe.lang.Closure(this, "execute", 1275922997)) );
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// Dynamic call dispatch: dynargs[0] is passed to execute, and null is returned; any other
		/// hash is handled by the base class.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1275922997:
				{
					object args = ((object) (dynargs[0]) );
					
					this.execute(args);
					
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
