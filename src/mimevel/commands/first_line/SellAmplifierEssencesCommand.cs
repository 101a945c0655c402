/*
 * Sells the collect reward of a map item whose state_id is 3. For each resource listed under
 * rewards.collect.resources in its def, it computes a sell cost, applies it to the player's
 * balance and adds it to a running total. The item comes from map.items.<id> in storage, and its
 * def from map_items/<type_id>. After the loop, one visual effect shows the total and the item
 * moves to state 2 at the args time. The validation, state and def checks all throw before any
 * balance change.
 */
using System;
namespace mimevel.commands.first_line
{
	public class SellAmplifierEssencesCommand : global::haxe.lang.HxObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		public SellAmplifierEssencesCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public SellAmplifierEssencesCommand()
		{
			global::mimevel.commands.first_line.SellAmplifierEssencesCommand.__hx_ctor_mimevel_commands_first_line_SellAmplifierEssencesCommand(this);
		}
		
		public static void __hx_ctor_mimevel_commands_first_line_SellAmplifierEssencesCommand(global::mimevel.commands.first_line.SellAmplifierEssencesCommand __hx_this)
		{
		}
		
		
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		public virtual void execute(object args)
		{
			if (( ! (((bool) (global::haxe.root.Reflect.hasField(args, "item_id")) )) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Отсутствует обязательное поле : item_id", null));
			}
			
			object itemIdValue = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
			bool itemIdIsInt = ( ( ( itemIdValue is int ) || ( itemIdValue is uint ) ) || global::haxe.lang.Runtime.isInt(itemIdValue) );
			bool itemIdNotWhole = false;
			if (( ! (itemIdIsInt) )) {
				object itemIdNumber = global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true);
				bool itemIdIsNumber = ( ( itemIdNumber is double ) || ( ( itemIdNumber is int ) || ( itemIdNumber is uint ) ) );
				bool itemIdIsWhole = false;
				if (itemIdIsNumber) {
					itemIdIsWhole = ( ( global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "item_id", 1602280135, true)) % 1 ) == 0 );
				}
				itemIdNotWhole = ( ! (( itemIdIsNumber && itemIdIsWhole )) );
			}
			if (( ( ! (itemIdIsInt) ) && itemIdNotWhole )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть целым", null));
			}
			
			if ((global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), ((int) (0) )) <= 0)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.item_id: Значение должно быть больше 0", null));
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
			
			// The whole item object is read here, and its state and type_id both come from it.
			object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ))), true);
			// Only state_id 3 is accepted. Any other value throws, with the current state_id in
			// the message, before the def lookup.
			if ((((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(item, "state", 67859985, true), "state_id", 1602706569, true)) ) != 3)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Усилитель не готов к сбору (state_id=", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(item, "state", 67859985, true), "state_id", 1602706569, true)) ))), ")"), null));
			}
			
			// The def is found by the item's type_id and goes through copyObject before its
			// rewards are read.
			object @defItem = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))})));
			// Both rewards and rewards.collect must exist, or this throws and names the type. The
			// short-circuit keeps the collect test from running on a def with no rewards.
			if (( (! (global::haxe.root.Reflect.hasField(@defItem, "rewards"))) || (! (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(@defItem, "rewards", 733865508, true), "collect"))) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("В дефе типа ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))), " не указана награда за сбор"), null));
			}
			
			// Starts as an empty object and collects every per-resource cost for the effect shown
			// at the end.
			object totalResources = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			object resources = global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(@defItem, "rewards", 733865508, true), "collect"), "resources", 967890917, true);
			{
				int index = 0;
				// Resource names are walked in orderedKeys order. An empty resources object makes
				// no sales and leaves the total empty.
				global::haxe.root.Array<object> resourceTypes = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(resources);
				while (( (index < resourceTypes.length) )) {
					string resourceType = global::haxe.lang.Runtime.toString(resourceTypes[index]);
					 ++index;
					int amount = global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(resources, resourceType));
					// The cost is computed for one resource from its amount, with the third
					// argument left null.
					object cost = global::haxe.root.globals.context.player.resources.calculateOneResourceSellCost(resourceType, amount, default(global::haxe.lang.Null<int>));
					// Each sale carries a reason naming the item type and the resource, so a def
					// with two resources makes two balance calls.
					global::haxe.root.globals.context.player.change_resource_balance(cost, true, global::mimevel.modules._Reason.Reason_Impl_.createSellEssences(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)), resourceType), null, new global::haxe.lang.Null<bool>(true, true));
					// For example, resources a:10 and b:5 give costA and costB, and the total
					// becomes add(add({}, costA), costB).
					totalResources = ResourcesTools.@add(totalResources, cost);
				}
				
			}
			
			// The effect is shown on the item id with the summed total, after every sale has run.
			global::haxe.root.globals.context.visualEffect.showResourceEffects(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), totalResources, 8);
			// The state change to 2 comes only after the loop, so a throw during a sale leaves the
			// item in state 3.
			global::haxe.root.globals.context.map.changeMapItemState(((int) (global::haxe.lang.Runtime.getField_f(args, "item_id", 1602280135, true)) ), 2, global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
		}
		
		
		/// <summary>
		/// Returns execute bound to this for its hash; other hashes use the base lookup.
		/// </summary>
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
		
		
		/// <summary>
		/// Runs execute with the first dynamic argument and returns null; other hashes go to the
		/// base.
		/// </summary>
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
