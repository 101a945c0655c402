/*
 * Switches a farm between empty and planted by writing three linked storage entries: the crop
 * record under map.crops, the crop's id in the type index, and crop_id on the farm item. plantCrop
 * validates the farm and the crop definition, charges the price, then writes. pickCrop checks
 * ripeness, grants rewards, then clears all three entries so the farm can be planted again. Both
 * methods reach shared state only through the global context's storage, definitions, map, market
 * and player.
 */
using System;

namespace mimevel.modules
{
	/// <summary>
	/// Crops grown on farms. A crop is kept under "map.crops.&lt;id&gt;" with its own states and
	/// the farm's item_id; the farm points back to it with "crop_id".
	/// </summary>
	public class Crops : haxe.lang.HxObject
	{
		
		public Crops(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public Crops()
		{
			global::mimevel.modules.Crops.__hx_ctor_mimevel_modules_Crops(this);
		}
		
		
		public static void __hx_ctor_mimevel_modules_Crops(global::mimevel.modules.Crops __hx_this)
		{
		}
		
		
		/// <summary>
		/// Pays the crop's buy_cost and starts it growing on an empty farm. The crop gets a new
		/// item id and enters the type index like any map item.
		/// </summary>
		public virtual void plantCrop(int farmId, string cropTypeId, double time)
		{
			// Every check comes before buy and before any storage write, so a thrown error leaves
			// nothing half planted.
			global::haxe.root.globals.context.map.checkItemExists(farmId);
			object farm = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(farmId)), true);
			string farmTypeId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(farm, "type_id", 2027188096, true));
			object farmDef = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", farmTypeId}));
			if (!string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(farmDef, "map_item_type", 1179084291, true)), "farm"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Not a farm: ", global::haxe.lang.Runtime.toString(farmId)), "not_a_farm"));
			}
			
			// A farm counts as occupied only when crop_id is present and not null. pickCrop writes
			// null instead of removing the field, so both cases must read as empty.
			if (global::haxe.root.Reflect.hasField(farm, "crop_id") && global::haxe.lang.Runtime.getField(farm, "crop_id", 1564920426, true) != null)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Farm is not empty: ", global::haxe.lang.Runtime.toString(farmId)), "farm_not_empty"));
			}
			
			object cropDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", cropTypeId})));
			// The definition must have states, because the first state sets the crop's timing
			// below.
			if (cropDef == null || !global::haxe.root.Reflect.hasField(cropDef, "states"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Unknown crop type: ", cropTypeId), "unknown_crop"));
			}
			
			if (global::haxe.root.Reflect.hasField(cropDef, "buy_cost"))
			{
				// Without buy_cost, the crop is planted without any purchase.
				global::haxe.root.globals.context.market.buy(cropTypeId, global::haxe.lang.Runtime.getField(cropDef, "buy_cost", 1017346342, true), global::mimevel.modules._Reason.Reason_Impl_.CreatePlant(cropTypeId, farmTypeId), default(global::haxe.lang.Null<bool>));
			}
			
			// The new id is taken after payment, so a purchase that throws uses up no id.
			int cropId = global::haxe.root.globals.context.map.items.increment_item_id();
			object firstState = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(cropDef, "states", 100391234, true)) ))) )[0];
			// A first state without duration gives 0, and the expiry below is then stored as 0
			// rather than time + 0.
			double duration = global::haxe.root.Reflect.hasField(firstState, "duration") ? global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(firstState, "duration", 344854356, true)) : ((double) (0) );
			// The state holds state_expires_date, the planting time and state_id 0, matched by the
			// hashes pickCrop reads. For time 1000 and duration 60, the expiry is 1060.
			object state = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{348294151, 486160665, 1602706569}, new double[]{(duration == 0) ? 0 : (time + duration), time, 0});
			// The crop record keeps the state and type_id, plus the farm id and its own id as
			// numbers.
			object crop = new global::haxe.lang.DynamicObject(new int[]{67859985, 2027188096}, new object[]{state, cropTypeId}, new int[]{1177429508, 1602280135}, new double[]{((double) (farmId) ), ((double) (cropId) )});
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("map.crops.", global::haxe.lang.Runtime.toString(cropId)), crop);
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.item_type_index.", cropTypeId), "."), global::haxe.lang.Runtime.toString(cropId)), true);
			// The farm's crop_id is written last, linking the farm to the record stored above.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(farmId)), ".crop_id"), cropId);
		}
		
		
		/// <summary>
		/// Harvests the farm's crop once it reached its last state: grants the crop's
		/// rewards.pick_crop, then removes the crop and empties the farm.
		/// </summary>
		public virtual void pickCrop(int farmId, double time)
		{
			object farm = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(farmId)), true);
			// A null crop_id counts as no crop, the same as a missing field.
			if (!global::haxe.root.Reflect.hasField(farm, "crop_id") || global::haxe.lang.Runtime.getField(farm, "crop_id", 1564920426, true) == null)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("No crop on farm ", global::haxe.lang.Runtime.toString(farmId)), "no_crop"));
			}
			
			int cropId = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(farm, "crop_id", 1564920426, true));
			object crop = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.crops.", global::haxe.lang.Runtime.toString(cropId)), true);
			string cropTypeId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(crop, "type_id", 2027188096, true));
			object cropDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", cropTypeId})));
			// lastState is the index of the final state. A crop already in that state can be
			// picked at any time.
			int lastState = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(cropDef, "states", 100391234, true)) ))) ).length - 1;
			object state = global::haxe.lang.Runtime.getField(crop, "state", 67859985, true);
			int stateId = ((int) (global::haxe.lang.Runtime.getField_f(state, "state_id", 1602706569, true)) );
			// A missing expiry reads as 0, which the check below treats as never expiring. With
			// lastState 2, stateId 1 and expiry 1060, picking at time 1000 throws crop_not_ready,
			// while picking at 1060 or later goes on.
			double expires = global::haxe.root.Reflect.hasField(state, "state_expires_date") ? global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(state, "state_expires_date", 348294151, true)) : ((double) (0) );
			// A growing crop whose time is over counts as ripe.
			if (stateId < lastState && (expires == 0 || expires > time))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Crop is not ripe: ", global::haxe.lang.Runtime.toString(cropId)), "crop_not_ready"));
			}
			
			string farmTypeId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(farm, "type_id", 2027188096, true));
			// Rewards are granted before anything is removed, under the pick_crop key of the crop
			// definition's rewards and with the farm id.
			global::haxe.root.globals.context.player.rewards.add(farmId, global::haxe.lang.Runtime.getField(cropDef, "rewards", 733865508, true), "pick_crop", global::mimevel.modules._Reason.Reason_Impl_.CreatePickCrop(cropTypeId, farmTypeId), default(global::haxe.lang.Null<int>));
			// Reverses plantCrop's writes: the crop leaves the type index, its record becomes
			// null, and the farm's crop_id becomes null, which plantCrop reads as an empty farm.
			global::haxe.root.globals.context.map.items.removeFromTypeIndex(cropId, cropTypeId);
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("map.crops.", global::haxe.lang.Runtime.toString(cropId)), null);
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(farmId)), ".crop_id"), null);
		}
		
	}
}
