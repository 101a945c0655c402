/*
 * Keeps the map items of the shared storage tree under "map.items.<id>" and keeps the keys that
 * point at them in step: the type index "map.item_type_index.<type>.<id>", archipelago membership
 * "map.archipelagos.<arch>.<id>", and the obstacle layer in context.map.obstacles. addItem takes a
 * fresh id from the "map.options.last_item_id" counter and checks the item's definition in
 * context.defs and its placement. It then writes the record and its index entries and, as the last
 * step, runs the first state's onEnter effects. removeItem, moveItem and completeItemUpgrade
 * change those same keys in an order that keeps the obstacle layer and indexes matching the
 * record. The lookup methods read only the type index, and the two override methods let every
 * method be fetched or called dynamically by name hash.
 */
namespace mimevel.modules {
	/// <summary>
	/// The class declares no fields of its own. All state it reads or writes lives in the global
	/// context (storage, defs, map, player), so any two instances act the same.
	/// </summary>
	public class MapItems : global::haxe.lang.HxObject {
		
		/// <summary>
		/// Constructs the object without running the static init routine. That routine is empty
		/// anyway, so both constructors leave the object in the same state.
		/// </summary>
		public MapItems(global::haxe.lang.EmptyObject empty) {
		}
		
		
		/// <summary>
		/// The ordinary constructor delegates to the static init routine.
		/// </summary>
		public MapItems() {
			global::mimevel.modules.MapItems.__hx_ctor_mimevel_modules_MapItems(this);
		}
		
		
		/// <summary>
		/// The init routine has no body, so construction sets up nothing and has no side effects.
		/// </summary>
		public static void __hx_ctor_mimevel_modules_MapItems(global::mimevel.modules.MapItems __hx_this) {
		}
		
		
		/// <summary>
		/// Reads the stored counter, adds one, writes the new value back and returns it. For
		/// example, a counter of 41 yields 42 and stores 42. Ids are never handed back or reused,
		/// even after removeItem deletes a record.
		/// </summary>
		public virtual int increment_item_id() {
			int item_id = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("map.options.last_item_id", true)) + 1;
			global::haxe.root.globals.context.storage.set_property("map.options.last_item_id", ((object) (item_id) ));
			return item_id;
		}
		
		
		/// <summary>
		/// Places a new item of type typeId at coords on the archipelago archipelagoTypeId at time.
		/// It throws, without writing an item record, if the id is taken, the definition has no
		/// states, or placement is refused.
		/// </summary>
		public virtual void addItem(string typeId, object coords, string archipelagoTypeId, double time, global::haxe.lang.Null<int> rotation) {
			// When no rotation is passed, it defaults to 0. That value is used both for the
			// footprint and for the stored record.
			global::haxe.lang.Null<int> currentRotation = ( !rotation.hasValue ? ((global::haxe.lang.Null<int>) (new global::haxe.lang.Null<int>(0, true)) ) : rotation );
			// The id is allocated before any check. If a check below throws, the counter stays
			// advanced and the id is skipped for good.
			int itemIdToPlace = this.increment_item_id();
			// Guards against a counter that has fallen behind existing records, so a live item is
			// never overwritten.
			if (global::haxe.root.globals.context.storage.has_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (itemIdToPlace) )))))){
				throw global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error((("Невозможно добавить объект с существующим item_id=" + global::haxe.lang.Runtime.toString(((object) (itemIdToPlace) ))) + ""), ((string) (null) ))) ));
			}
			
			// The item definition is looked up at defs path map_items / typeId. It is read again
			// below for states, capacities and map_item_type.
			object baseItemDef = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", typeId}))) ));
			// Every later step relies on states[0] as the starting state, so a definition whose
			// states array is empty is rejected.
			if ((((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(baseItemDef, "states", 100391234, true)) ))) ).length == 0)) {
				throw global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error((("В описании объекта " + global::haxe.lang.Runtime.concat(typeId, " нет состояний!")) + ""), ((string) (null) ))) ));
			}
			
			// Bounds come from the type's footprint, the coords and the chosen rotation. The error
			// message below reports the x and y of these bounds rather than the raw coords.
			object mapItemBounds = global::haxe.root.globals.context.map.obstacles.getMapItemBounds(typeId, coords, currentRotation.value);
			// The first argument is 0 here. moveItem passes the moving item's own id in the same
			// place.
			if ( ! (global::haxe.root.globals.context.map.placementAllowed(0, mapItemBounds, archipelagoTypeId)) ) {
				throw global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error((((((("Невозможно поместить объект " + global::haxe.lang.Runtime.concat(typeId, " в координаты x: ")) + global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(mapItemBounds, "x", 120, true)) )) ))) + "; y: ") + global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(mapItemBounds, "y", 121, true)) )) ))) + "")), ((string) (null) ))) ));
			}
			
			object tmpState = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(baseItemDef, "states", 100391234, true)) ))) )[0];
			object tmpState1 = null;
			object currentItemState = null;
			// The first state's expiry is time plus its duration, or 0 when the state has no
			// duration. For example, time 1000 and duration 60 give 1060.
			global::haxe.lang.Null<double> expires = ( global::haxe.root.Reflect.hasField(tmpState, "duration") ? ((global::haxe.lang.Null<double>) (new global::haxe.lang.Null<double>((time + global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(tmpState, "duration", 344854356, true)).value), true)) ) : ((global::haxe.lang.Null<double>) (new global::haxe.lang.Null<double>(0, true)) ) );
			// Builds the starting state: state_expires_date set to expires, a second numeric field
			// set to time, and state_id 0.
			currentItemState = new global::haxe.lang.DynamicObject(new int[]{348294151}, new object[]{expires.toDynamic()}, new int[]{486160665, 1602706569}, new double[]{time, 0});
			// Builds the item record with state, rotation, coords, type_id and item_id. item_id is
			// stored as a double and read back as an int below.
			tmpState1 = new global::haxe.lang.DynamicObject(new int[]{67859985, 143015230, 1216652318, 2027188096}, new object[]{currentItemState, currentRotation.toDynamic(), coords, typeId}, new int[]{1602280135}, new double[]{((double) (itemIdToPlace) )});
			// Archipelago membership is written before the item record itself. The id is read back
			// from the new record to form the key.
			global::haxe.root.globals.context.storage.set_property(((((("map.archipelagos." + global::haxe.lang.Runtime.toString(archipelagoTypeId))) + ".") + global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(tmpState1, "item_id", 1602280135, true)) )) ))) + ""), ((object) (true) ));
			// Items whose definition declares dragon_capacity or egg_capacity start with an empty
			// dragons_id list. updateMapItemModel checks that list when it refreshes linked
			// dragons.
			if ((global::haxe.root.Reflect.hasField(baseItemDef, "dragon_capacity") || global::haxe.root.Reflect.hasField(baseItemDef, "egg_capacity"))) {
				// tmpItem and tmpItem2 are aliases of the same record object, so fields set on
				// either end up in the single record that gets stored.
				object tmpItem = tmpState1;
				global::haxe.lang.Runtime.setField(tmpItem, "dragons_id", 2010411770, ((object) (new global::haxe.root.Array<int>(new int[]{})) ));
				// A habitat also starts with temp_cash of 0. completeItemUpgrade later overwrites
				// this field with its own value.
				if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(baseItemDef, "map_item_type", 1179084291, true)), "habitat")) {
					object tmpItem2 = tmpItem;
					global::haxe.lang.Runtime.setField(tmpItem2, "temp_cash", 397528830, ((object) (0) ));
					global::haxe.root.globals.context.storage.set_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (itemIdToPlace) )))), ((object) (tmpItem2) ));
				}
				else {
					global::haxe.root.globals.context.storage.set_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (itemIdToPlace) )))), ((object) (tmpItem) ));
				}
				
			}
			else {
				// Items without capacity fields are stored unchanged. Only in this branch does a
				// "guild_house" type also set player.is_guild_ready to true.
				global::haxe.root.globals.context.storage.set_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (itemIdToPlace) )))), ((object) (tmpState1) ));
				if (string.Equals(typeId, "guild_house")) {
					global::haxe.root.globals.context.storage.set_property("player.is_guild_ready", ((object) (true) ));
				}
				
			}
			
			// Writes the same key that addToTypeIndex would, so getItemsByType and the other
			// lookups can find the item.
			global::haxe.root.globals.context.storage.set_property(((((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeId))) + ".") + global::haxe.lang.Runtime.toString(((object) (itemIdToPlace) )))), ((object) (true) ));
			// The obstacle layer is told about the item only after its record is in storage.
			global::haxe.root.globals.context.map.obstacles.addItem(itemIdToPlace);
			// Reads states[0] of the definition again, this time to look for an onChange.onEnter
			// block.
			object firstState = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(baseItemDef, "states", 100391234, true)) ))) )[0];
			if (global::haxe.root.Reflect.hasField(firstState, "onChange")) {
				object onChange = global::haxe.lang.Runtime.getField(firstState, "onChange", 387942383, true);
				if (global::haxe.root.Reflect.hasField(onChange, "onEnter")) {
					// Runs the onEnter effects last, once the record, indexes and obstacle entry
					// are all in place. They receive time, a CreateState reason for typeId and the
					// new id.
					global::haxe.root.globals.context.actionEffects.handle(global::haxe.lang.Runtime.getField(onChange, "onEnter", 113511289, true), time, global::mimevel.modules._Reason.Reason_Impl_.CreateState(typeId), new global::haxe.lang.Null<int>(itemIdToPlace, true));
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Deletes an item from every structure that references it, in a fixed order.
		/// </summary>
		public virtual void removeItem(int itemId, string archipelagoTypeId) {
			// type_id must be read first, because the record is deleted at the end and the type
			// index key depends on it.
			string itemTypeId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty((((("map.items." + global::haxe.lang.Runtime.toString(((object) (itemId) )))) + ".type_id") + ""), false));
			// No upgrade flag is passed here, unlike in moveItem.
			global::haxe.root.globals.context.map.obstacles.removeItem(itemId, default(global::haxe.lang.Null<bool>));
			this.removeFromTypeIndex(itemId, itemTypeId);
			global::haxe.root.globals.context.map.archipelagos.removeMapItemFrom(itemId, archipelagoTypeId);
			// Setting the record to null is the last step, after the obstacle, index and
			// archipelago entries have been removed.
			global::haxe.root.globals.context.storage.set_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (itemId) )))), ((object) (null) ));
		}
		
		
		/// <summary>
		/// Moves an existing item to coords, optionally onto another archipelago and with a new
		/// rotation. It validates first and throws before changing anything if placement is
		/// refused.
		/// </summary>
		public virtual void moveItem(int itemId, object coords, string sourceArchipelago, string targetArchipelago, double time, global::haxe.lang.Null<int> rotation, global::haxe.lang.Null<bool> upgrade) {
			// upgrade defaults to false. It is only forwarded to obstacles.removeItem.
			bool isUpgrade = ( !upgrade.hasValue ? ((bool) (false) ) : ((bool) (upgrade.value) ) );
			object item = global::haxe.root.globals.context.storage.getProperty((("map.items." + global::haxe.lang.Runtime.toString(((object) (itemId) )))), true);
			// The island is looked up before anything moves. Its item_id is what the amplifier and
			// habitat handlers receive at the end.
			int islandItemId = ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.root.globals.context.map.getIslandByItem(itemId), "item_id", 1602280135, true)) );
			// While an upgrade is in progress (upgrade exists and its upgrade_start_date is
			// non-zero), the footprint is taken from the definition's upgrade_type instead of the
			// item's own type_id. completeItemUpgrade resets that date to 0, which switches this
			// back to type_id.
			string moveType = ( (global::haxe.lang.Runtime.getField(item, "upgrade", 1664201884, true) != null && (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(item, "upgrade", 1664201884, true), "upgrade_start_date", 1930510446, true) != 0)) ? ((string) (global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)), "upgrade_type"})))) ) : ((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))) ) );
			// The passed rotation is used for the footprint if one was given. Otherwise the stored
			// rotation is used.
			object mapItemBounds = global::haxe.root.globals.context.map.obstacles.getMapItemBounds(moveType, coords, ( rotation.hasValue ? rotation.value : global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(item, "rotation", 143015230, true)) ));
			// Passing the item's own id to placementAllowed matches how addItem passes 0 in the
			// same place.
			if ( ! (global::haxe.root.globals.context.map.placementAllowed(itemId, mapItemBounds, targetArchipelago)) ) {
				throw global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error((((((((("Невозможно поставить объект " + global::haxe.lang.Runtime.toString(((object) (itemId) ))) + " типа ") + moveType) + " в ") + global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(mapItemBounds, "x", 120, true)) )) ))) + ":") + global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(mapItemBounds, "y", 121, true)) )) ))) + ""), ((string) (null) ))) ));
			}
			
			// The obstacle entry is removed only after validation succeeds, so a refused move
			// leaves the obstacle layer untouched. It is re-added below with the new coords.
			global::haxe.root.globals.context.map.obstacles.removeItem(itemId, new global::haxe.lang.Null<bool>(isUpgrade, true));
			// Membership changes only when the archipelago names differ. Then the item is removed
			// from the source, flagged under the target, and its records are rewritten through
			// updateMapItemModel.
			if ( ! (string.Equals(sourceArchipelago, targetArchipelago)) ) {
				global::haxe.root.globals.context.map.archipelagos.removeMapItemFrom(itemId, sourceArchipelago);
				global::haxe.root.globals.context.storage.set_property(((((("map.archipelagos." + global::haxe.lang.Runtime.toString(targetArchipelago))) + ".") + global::haxe.lang.Runtime.toString(((object) (itemId) )))), ((object) (true) ));
				this.updateMapItemModel(itemId);
			}
			
			// Rotation is written only when one was passed and it differs from the stored value.
			if ((rotation.hasValue && !(global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.getField(item, "rotation", 143015230, true), rotation.toDynamic())))) {
				global::haxe.root.globals.context.storage.set_property((((("map.items." + global::haxe.lang.Runtime.toString(((object) (itemId) )))) + ".rotation") + ""), rotation.toDynamic());
			}
			
			// Coords are always written, and only then is the obstacle entry restored, so it is
			// added with the new position.
			global::haxe.root.globals.context.storage.set_property((((("map.items." + global::haxe.lang.Runtime.toString(((object) (itemId) )))) + ".coords") + ""), ((object) (coords) ));
			global::haxe.root.globals.context.map.obstacles.addItem(itemId);
			// Dispatch uses the map_item_type of the item's current type_id, not of its
			// upgrade_type, even while an upgrade is in progress.
			switch (global::haxe.lang.Runtime.toString(global::haxe.root.CopyObject.copyObject<object>(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)), "map_item_type"})))))) {
				case "amplifier":
				{
					// An amplifier is re-applied to the island only when its state_id is 2 or
					// more. For example, state_id 1 skips it and state_id 2 applies it.
					if ((global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(item, "state", 67859985, true), "state_id", 1602706569, true)) )) ), ((object) (2) )) >= 0)) {
						global::haxe.root.globals.context.map.islands.applyAmplifierIsland(itemId, time, islandItemId);
					}
					
					break;
				}
				
				
				case "habitat":
				{
					// A habitat is always re-applied, using the island found before the move.
					global::haxe.root.globals.context.map.islands.applyHabitatIsland(itemId, time, islandItemId);
					break;
				}
				
				
				default:
				{
					break;
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Rewrites an item record by clearing it and then writing back the value read first. That
		/// order leaves the key with its old value. It then does the same for at most one group of
		/// linked records and stops at the first branch that applies.
		/// </summary>
		public virtual void updateMapItemModel(int item_id) {
			object item = global::haxe.root.globals.context.storage.getProperty((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) )))), true);
			global::haxe.root.globals.context.storage.set_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) )))), ((object) (null) ));
			global::haxe.root.globals.context.storage.set_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) )))), ((object) (item) ));
			// A non-zero crop_id wins. Only that crop record under map.crops is rewritten, and
			// linked dragons are skipped.
			if ((global::haxe.root.globals.context.storage.has_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) ))))) && global::haxe.root.globals.context.storage.has_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) )))) + ".crop_id") && (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) )))) + ".crop_id", true)) != 0))) {
				int cropId = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) )))) + ".crop_id", true));
				object crop = global::haxe.root.globals.context.storage.getProperty((("map.crops." + global::haxe.lang.Runtime.toString(((object) (cropId) )))), true);
				global::haxe.root.globals.context.storage.set_property((("map.crops." + global::haxe.lang.Runtime.toString(((object) (cropId) )))), ((object) (null) ));
				global::haxe.root.globals.context.storage.set_property((("map.crops." + global::haxe.lang.Runtime.toString(((object) (cropId) )))), ((object) (crop) ));
				return;
			}
			
			if ((global::haxe.root.globals.context.storage.has_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) ))))) && global::haxe.root.globals.context.storage.has_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) )))) + ".dragons_id"))) {
				global::haxe.root.Array<int> dragonsIds = ((global::haxe.root.Array<int>) (global::haxe.root.Array<int>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) )))) + ".dragons_id", true)) ))) );
				// An empty dragons_id list falls through to the trained_dragon_id and dragon_id
				// checks. A non-empty list rewrites each listed dragon and returns.
				if ((dragonsIds.length > 0)) {
					{
						int _g = 0;
						// Visits each dragon id in list order. Every record is cleared and
						// restored with the value read just before it.
						while (( _g < dragonsIds.length )) {
							int dragonId = dragonsIds[_g];
							 ++ _g;
							object dragon = global::haxe.root.globals.context.storage.getProperty((("map.dragons." + global::haxe.lang.Runtime.toString(((object) (dragonId) )))), true);
							global::haxe.root.globals.context.storage.set_property((("map.dragons." + global::haxe.lang.Runtime.toString(((object) (dragonId) )))), ((object) (null) ));
							global::haxe.root.globals.context.storage.set_property((("map.dragons." + global::haxe.lang.Runtime.toString(((object) (dragonId) )))), ((object) (dragon) ));
						}
						
					}
					
					return;
				}
				
			}
			
			if ((global::haxe.root.globals.context.storage.has_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) ))))) && global::haxe.root.globals.context.storage.has_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) )))) + ".trained_dragon_id"))) {
				int dragonId1 = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) )))) + ".trained_dragon_id", true));
				// A trained_dragon_id of 0 or below is treated as none and falls through to the
				// dragon_id check.
				if ((dragonId1 > 0)) {
					object dragon1 = global::haxe.root.globals.context.storage.getProperty((("map.dragons." + global::haxe.lang.Runtime.toString(((object) (dragonId1) )))), true);
					global::haxe.root.globals.context.storage.set_property((("map.dragons." + global::haxe.lang.Runtime.toString(((object) (dragonId1) )))), ((object) (null) ));
					global::haxe.root.globals.context.storage.set_property((("map.dragons." + global::haxe.lang.Runtime.toString(((object) (dragonId1) )))), ((object) (dragon1) ));
					return;
				}
				
			}
			
			if ((global::haxe.root.globals.context.storage.has_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) ))))) && global::haxe.root.globals.context.storage.has_property((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) )))) + ".dragon_id"))) {
				// dragon_id is used without checking its value, unlike crop_id and
				// trained_dragon_id.
				global::haxe.lang.Null<int> dragonId2 = ((global::haxe.lang.Null<int>) (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.getProperty((("map.items." + global::haxe.lang.Runtime.toString(((object) (item_id) )))) + ".dragon_id", true))) );
				object dragon2 = global::haxe.root.globals.context.storage.getProperty((("map.dragons." + global::haxe.lang.Runtime.toString(dragonId2.toDynamic()))), true);
				global::haxe.root.globals.context.storage.set_property((("map.dragons." + global::haxe.lang.Runtime.toString(dragonId2.toDynamic()))), ((object) (null) ));
				global::haxe.root.globals.context.storage.set_property((("map.dragons." + global::haxe.lang.Runtime.toString(dragonId2.toDynamic()))), ((object) (dragon2) ));
				return;
			}
			
		}
		
		
		/// <summary>
		/// Turns item id into the type named by its definition's upgrade_type. It sets the new
		/// state, index entry, rewards and the type-specific fields below.
		/// </summary>
		public virtual void completeItemUpgrade(int id, double time) {
			object item = global::haxe.root.globals.context.storage.getProperty((("map.items." + global::haxe.lang.Runtime.toString(((object) (id) )))) + "", true);
			object baseItemDef = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))}))) ));
			// The definition must have upgradable present and true, otherwise an error naming the
			// id and type_id is thrown. A field that is present but false fails the same way.
			if ( ! (((bool) (((global::haxe.lang.Null<bool>) (new global::haxe.lang.Null<bool>((global::haxe.root.Reflect.hasField(baseItemDef, "upgradable") && global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(baseItemDef, "upgradable", 1352267203, true)).value), true)) ).value) )) ) {
				throw global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error((((((("Объект " + global::haxe.lang.Runtime.toString(((object) (id) ))) + " не может быть улучшен. В дефе ") + global::haxe.lang.Runtime.toString(((object) (global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)) ))) + " отсутствует поле upgradable") + "")), ((string) (null) ))) ));
			}
			
			// Without upgrade_type there is no target type, so this throws too.
			if ( ! (global::haxe.root.Reflect.hasField(baseItemDef, "upgrade_type")) ) {
				throw global::haxe.lang.HaxeException.wrap(((global::haxe.root.Error) (new global::haxe.root.Error((((((("Объект " + global::haxe.lang.Runtime.toString(((object) (id) ))) + " не может быть улучшен. В дефе ") + global::haxe.lang.Runtime.toString(((object) (global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)) ))) + " отсутствует поле upgrade_type") + "")), ((string) (null) ))) ));
			}
			
			// toDef is the target type's definition. It supplies states, max_cash and rewards.
			object toDef = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(baseItemDef, "upgrade_type", 132654205, true))}))) ));
			// The index entry moves from the old type to the target type. removeFromTypeIndex also
			// drops the old type key once it has no items left.
			this.removeFromTypeIndex(((int) (global::haxe.lang.Runtime.getField_f(item, "item_id", 1602280135, true)) ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)));
			global::haxe.root.globals.context.storage.set_property(((((("map.item_type_index." + global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(baseItemDef, "upgrade_type", 132654205, true)))) + ".") + global::haxe.lang.Runtime.toString(((object) (((int) (global::haxe.lang.Runtime.getField_f(item, "item_id", 1602280135, true)) )) )))), ((object) (true) ));
			// The new state starts with state_expires_date 0, the time field set to time, and
			// state_id 2. The cases below may override state_id.
			object newState = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{348294151, 486160665, 1602706569}, new double[]{0, time, 2});
			// Only a target definition with at least three states whose states[2] has a duration
			// gets an expiry. For example, time 5000 and duration 300 give 5300.
			if ((((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(toDef, "states", 100391234, true)) ))) ).length >= 3) && global::haxe.root.Reflect.hasField(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(toDef, "states", 100391234, true)) ))) )[2], "duration")) {
				global::haxe.lang.Runtime.setField(newState, "state_expires_date", 348294151, ((object) ((time + global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(toDef, "states", 100391234, true)) ))) )[2], "duration", 344854356, true)).value)) ));
			}
			
			// The switch uses the old definition's map_item_type.
			switch (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(baseItemDef, "map_item_type", 1179084291, true))) {
				case "amplifier":
				{
					object island = global::haxe.root.globals.context.map.getIslandByItem(id);
					// Passes the island holding the item together with both the old and the new
					// type ids.
					global::haxe.root.globals.context.map.islands.upgradeAmplifier(island, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(baseItemDef, "upgrade_type", 132654205, true)), time);
					break;
				}
				
				
				case "forge":
				{
					// A forge holding a craft goes to state_id 4 instead of 2.
					if (global::haxe.root.Reflect.hasField(item, "craft")) {
						global::haxe.lang.Runtime.setField_f(newState, "state_id", 1602706569, 4);
					}
					
					break;
				}
				
				
				case "habitat":
				{
					// Cash is computed from the record read at the start, while the stored type_id
					// is still the old type. The value is truncated to int.
					int storedCash = ((int) (global::haxe.root.globals.context.map.habitats.calculateHabitatCash(item, time)) );
					global::haxe.lang.Null<double> habitatTickPercentage = ((global::haxe.lang.Null<double>) (global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"common_data", "habitat_tick_percentage"})))) );
					// The threshold is the target's max_cash times
					// common_data.habitat_tick_percentage. For example, 1000 × 0.9 gives 900.
					// Stored cash of 850 takes this branch, while 950 goes to state_id 3 and keeps
					// any expiry taken from states[2].
					if ((storedCash < (((int) (global::haxe.lang.Runtime.getField_f(toDef, "max_cash", 196812142, true)) ) * habitatTickPercentage.value))) {
						// temp_cash and cash_changed_time are written first, and then rate and
						// duration are computed.
						global::haxe.root.globals.context.storage.set_property((((("map.items." + global::haxe.lang.Runtime.toString(((object) (id) )))) + ".temp_cash") + ""), ((object) (storedCash) ));
						global::haxe.root.globals.context.storage.set_property((((("map.items." + global::haxe.lang.Runtime.toString(((object) (id) )))) + ".cash_changed_time") + ""), ((object) (time) ));
						int rate = ((int) (global::haxe.root.globals.context.map.habitats.calculateHabitatRate(id)) );
						int duration = ((int) (global::haxe.root.globals.context.map.habitats.calculateCashAccumulateDuration(id, rate, storedCash)) );
						// A rate of 0 gives an expiry of 0. Otherwise the expiry is time plus the
						// accumulate duration. This replaces any expiry set from states[2].
						global::haxe.lang.Runtime.setField(newState, "state_expires_date", 348294151, ( (rate == 0) ? ((global::haxe.lang.Null<double>) (new global::haxe.lang.Null<double>(0, true)) ) : ((global::haxe.lang.Null<double>) (new global::haxe.lang.Null<double>((time + ((double) (duration) )), true)) ) ).toDynamic());
					}
					 else {
						global::haxe.lang.Runtime.setField_f(newState, "state_id", 1602706569, 3);
					}
					
					break;
				}
				
				
				case "magic_lab":
				{
					// A magic lab holding a reward goes to state_id 4.
					if (global::haxe.root.Reflect.hasField(item, "reward")) {
						global::haxe.lang.Runtime.setField_f(newState, "state_id", 1602706569, 4);
					}
					
					break;
				}
				
				
				default:
				{
					break;
				}
				
			}
			
			// Grants the target definition's rewards for id, tagged "build" with a CompleteUpgrade
			// reason for the old type, and passes the number 2.
			global::haxe.root.globals.context.player.rewards.@add(id, global::haxe.lang.Runtime.getField(toDef, "rewards", 733865508, true), "build", global::mimevel.modules._Reason.Reason_Impl_.CreateCompleteUpgrade(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))), new global::haxe.lang.Null<int>(2, true));
			// Clears upgrade to two zero fields, one of them upgrade_start_date. That zero date is
			// what moveItem checks to stop using upgrade_type.
			global::haxe.root.globals.context.storage.set_property((((("map.items." + global::haxe.lang.Runtime.toString(((object) (id) )))) + ".upgrade") + ""), ((object) (new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1680462492, 1930510446}, new double[]{0, 0})) ));
			// type_id changes only here. Everything above it still saw the old type in storage.
			global::haxe.root.globals.context.storage.set_property((((("map.items." + global::haxe.lang.Runtime.toString(((object) (id) )))) + ".type_id") + ""), ((object) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(baseItemDef, "upgrade_type", 132654205, true))) ));
			global::haxe.root.globals.context.storage.set_property((((("map.items." + global::haxe.lang.Runtime.toString(((object) (id) )))) + ".state") + ""), ((object) (newState) ));
			if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(baseItemDef, "map_item_type", 1179084291, true)), "habitat")) {
				// A habitat's maximum cash is updated after the type and state have been
				// rewritten.
				global::haxe.root.globals.context.map.habitats.updateMaxCash(id);
			}
			
		}
		
		
		/// <summary>
		/// Flags itemId under typeId's index, writing the same key addItem writes directly.
		/// </summary>
		public void addToTypeIndex(int itemId, string typeId) {
			global::haxe.root.globals.context.storage.set_property((((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeId))) + ".") + global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((object) (true) ));
		}
		
		
		/// <summary>
		/// Clears one item's flag. If that leaves the type's index empty, the whole type key is
		/// removed, so the has_property checks in the lookups treat the type as absent.
		/// </summary>
		public virtual void removeFromTypeIndex(int itemId, string typeId) {
			global::haxe.root.globals.context.storage.set_property((((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeId))) + ".") + global::haxe.lang.Runtime.toString(((object) (itemId) ))), default(global::haxe.lang.Null<bool>).toDynamic());
			// For example, if the index holds keys 7 and 9 and 7 is removed, key 9 remains and the
			// type key stays. Removing 9 as well drops the type key.
			if ((((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(global::haxe.root.globals.context.storage.getProperty(((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeId))) + ""), false))) ).length == 0)) {
				global::haxe.root.globals.context.storage.set_property((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeId))), ((object) (null) ));
			}
			
		}
		
		
		/// <summary>
		/// Returns the item ids indexed under typeId, in orderedKeys order. An unknown type gives
		/// an empty array.
		/// </summary>
		public virtual global::haxe.root.Array<int> getItemsByType(string typeId) {
			global::haxe.root.Array<int> itemIds = new global::haxe.root.Array<int>(new int[]{});
			if (global::haxe.root.globals.context.storage.has_property((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeId))))){
				{
					int _g = 0;
					global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(global::haxe.root.globals.context.storage.getProperty(((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeId))) + ""), false));
					while (( _g < _g1.length )) {
						string key = global::haxe.lang.Runtime.toString(_g1[_g]);
						 ++ _g;
						// Index keys are the item ids written as strings, so each one is parsed
						// back to an int.
						itemIds.push(global::haxe.root.Std.parseInt(key).value);
					}
					
				}
				
			}
			
			return itemIds;
		}
		
		
		/// <summary>
		/// Looks up the list at defs map_item_types / type. It returns the entries of that list
		/// that currently have an index key, which are type ids rather than item ids, in definition
		/// order.
		/// </summary>
		public virtual global::haxe.root.Array<object> getItemsByMapItemType(string type) {
			global::haxe.root.Array<object> itemTypes = new global::haxe.root.Array<global::System.Object>(new object[]{});
			global::haxe.root.Array<object> typeDefs = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.CopyObject.copyObject<object>(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_item_types", type})))) ))) )) ))) );
			{
				int _g = 0;
				while (( _g < typeDefs.length )) {
					string typeId = global::haxe.lang.Runtime.toString(typeDefs[_g]);
					 ++ _g;
					if ( ! (global::haxe.root.globals.context.storage.has_property((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeId))))) ) {
						continue;
					}
					
					itemTypes.push(typeId);
				}
				
			}
			
			return itemTypes;
		}
		
		
		/// <summary>
		/// True as soon as any type listed under map_item_types / type has at least one indexed
		/// item. It is false when none do, or when the list is empty.
		/// </summary>
		public virtual bool hasMapItemOfType(string type) {
			global::haxe.root.Array<object> typeDefs = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.CopyObject.copyObject<object>(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_item_types", type})))) ))) )) ))) );
			{
				int _g = 0;
				while (( _g < typeDefs.length )) {
					string typeDef = global::haxe.lang.Runtime.toString(typeDefs[_g]);
					 ++ _g;
					if ( ! (global::haxe.root.globals.context.storage.has_property((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeDef))))) ) {
						continue;
					}
					
					// Checks the key count as well as key presence. An index key that holds no
					// item entries does not count.
					if ((((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(global::haxe.root.globals.context.storage.getProperty(((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeDef))) + ""), false))) ).length > 0)) {
						return true;
					}
					
				}
				
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Returns the first item, in definition type order and then index key order, whose
		/// state.state_id is in states. It returns no value when nothing matches.
		/// </summary>
		public virtual global::haxe.lang.Null<int> getItemByTypeAndState(string itemType, global::haxe.root.Array<int> states) {
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.CopyObject.copyObject<object>(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_item_types", itemType})))) ))) )) ))) );
				while (( _g < _g1.length )) {
					string typeDef = global::haxe.lang.Runtime.toString(_g1[_g]);
					 ++ _g;
					if ( ! (global::haxe.root.globals.context.storage.has_property((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeDef))))) ) {
						continue;
					}
					
					{
						int _g2 = 0;
						global::haxe.root.Array<object> _g3 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(global::haxe.root.globals.context.storage.getProperty(((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeDef))) + ""), false));
						while (( _g2 < _g3.length )) {
							string key = global::haxe.lang.Runtime.toString(_g3[_g2]);
							 ++ _g2;
							// The state is read through the path map / items / key / state /
							// state_id.
							global::haxe.lang.Null<int> state = ((global::haxe.lang.Null<int>) (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.storage.@get(new global::haxe.root.Array<object>(new object[]{"map", "items", key, "state", "state_id"})))) );
							// A missing state_id is treated as -1. So a states list that contains
							// -1 also matches items without a state_id.
							if ((states.indexOf((state.hasValue ? state : ((global::haxe.lang.Null<int>) (new global::haxe.lang.Null<int>(-1, true)) )).value, default(global::haxe.lang.Null<int>)) != -1)) {
								return ((global::haxe.lang.Null<int>) (global::haxe.root.Std.parseInt(key)) );
							}
							
						}
						
					}
					
				}
				
			}
			
			return default(global::haxe.lang.Null<int>);
		}
		
		
		/// <summary>
		/// Returns a randomly chosen item id of typeId. It returns no value when the type has no
		/// index key.
		/// </summary>
		public virtual global::haxe.lang.Null<int> getAnyItemByType(string typeId) {
			if ( ! (global::haxe.root.globals.context.storage.has_property((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeId))))) ) {
				return default(global::haxe.lang.Null<int>);
			}
			
			global::haxe.root.Array<object> _g = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(global::haxe.root.globals.context.storage.getProperty(((("map.item_type_index." + global::haxe.lang.Runtime.toString(typeId))) + ""), false));
			// Std.random(length) picks the index. For example, with three keys it picks 0, 1 or 2.
			return ((global::haxe.lang.Null<int>) (global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(_g[global::haxe.root.Std.random(_g.length)]))) );
		}
		
		
		/// <summary>
		/// Matches the requested hash against each method's hash and returns a closure bound to
		/// this that pairs the method name with its hash. Unknown hashes are passed to the base
		/// class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			unchecked {
				switch (hash) {
					case 2022210874:
					{
						return new global::haxe.lang.Closure(this, "getAnyItemByType", 2022210874);
					}
					
					
					case 991246260:
					{
						return new global::haxe.lang.Closure(this, "getItemByTypeAndState", 991246260);
					}
					
					
					case 1369377510:
					{
						return new global::haxe.lang.Closure(this, "hasMapItemOfType", 1369377510);
					}
					
					
					case 891307432:
					{
						return new global::haxe.lang.Closure(this, "getItemsByMapItemType", 891307432);
					}
					
					
					case 224403291:
					{
						return new global::haxe.lang.Closure(this, "getItemsByType", 224403291);
					}
					
					
					case 1511427146:
					{
						return new global::haxe.lang.Closure(this, "removeFromTypeIndex", 1511427146);
					}
					
					
					case 2141810780:
					{
						return new global::haxe.lang.Closure(this, "addToTypeIndex", 2141810780);
					}
					
					
					case 771030928:
					{
						return new global::haxe.lang.Closure(this, "completeItemUpgrade", 771030928);
					}
					
					
					case 427845379:
					{
						return new global::haxe.lang.Closure(this, "updateMapItemModel", 427845379);
					}
					
					
					case 1752641732:
					{
						return new global::haxe.lang.Closure(this, "moveItem", 1752641732);
					}
					
					
					case 1121910647:
					{
						return new global::haxe.lang.Closure(this, "removeItem", 1121910647);
					}
					
					
					case 33359828:
					{
						return new global::haxe.lang.Closure(this, "addItem", 33359828);
					}
					
					
					case 1157661047:
					{
						return new global::haxe.lang.Closure(this, "increment_item_id", 1157661047);
					}
					
					
					default:
					{
						return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Calls the method matching hash, converting the dynargs entries in positional order to
		/// the declared parameter types. Methods that return nothing break out of the switch, and
		/// nullable results are returned as dynamic values.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			unchecked {
				switch (hash) {
					case 2022210874:
					{
						return this.getAnyItemByType(global::haxe.lang.Runtime.toString(((object) (dynargs[0]) ))).toDynamic();
					}
					
					
					case 991246260:
					{
						return this.getItemByTypeAndState(global::haxe.lang.Runtime.toString(((object) (dynargs[0]) )), global::haxe.root.Array<int>.__hx_cast<int>(((global::haxe.root.Array) (dynargs[1]) ))).toDynamic();
					}
					
					
					case 1369377510:
					{
						return this.hasMapItemOfType(global::haxe.lang.Runtime.toString(((object) (dynargs[0]) )));
					}
					
					
					case 891307432:
					{
						return this.getItemsByMapItemType(global::haxe.lang.Runtime.toString(((object) (dynargs[0]) )));
					}
					
					
					case 224403291:
					{
						return this.getItemsByType(global::haxe.lang.Runtime.toString(((object) (dynargs[0]) )));
					}
					
					
					case 1511427146:
					{
						this.removeFromTypeIndex(global::haxe.lang.Runtime.toInt(((object) (dynargs[0]) )), global::haxe.lang.Runtime.toString(((object) (dynargs[1]) )));
						break;
					}
					
					
					case 2141810780:
					{
						this.addToTypeIndex(global::haxe.lang.Runtime.toInt(((object) (dynargs[0]) )), global::haxe.lang.Runtime.toString(((object) (dynargs[1]) )));
						break;
					}
					
					
					case 771030928:
					{
						this.completeItemUpgrade(global::haxe.lang.Runtime.toInt(((object) (dynargs[0]) )), ((double) (global::haxe.lang.Runtime.toDouble(dynargs[1])) ));
						break;
					}
					
					
					case 427845379:
					{
						this.updateMapItemModel(global::haxe.lang.Runtime.toInt(((object) (dynargs[0]) )));
						break;
					}
					
					
					case 1752641732:
					{
						// dynargs[1] is passed as coords without conversion. Entries 5 and 6 go
						// through ofDynamic, so a null rotation or upgrade arrives as "no value"
						// and the method's defaults apply.
						this.moveItem(global::haxe.lang.Runtime.toInt(((object) (dynargs[0]) )), dynargs[1], global::haxe.lang.Runtime.toString(((object) (dynargs[2]) )), global::haxe.lang.Runtime.toString(((object) (dynargs[3]) )), ((double) (global::haxe.lang.Runtime.toDouble(dynargs[4])) ), global::haxe.lang.Null<object>.ofDynamic<int>(dynargs[5]), global::haxe.lang.Null<object>.ofDynamic<bool>(dynargs[6]));
						break;
					}
					
					
					case 1121910647:
					{
						this.removeItem(global::haxe.lang.Runtime.toInt(((object) (dynargs[0]) )), global::haxe.lang.Runtime.toString(((object) (dynargs[1]) )));
						break;
					}
					
					
					case 33359828:
					{
						this.addItem(global::haxe.lang.Runtime.toString(((object) (dynargs[0]) )), dynargs[1], global::haxe.lang.Runtime.toString(((object) (dynargs[2]) )), ((double) (global::haxe.lang.Runtime.toDouble(dynargs[3])) ), global::haxe.lang.Null<object>.ofDynamic<int>(dynargs[4]));
						// For addItem, dynargs[4] is the optional rotation, which defaults to 0
						// when it is null.
						break;
					}
					
					
					case 1157661047:
					{
						return this.increment_item_id();
					}
					
					
					default:
					{
						return base.__hx_invokeField(field, hash, dynargs);
					}
					
				}
				
			}
			// Reached only after a method that returns nothing, so dynamic callers get a null
			// result.
			return default(object);
		}
		
		
	}
}
