/*
 * Sells one map item. It validates args: archipelago_id must be a string, item_id a positive
 * integer, and time is optional. It then looks up the item's definition by its stored type_id and
 * detaches the item from its island when it is an amplifier or habitat. Finally it credits
 * sell_cost and removes the item and adjusts tokens. The island is resolved from the stored item
 * while the item still exists, and the island-specific removal runs before the generic removeItem.
 * The item's type_id drives the defs lookup, the sell Reason and the token change.
 */
using System;
using haxe.lang;
namespace mimevel.commands
{
	public class SellMapItemCommand : haxe.lang.HxObject, haxe.lang.IHxObject, haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public    SellMapItemCommand(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public    SellMapItemCommand()
		{
			global::mimevel.commands.SellMapItemCommand.__hx_ctor_mimevel_commands_SellMapItemCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_SellMapItemCommand(global::mimevel.commands.SellMapItemCommand __hx_this)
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
				// archipelago_id is required and is checked before item_id, so a call missing both
				// reports archipelago_id first.
				if (( ! (global::haxe.root.Reflect.hasField(args, "archipelago_id")) ))
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Отсутствует обязательное поле : archipelago_id", default(string)));
				}
				
				// The value must be a real string; numbers and other types are rejected rather
				// than converted.
				if (( ! ((global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true) is string)) ))
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.archipelago_id: Значение должно быть строкой", default(string)));
				}
				
				if (( ! (global::haxe.root.Reflect.hasField(args, "item_id")) ))
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", default(string)));
				}
				
				object item_id = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				// Integer check as in the other commands: boxed int or uint passes, 4.0 passes the
				// fractional check, and 4.5 or non-numbers throw.
				bool item_id_is_int = ( ( ( item_id is int ) || ( item_id is uint ) ) || global::haxe.lang.Runtime.isInt(item_id) );
				if (( ! (item_id_is_int) ))
				{
					bool item_id_is_number = ( ( item_id is double ) || ( ( item_id is int ) || ( item_id is uint ) ) );
					if (( ! (( item_id_is_number && ( ( global::haxe.lang.Runtime.toDouble(item_id) % 1 ) == 0 ) )) ))
					{
						throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", default(string)));
					}
					
				}
				
				// After the cast to int, 0 and negative IDs are rejected.
				if (( global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ), ((object) (0) )) <= 0 ))
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", default(string)));
				}
				
				// time is optional, but when present it must be numeric and, per the next check,
				// greater than 0.
				if (global::haxe.root.Reflect.hasField(args, "time"))
				{
					object time = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
					bool time_is_number = ( ( time is double ) || ( ( time is int ) || ( time is uint ) ) );
					if (( ! (time_is_number) ))
					{
						throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", default(string)));
					}
					
				}
				
				// Runs only if time is present, so time stays optional but must be positive when given.
				if (( global::haxe.root.Reflect.hasField(args, "time") && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), ((object) (0) )) <= 0 ))
				{
					throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", default(string)));
				}
				
				// type_id is read straight from the stored item and reused for the defs lookup,
				// the sell reason and the token change.
				string map_item_type_id = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ))), ".type_id"), true));
				object map_item1 = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", map_item_type_id})));
				object sellCost = ((object) (global::haxe.lang.Runtime.getField(map_item1, "sell_cost", 29891930, true)) );
				object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) )) ))), true);
				// The island is found with the item_id stored on the item record rather than the
				// args value, and before removeItem runs.
				object island = global::haxe.root.globals.context.map.getIslandByItem(((int) (global::haxe.lang.Runtime.getField_f(item, "item_id", 1602280135, true)) ));
				string map_item_type = ((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(map_item1, "map_item_type", 1179084291, true))) );
				// Only amplifier and habitat items get island-side cleanup, and only the amplifier
				// path receives time; any other map_item_type goes straight to the sale.
				switch (map_item_type)
				{
					case "amplifier":
					{
						global::haxe.root.globals.context.map.islands.removeAmplifier(island, ((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
						break;
					}
					
					
					case "habitat":
					{
						global::haxe.root.globals.context.map.islands.removeHabitat(island, ((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ));
						break;
					}
					
					
					default:
					{
						break;
					}
					
				}
				
				// The full sellCost object is passed to the balance change, with a sell reason
				// built from the item's type_id.
				global::haxe.root.globals.context.player.change_resource_balance(sellCost, true, global::mimevel.modules._Reason.Reason_Impl_.CreateSell(map_item_type_id), default(string), new global::haxe.lang.Null<bool>(true, true));
				// game_balance defaults to 0 when sellCost has no such field, so the effect below
				// is skipped in that case and also for 0 or negative amounts.
				global::haxe.lang.Null<int> game_balance = ( (global::haxe.root.Reflect.hasField(sellCost, "game_balance")) ? (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(sellCost, "game_balance", 1048915087, true))) : (new global::haxe.lang.Null<int>(0, true)) );
				if (( game_balance.@value > 0 ))
				{
					global::haxe.root.globals.context.visualEffect.showGameBalanceTakeEffect(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(sellCost, "game_balance", 1048915087, true)));
				}
				
				// removeItem receives the archipelago_id from args, which is validated only as a
				// string.
				global::haxe.root.globals.context.map.items.removeItem(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "archipelago_id", 1064340661, true)));
				// Tokens are adjusted last, keyed by the item's type_id and the optional time.
				global::haxe.root.globals.context.tokens.changeTokensBySellMapItem(map_item_type_id, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)));
			}
		}
		
		
		/// <summary>
		/// Dynamic member lookup: the execute hash yields a Closure bound to this instance, and any
		/// other hash falls through to the base class.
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
		/// Dynamic call dispatch: dynargs[0] becomes args for execute, and the method returns null;
		/// any other hash is handled by the base class.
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
