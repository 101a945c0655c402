/*
 * Runs a forge building's craft cycle and stores the amulets and armors it produces, working
 * entirely through the shared globals.context storage, defs, market, map and tracker. startCraft
 * checks the forge state and the item definition, charges the craft cost, records {item_type,
 * type_id} under map.items.<id>.craft, and moves the forge to state 3 for a computed duration.
 * completeCraft later reads that record, places the item in forge_storage.items through
 * createForgeItem, and returns the forge to state 2. Stored item ids come from a counter in
 * forge_storage.last_item_id, and storage capacity is summed over all forge map items. Selling
 * removes an item through the dragons' armors module and credits its sell cost, including the cost
 * of amulets socketed in armor slots.
 */
using System;
using System.Collections.Generic;
using mimevel;
using mimevel.modules._Reason;
using mimevel.modules;



namespace mimevel.modules
{
	public class ForgeModule : global::haxe.lang.HxObject
	{
		public    ForgeModule(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public    ForgeModule()
		{
			global::mimevel.modules.ForgeModule.__hx_ctor_mimevel_modules_ForgeModule(this);
		}
		
		
		public static    void __hx_ctor_mimevel_modules_ForgeModule(global::mimevel.modules.ForgeModule __hx_this)
		{
		}
		
		
		/// <summary>
		/// Every check runs before any side effect. The forge's state_id must be 2, and no upgrade
		/// with a nonzero upgrade_expires_date may be present. The forge definition must have
		/// map_item_type "forge", and the item must exist, be craftable and be unlocked at the
		/// player's level. Only after all of these pass is the market purchase made, the craft
		/// record written and state 3 set.
		/// </summary>
		public virtual    void startCraft(int forgeId, string itemType, string typeId, bool buyForRealBalance, double time)
		{
			// Instance data for the forge comes from storage under map.items.<forgeId>. Its static
			// definition is looked up below by its type_id.
			object forge = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (forgeId) ))), true);
			if (( ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(forge, "state", 67859985, true), "state_id", 1602706569, true)) ) != 2 )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Кузница не готова к крафту, state_id=", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(forge, "state", 67859985, true), "state_id", 1602706569, true)) )) ))), ((string) (null) )));
			}
			
			// An upgrade object on its own does not block crafting; only one whose
			// upgrade_expires_date is nonzero does.
			if (( ( global::haxe.lang.Runtime.getField(forge, "upgrade", 1664201884, true) != null ) && ( global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(forge, "upgrade", 1664201884, true), "upgrade_expires_date", 1680462492, true) != 0 ) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Кузница находится в состоянии апгрейда", ((string) (null) )));
			}
			
			// The definition is found under the path ["map_items", type_id] taken from the stored
			// forge.
			object forgeDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(forge, "type_id", 2027188096, true))})));
			if (( ! (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(forgeDef, "map_item_type", 1179084291, true)), "forge")) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Нельзя крафтить доспехи в неподходящем здании (map_item_type = ${forgeDef.map_item_type})", ((string) (null) )));
			}
			
			object itemDef = null;
			// itemType selects the defs branch: "amulet" reads amulets.<typeId> and "armor" reads
			// armor.<typeId>. Any other string leaves itemDef null and reaches the
			// nonexistent-item error below.
			switch (( (global::haxe.lang.Runtime.eq((object) (itemType), (object) ("amulet"))) ? (0) : (( (global::haxe.lang.Runtime.eq((object) (itemType), (object) ("armor"))) ? (1) : (-1) )) )) {
				case 0:
				{
					itemDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"amulets", typeId})));
					break;
				}


				
				
				case 1:
				{
					itemDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"armor", typeId})));
					break;
				}


				
				
				default:
				{
					break;
				}
				
			}

			
			if (((itemDef) == null)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Несуществующий предмет ", itemType), " - "), typeId), ((string) (null) )));
			}
			
			// A definition with craftable false is accepted only when itemType is "armor" and
			// storage has craftable_armors.<typeId>. Amulets with craftable false are always
			// rejected.
			if (! (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(itemDef, "craftable", 549384762, true)))) {
				if (( ( ! (global::System.String.Equals(itemType, "armor")) ) || ( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("craftable_armors.", typeId))) ) )) {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Пердмет запрещен к крафту (craftable=false)", ((string) (null) )));
				}
				
			}
			
			// The level check applies only when the definition has unlock_level. A player with no
			// player.level in storage counts as level 0, so any positive unlock_level rejects
			// them.
			if (global::haxe.root.Reflect.hasField(itemDef, "unlock_level")) {
				if (( global::haxe.lang.Runtime.compare(((object) (( (global::haxe.root.globals.context.storage.has_property("player.level")) ) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) )), global::haxe.lang.Runtime.getField(itemDef, "unlock_level", 1886087817, true)) < 0 )) {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Предмет не доступен игроку с уровнем ", global::haxe.lang.Runtime.toString(((object) (( (global::haxe.root.globals.context.storage.has_property("player.level")) ) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) )))), ". Требуемый уровень игрока "), global::haxe.lang.Runtime.toString(global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(itemDef, "unlock_level", 1886087817, true)).toDynamic())), ((string) (null) )));
				}
				
			}
			
			// The cost is charged before the craft record and the state change are written.
			// buyForRealBalance reaches the market as a nullable flag that always has a value.
			global::haxe.root.globals.context.market.buy(typeId, global::haxe.lang.Runtime.getField(itemDef, "craft_cost", 1613980044, true), global::mimevel.modules._Reason.Reason_Impl_.createCraftForgeItem(typeId, itemType), new global::haxe.lang.Null<bool>(buyForRealBalance, true));
			// completeCraft reads this {item_type, type_id} record back to create the stored item.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (forgeId) ))), ".craft"), new global::haxe.lang.DynamicObject(new int[]{1826096294, 2027188096}, new object[]{itemType, typeId}, new int[]{}, new double[]{}));
			int duration = ((int) (global::haxe.lang.Runtime.getField_f(itemDef, "craft_duration", 415809043, true)) );
			// A forge definition without craft_duration_modifier uses 1.0, which leaves the item's
			// craft_duration unchanged.
			global::haxe.lang.Null<double> modifier = (global::haxe.root.Reflect.hasField(forgeDef, "craft_duration_modifier")) ? (global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.lang.Runtime.getField(forgeDef, "craft_duration_modifier", 1997814339, true))) : (new global::haxe.lang.Null<double>(1.0, true));
			
			// The duration passed is craft_duration times the modifier, truncated to int. For
			// example, 100 * 0.75 gives 75, and 10 * 0.33 = 3.3 gives 3.
			global::haxe.root.globals.context.map.changeMapItemState(forgeId, 3, time, new global::haxe.lang.Null<double>(-1.0, true), new global::haxe.lang.Null<double>(((int) ((duration * modifier.value)) ), true), default(global::haxe.lang.Null<bool>));
			// The log carries the definition's craft_cost together with the item identity.
			global::haxe.root.Array<object> log = global::mimevel.modules._Reason.Reason_Impl_.createServerLogicCraftForgeItem(typeId, itemType, global::haxe.lang.Runtime.getField(itemDef, "craft_cost", 1613980044, true));
			global::haxe.root.globals.context.tracker.simpleLogEvent(1, log);
		}
		
		
		/// <summary>
		/// Requires forge state_id 4 and a craft record. The item is created first, with the
		/// capacity check on because checkCapacity is passed without a value. If storage is full,
		/// that call throws before the record is cleared or the state changes, so the same craft
		/// can be completed later.
		/// </summary>
		public virtual    void completeCraft(int forgeId, double time)
		{
			object forge = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (forgeId) ))), true);
			if (( ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(forge, "state", 67859985, true), "state_id", 1602706569, true)) ) != 4 )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Невозможно завершить крафт: кузница не готова, state_id=", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(forge, "state", 67859985, true), "state_id", 1602706569, true)) )) ))), ((string) (null) )));
			}
			
			if (! (global::haxe.root.Reflect.hasField(forge, "craft"))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Невозможно завершить крафт: в кузнице отсуствует информация о крафте", ((string) (null) )));
			}
			
			object craft = global::haxe.lang.Runtime.getField(forge, "craft", 1280292000, true);
			this.createForgeItem(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(craft, "item_type", 1826096294, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(craft, "type_id", 2027188096, true)), default(global::haxe.lang.Null<bool>));
			// The record is cleared only after the item exists in forge storage.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(((object) (forgeId) ))), ".craft"), null); 
			// Puts the forge back into state 2, the state that startCraft accepts for the next
			// craft.
			global::haxe.root.globals.context.map.changeMapItemState(forgeId, 2, time, default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
			global::haxe.root.globals.context.visualEffect.showArmorTakeEffect(forgeId);
		}
		
		
		/// <summary>
		/// True when the map has any item of type "forge". hasFreeStorageSpace starts with the same
		/// test.
		/// </summary>
		public    bool hasForge()
		{
			return global::haxe.root.globals.context.map.items.hasMapItemOfType("forge");
		}
		
		
		/// <summary>
		/// Returns false when there is no forge. Returns true when forge_storage.items does not
		/// exist yet, without consulting capacity. Otherwise it compares the number of stored keys
		/// with getStorageCapacity: 3 items with capacity 5 give true, and 5 with 5 give false.
		/// </summary>
		public virtual    bool hasFreeStorageSpace()
		{
			if (( ! (global::haxe.root.globals.context.map.items.hasMapItemOfType("forge")) )) {
				return false;
			}
			
			if (( ! (global::haxe.root.globals.context.storage.has_property("forge_storage.items")) )) {
				return true;
			}
			
			return global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty("forge_storage.items", false)).length < this.getStorageCapacity();
		}
		
		
		/// <summary>
		/// Sums the capacity field over every map item whose definition has map_item_type "forge".
		/// Forges with capacities 4 and 6 give 10, and no forges give 0. Each map item's definition
		/// is looked up again on every call.
		/// </summary>
		public virtual    int getStorageCapacity()
		{
			int result = 0;
			object mapItems = global::haxe.root.globals.context.storage.getProperty("map.items", false);
			{
				int i = 0;
				global::haxe.root.Array<object> ids = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(mapItems);
				while (( i < ids.length )) {
					string id = global::haxe.lang.Runtime.toString(ids[i]);
					++i;
					string typeId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(mapItems, id), "type_id", 2027188096, true));
					object defItem = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", typeId}));
					if (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(defItem, "map_item_type", 1179084291, true)), "forge")) {
						result += ((int) (global::haxe.lang.Runtime.getField_f(defItem, "capacity", 1136329018, true)) );
					}
					
				}
				
			}
			
			return result;
		}
		
		
		/// <summary>
		/// A checkCapacity with no value counts as true. count is the number of keys in
		/// forge_storage.items, or 0 if that branch is absent. With checking on, count &gt;=
		/// capacity throws, so a capacity of 0 rejects every item. On success the entry {item_type,
		/// type_id, item_id} is written under forge_storage.items.&lt;id&gt;, and the id is
		/// returned.
		/// </summary>
		public virtual    int createForgeItem(string itemType, string typeId, global::haxe.lang.Null<bool> checkCapacity)
		{
			bool checkCapacity1 = ( (( ! (checkCapacity.hasValue) )) ? (true) : (checkCapacity.value) );
			int count = ( (global::haxe.root.globals.context.storage.has_property("forge_storage.items")) ? (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty("forge_storage.items", false)).length) : (0) );
			int capacity = this.getStorageCapacity();
			if (( (checkCapacity1) && ((count >= capacity)) )) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Нет места для нового предмета в кузницах (макс. вместимость: ", global::haxe.lang.Runtime.toString(((object) (capacity) ))), ")"), ((string) (null) )));
			}
			
			// Taking the id only after the capacity check means a rejected call does not advance
			// the counter.
			int itemId = this.getNextStorageItemId();
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(((object) (itemId) ))), new global::haxe.lang.DynamicObject(new int[]{1826096294, 2027188096}, new object[]{itemType, typeId}, new int[]{1602280135}, new double[]{((double) (itemId) )}));
			return itemId;
		}
		
		/// <summary>
		/// Looks up the stored item and lets sellAmulet or sellArmor remove it and compute the
		/// cost. It then logs the sale and credits the cost through change_resource_balance. For
		/// armor it also records the item's level and builds a per-amulet breakdown of the socketed
		/// slots, logging one auto-sell event per slot.
		/// </summary>
		public virtual    void sellForgeItem(int itemId, double time)
		{
			object forgeItem = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(((object) (itemId) ))), true);
			object cost = null;
			object dragonAmuletsCost = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			// Stays 0 for amulets; the armor branch overwrites it with the item's level field.
			global::haxe.lang.Null<int> level = new global::haxe.lang.Null<int>(0, true);
			switch (( global::haxe.lang.Runtime.eq((object) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(forgeItem, "item_type", 1826096294, true))), (object) ("amulet")) ? 0 : (global::haxe.lang.Runtime.eq((object) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(forgeItem, "item_type", 1826096294, true))), (object) ("armor")) ? 1 : -1) )) {
				case 0:
				{
					cost = this.sellAmulet(forgeItem);
					break;
				}


				
				
				case 1:
				{
					// The cost returned by sellArmor already includes the slot amulets' prices.
					// The loop below only builds the per-amulet breakdown for logging.
					cost = this.sellArmor(forgeItem, time);
					level = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(forgeItem, "level", 1919096196, true));
					if (global::haxe.root.Reflect.hasField(forgeItem, "slots")) {
						object slots = global::haxe.lang.Runtime.getField(forgeItem, "slots", 2127323317, true);
						global::haxe.root.Array<object> slotList = new global::haxe.root.Array<object>(new object[]{});
						{
							int i = 0;
							global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(slots);
							while (( i < keys.length )) {
								string k = global::haxe.lang.Runtime.toString(keys[i]);
								++i;
								// Slots are visited in orderedKeys order, and only the slot values
								// are kept.
								slotList.push(global::haxe.root.Reflect.field(slots, k));
							}
							
						}

						
						int j = 0;
						while (( j < slotList.length )) {
							object slot = slotList[j];
							++j;
							// The breakdown is keyed by amulet type_id. Two slots holding the same
							// amulet type share one entry with the unit sell_cost, while each slot
							// still logs its own event.
							global::haxe.root.Reflect.setField(dragonAmuletsCost, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(slot, "type_id", 2027188096, true)), global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"amulets", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(slot, "type_id", 2027188096, true))}))), "sell_cost", 29891930, true));
							global::haxe.root.Array<object> autosellAmuletLog = global::mimevel.modules._Reason.Reason_Impl_.createAutoSellAmulet(itemId, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(slot, "type_id", 2027188096, true)), global::haxe.root.Reflect.field(dragonAmuletsCost, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(slot, "type_id", 2027188096, true))), level);
							global::haxe.root.globals.context.tracker.simpleLogEvent(- 1, autosellAmuletLog);
						}
						
					}
					
					break;
				}


				
				
				default:
				{
					break;
				}
				
			}

			
			global::haxe.root.Array<object> log = global::mimevel.modules._Reason.Reason_Impl_.createSellForgeItem(itemId, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(forgeItem, "type_id", 2027188096, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(forgeItem, "item_type", 1826096294, true)), cost, dragonAmuletsCost, level);
			global::haxe.root.globals.context.tracker.simpleLogEvent(- 1, log); 
			// The credit comes last, after the item is removed inside sellAmulet or sellArmor and
			// after the sale is logged.
			global::haxe.root.globals.context.player.change_resource_balance(cost, true, null, null, new global::haxe.lang.Null<bool>(true, true));
		}
		
		
		/// <summary>
		/// Reads armor.&lt;type_id&gt;.sell_cost and throws if it is missing, before anything is
		/// removed. It then removes the armor through the dragons' armors module. Each socketed
		/// amulet's sell_cost is added to the total with ResourcesTools.add, so the slot amulets
		/// are paid out together with the armor.
		/// </summary>
		public virtual    object sellArmor(object item, double time)
		{
			object cost = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"armor", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)), "sell_cost"})));
			if (((cost) == null)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Невозможно продать предмет ", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(item, "item_id", 1602280135, true)) )) ))), ":"), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "item_type", 1826096294, true))), " - "), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))), " - не указана цена продажи"), ((string) (null) )));
			}
			
			global::haxe.root.globals.context.map.dragons.armors.removeArmor(item, time);
			// An armor with no slots field sells for its own sell_cost only.
			if (! (global::haxe.root.Reflect.hasField(item, "slots"))) {
				return cost;
			}
			
			object slots = global::haxe.lang.Runtime.getField(item, "slots", 2127323317, true);
			global::haxe.root.Array<object> slotList = new global::haxe.root.Array<object>(new object[]{});
			{
				int i = 0;
				global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(slots);
				while (( i < keys.length )) {
					string k = global::haxe.lang.Runtime.toString(keys[i]);
					++i;
					slotList.push(global::haxe.root.Reflect.field(slots, k));
				}
				
			}

			// The total starts from the armor's own cost, and one amulet price is added per slot,
			// in key order.
			object total = cost;
			int j = 0;
			while (( j < slotList.length )) {
				object slot = slotList[j];
				++j;
				total = ResourcesTools.@add(total, global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"amulets", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(slot, "type_id", 2027188096, true))}))), "sell_cost", 29891930, true));
			}
			
			return total;
		}
		
		
		/// <summary>
		/// Works like sellArmor without slots: a missing amulets.&lt;type_id&gt;.sell_cost throws
		/// before removeAmulet is called.
		/// </summary>
		public virtual    object sellAmulet(object item)
		{
			object cost = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"amulets", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)), "sell_cost"})));
			if (((cost) == null)) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Невозможно продать предмет ", global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(item, "item_id", 1602280135, true)) )) ))), ":"), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "item_type", 1826096294, true))), " - "), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))), " - не указана цена продажи"), ((string) (null) )));
			}
			
			global::haxe.root.globals.context.map.dragons.armors.amulets.removeAmulet(item);
			return cost;
		}
		
		
		/// <summary>
		/// Returns the armor entries from forge_storage.items in orderedKeys order, skipping null
		/// entries and amulets. Returns an empty array when the storage branch does not exist.
		/// </summary>
		public virtual    global::haxe.root.Array<object> getAllArmors()
		{
			global::haxe.root.Array<object> result = new global::haxe.root.Array<object>();
			
			if (( ! (global::haxe.root.globals.context.storage.has_property("forge_storage.items")) )) {
				return result;
			}
			
			object forgeStorageItems = global::haxe.root.globals.context.storage.getProperty("forge_storage.items", true);
			{
				int i = 0;
				global::haxe.root.Array<object> ids = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(forgeStorageItems);
				while (( i < ids.length )) {
					string item_id = global::haxe.lang.Runtime.toString(ids[i]);
					++i;
					object item = global::haxe.root.Reflect.field(forgeStorageItems, item_id);
					if (( (item != null) && (global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "item_type", 1826096294, true)), "armor")) )) {
						result.push(item);
					}
					
				}
				
			}

			return result;
		}
		
		
		/// <summary>
		/// Builds an ArmorPowerInfo for each stored armor. The level defaults to 1 when the item
		/// has none, and attack and defense are computed from the armor definition at that level.
		/// The list is sorted by power, highest first, and the first num_armors entries are
		/// returned. With powers 10, 30 and 20 and num_armors 2, the result is the 30 and 20
		/// entries.
		/// </summary>
		public virtual    global::haxe.root.Array<object> getBestArmorsInfo(int num_armors)
		{
			global::haxe.root.Array<object> armors = this.getAllArmors();
			global::haxe.root.Array<object> ret = new global::haxe.root.Array<object>();
			{
				int i = 0;
				while (( i < armors.length )) {
					object armor = armors[i];
					++i;
					int level = ( (global::haxe.root.Reflect.hasField(armor, "level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(armor, "level", 1919096196, true))) : (1) );
					object armorDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"armor", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armor, "type_id", 2027188096, true))})));
					int curAttack = global::haxe.root.globals.context.map.dragons.armors.calculateArmorAttackByDef(armorDef, level);
					int curDefense = global::haxe.root.globals.context.map.dragons.armors.calculateArmorDefenseByDef(armorDef, level);
					ret.push(new global::mimevel.modules.ArmorPowerInfo(((int) (global::haxe.lang.Runtime.getField_f(armor, "item_id", 1602280135, true)) ), ((double) (curAttack) ), ((double) (curDefense) ), ((double) ((curAttack + curDefense)) )));
				}
				
			}

			// The comparator instance is created once, kept in the static __hx_current, and reused
			// on later calls.
			global::mimevel.modules.ForgeModule_getBestArmorsInfo_214__Fun compare;
			if (( global::mimevel.modules.ForgeModule_getBestArmorsInfo_214__Fun.__hx_current != null )) {
				compare = global::mimevel.modules.ForgeModule_getBestArmorsInfo_214__Fun.__hx_current;
			}
			else {
				compare = new global::mimevel.modules.ForgeModule_getBestArmorsInfo_214__Fun();
				global::mimevel.modules.ForgeModule_getBestArmorsInfo_214__Fun.__hx_current = compare;
			}
			
			ret.sort(compare);
			// splice(0, n) removes and returns the first n elements; when n exceeds the count,
			// every element is returned.
			return ret.splice(0, num_armors);
		}
		
		/// <summary>
		/// Reads forge_storage.last_item_id, adds 1 (or starts at 1 when absent), writes the new
		/// value back and returns it. A last id of 7 gives 8.
		/// </summary>
		public virtual    int getNextStorageItemId()
		{
			int result = ( (global::haxe.root.globals.context.storage.has_property("forge_storage.last_item_id")) ? ((global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("forge_storage.last_item_id", true)) + 1)) : (1) );
			global::haxe.root.globals.context.storage.set_property("forge_storage.last_item_id", ((object) (result) ));
			return result;
		}
		
		
		/// <summary>
		/// A dynamic read of a method's hash returns a Closure bound to this instance; other hashes
		/// fall through to the base class.
		/// </summary>
		public override    object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 248596224:
				{
					return new global::haxe.lang.Closure(this, "getNextStorageItemId", 248596224);
				}
				
				
				case 210794780:
				{
					return new global::haxe.lang.Closure(this, "getBestArmorsInfo", 210794780);
				}
				
				
				case 308746655:
				{
					return new global::haxe.lang.Closure(this, "getAllArmors", 308746655);
				}
				
				
				case 1418753700:
				{
					return new global::haxe.lang.Closure(this, "sellAmulet", 1418753700);
				}
				
				
				case 1168859533:
				{
					return new global::haxe.lang.Closure(this, "sellArmor", 1168859533);
				}
				
				
				case 1233336360:
				{
					return new global::haxe.lang.Closure(this, "sellForgeItem", 1233336360);
				}
				
				
				case 90611582:
				{
					return new global::haxe.lang.Closure(this, "createForgeItem", 90611582);
				}
				
				
				case 1693806495:
				{
					return new global::haxe.lang.Closure(this, "getStorageCapacity", 1693806495);
				}
				
				
				case 1589916113:
				{
					return new global::haxe.lang.Closure(this, "hasFreeStorageSpace", 1589916113);
				}
				
				
				case 283967405:
				{
					return new global::haxe.lang.Closure(this, "hasForge", 283967405);
				}
				
				
				case 582673703:
				{
					return new global::haxe.lang.Closure(this, "completeCraft", 582673703);
				}
				
				
				case 1751551198:
				{
					return new global::haxe.lang.Closure(this, "startCraft", 1751551198);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}

		}
		
		
		/// <summary>
		/// Dynamic calls convert dynargs by position to each method's parameter types. The void
		/// methods break out of the switch and return null.
		/// </summary>
		public override    object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 248596224:
				{
					return this.getNextStorageItemId();
				}
				
				
				case 210794780:
				{
					return this.getBestArmorsInfo(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ));
				}
				
				
				case 308746655:
				{
					return this.getAllArmors();
				}
				
				
				case 1418753700:
				{
					return this.sellAmulet(dynargs[0]);
				}
				
				
				case 1168859533:
				{
					return this.sellArmor(dynargs[0], ((double) (global::haxe.lang.Runtime.toDouble(dynargs[1])) ));
				}
				
				
				case 1233336360:
				{
					this.sellForgeItem(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ), ((double) (global::haxe.lang.Runtime.toDouble(dynargs[1])) ));
					break;
				}
				
				
				case 90611582:
				{
					return this.createForgeItem(((string) (global::haxe.lang.Runtime.toString(dynargs[0])) ), ((string) (global::haxe.lang.Runtime.toString(dynargs[1])) ), global::haxe.lang.Null<object>.ofDynamic<global::System.Boolean>(dynargs[2]));
				}
				
				
				case 1693806495:
				{
					return this.getStorageCapacity();
				}
				
				
				case 1589916113:
				{
					return this.hasFreeStorageSpace();
				}
				
				
				case 283967405:
				{
					return this.hasForge();
				}
				
				
				case 582673703:
				{
					this.completeCraft(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ), ((double) (global::haxe.lang.Runtime.toDouble(dynargs[1])) ));
					break;
				}
				
				
				case 1751551198:
				{
					this.startCraft(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ), ((string) (global::haxe.lang.Runtime.toString(dynargs[1])) ), ((string) (global::haxe.lang.Runtime.toString(dynargs[2])) ), global::haxe.lang.Runtime.toBool(dynargs[3]), ((double) (global::haxe.lang.Runtime.toDouble(dynargs[4])) ));
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}

			return null;
		}
		
		
		private static global::System.Collections.Generic.Dictionary<string, int> _hx_fieldsString;
		private static global::System.Collections.Generic.Dictionary<string, int> _hx_fieldsInt;
	}
	
	
	/// <summary>
	/// Two-argument comparator used to sort the getBestArmorsInfo results.
	/// </summary>
	public class ForgeModule_getBestArmorsInfo_214__Fun : global::haxe.lang.Function
	{
		public static ForgeModule_getBestArmorsInfo_214__Fun __hx_current;
		public    ForgeModule_getBestArmorsInfo_214__Fun() : base(2, 1)
		{
			
		}
		
		/// <summary>
		/// Each argument is taken from its object slot unless that slot holds the runtime's
		/// undefined marker. Returns -1 when x has more power, so higher power sorts first. Equal
		/// powers give 0, which leaves their relative order to the sort.
		/// </summary>
		public override    double __hx_invoke2_f(double __fn_float1, object __fn_dyn1, double __fn_float2, object __fn_dyn2)
		{
			global::mimevel.modules.ArmorPowerInfo y = ( (__fn_dyn2 == global::haxe.lang.Runtime.undefined) ? (((global::mimevel.modules.ArmorPowerInfo) (((object) (__fn_float2) )) )) : (((global::mimevel.modules.ArmorPowerInfo) (__fn_dyn2) )) );
			global::mimevel.modules.ArmorPowerInfo x = ( (__fn_dyn1 == global::haxe.lang.Runtime.undefined) ? (((global::mimevel.modules.ArmorPowerInfo) (((object) (__fn_float1) )) )) : (((global::mimevel.modules.ArmorPowerInfo) (__fn_dyn1) )) );
			if (( x.power > y.power )) {
				return - 1;
			}
			else if (( x.power == y.power )) {
				return 0;
			}
			else {
				return 1;
			}
			
		}
		
	}
	
}
