/*
 * Keeps an inventory of deferred items in shared storage, each under
 * player.item_storage.items.<n>, where n comes from a persistent counter, and turns them into game
 * objects when they are used. storeItem records a type id and an item type. useItem reads the
 * record back, dispatches on item_type to the forge, dragon renaming, egg creation or map
 * placement, and then clears the slot. moveDeferredForgeItems sweeps the storage and hands every
 * armor entry straight to the forge. The counter at player.item_storage.last_item_index is shared
 * state that storeItem advances on each call.
 */
namespace mimevel.modules {
	public class PlayerItemStorage : haxe.lang.HxObject {
		
		public PlayerItemStorage(haxe.lang.EmptyObject empty)  {
		}
		
		
		public PlayerItemStorage()  {
			global::mimevel.modules.PlayerItemStorage.__hx_ctor_mimevel_modules_PlayerItemStorage(this);
		}
		
		
		public static   void __hx_ctor_mimevel_modules_PlayerItemStorage(global::mimevel.modules.PlayerItemStorage __hx_this) {
		}
		
		
		/// <summary>
		/// The slot number comes from incremenId, so each stored item gets a fresh slot and never
		/// overwrites an earlier one. The record holds item_type and type_id fields, which useItem
		/// and moveDeferredForgeItems read back by those names.
		/// </summary>
		public   void storeItem(string typeId, string itemType) {
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(this.incremenId())), ((object) (new haxe.lang.DynamicObject(new int[]{1826096294, 2027188096}, new object[]{((object) (itemType) ), ((object) (typeId) )}, new int[0], new double[0])) ));
		}
		
		
		/// <summary>
		/// itemId must name an occupied slot, or the method throws before any side effect. The slot
		/// is cleared only after a branch succeeds, so any error thrown below leaves the item in
		/// storage.
		/// </summary>
		public virtual   void useItem(int itemId, string archipelagoTypeId, double time, object coords, string name) {
			if (!(global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(itemId))))) {
				throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Объекта [", global::haxe.lang.Runtime.toString(itemId)), "] нет в хранишище"), default(string)));
			}
			
			object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(itemId)), true);
			string item_type = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object) (item) ), "item_type", 1826096294, true));
			switch (((string) (item_type) )) {
				case "amulet":
				case "armor":
				{
					global::haxe.root.globals.context.forge.createForgeItem(global::mimevel._StateTypes.StoredItemType_Impl_.toForgeItemType(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object) (item) ), "item_type", 1826096294, true))), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object) (item) ), "type_id", 2027188096, true)), default(global::haxe.lang.Null<bool>));
					break;
				}
				
				
				case "buffed_dragon":
				{
					// With a null name nothing is renamed, yet the slot is still cleared below.
					// type_id is parsed as the dragon's integer id, so a stored "17" renames
					// dragon 17.
					if (!(object.Equals((name), (default(string))))) {
						global::mimevel.modules.Dragons dragons = global::haxe.root.globals.context.map.dragons;
						global::haxe.lang.Null<int> id = global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object) (item) ), "type_id", 2027188096, true)));
						dragons.renameDragon(((int) (id.@value) ), ((string) (name) ));
					}
					
					break;
				}
				
				
				default:
				{
					// Every other item type is resolved against the map_items definition named by
					// type_id; the copy is inspected only for which fields it has.
					object tempDyn = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((object) ("map_items") ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object) (item) ), "type_id", 2027188096, true))})));
					if (tempDyn == null) {
						throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для объекта хранилища [", global::haxe.lang.Runtime.toString(itemId)), ":"), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object) (item) ), "type_id", 2027188096, true))), "] не существует дефа"), default(string)));
					}
					
					// A rate field marks a dragon item: an egg is created in the archipelago's
					// nursery, or in any nursery with room when that one cannot take the egg.
					if (global::haxe.root.Reflect.hasField(tempDyn, "rate")) {
						int nurseryId = global::haxe.root.globals.context.map.tryFindNurseryInArhipelago(archipelagoTypeId);
						if (!(global::haxe.root.globals.context.map.checkNurseryCanPlaceEgg(nurseryId))) {
							nurseryId = global::haxe.root.globals.context.map.getAvailableNurseryToPlaceEgg();
						}
						
						global::haxe.root.Array<object> reason = global::mimevel.modules._Reason.Reason_Impl_.createUseDefferedDragon(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object) (item) ), "type_id", 2027188096, true)));
						global::haxe.root.globals.context.map.dragons.createEgg(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object) (item) ), "type_id", 2027188096, true)), nurseryId, time, reason);
					}
					else if (global::haxe.root.Reflect.hasField(tempDyn, "width")) {
						if (coords == null) {
							throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Не переданы координаты объекта [", global::haxe.lang.Runtime.toString(itemId)), "]"), default(string)));
						}
						
						global::haxe.root.globals.context.map.items.addItem(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object) (item) ), "type_id", 2027188096, true)), coords, archipelagoTypeId, time, default(global::haxe.lang.Null<int>));
					}
					else {
						// A definition with neither a rate nor a width field is rejected.
						throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка использовать неизвестный тип объекта для [", global::haxe.lang.Runtime.toString(itemId)), "]"), default(string)));
					}
					
					break;
				}
				
			}
			
			// Writing null clears the slot only after a successful use; every throw above skips
			// this step.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(itemId)), default(object));
		}
		
		
		/// <summary>
		/// Does nothing when no items exist. Keys are visited in the order orderedKeys returns.
		/// Only entries whose item_type is exactly armor are moved, with false passed as the
		/// forge's third argument. Each moved slot is cleared while the key list, built before the
		/// loop, stays fixed.
		/// </summary>
		public virtual   void moveDeferredForgeItems() {
			if (!(global::haxe.root.globals.context.storage.has_property("player.item_storage.items"))) {
				return;
			}
			
			object itemStorage = global::haxe.root.globals.context.storage.getProperty("player.item_storage.items", true);
			int _g = 0;
			global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(itemStorage);
			while (_g < _g1.length) {
				string key = global::haxe.lang.Runtime.toString(_g1[_g]);
				++_g;
				
				object item = global::haxe.root.Reflect.@field(itemStorage, key);
				if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "item_type", 1826096294, true)), "armor")) {
					global::haxe.root.globals.context.forge.createForgeItem("armor", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(((object) (item) ), "type_id", 2027188096, true)), ( new global::haxe.lang.Null<bool>(false, true) ));
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.item_storage.items.", key), default(object));
				}
				
			}
		}
		
		
		/// <summary>
		/// Reads the last index, adds one, stores the result and returns it: with no stored index
		/// the first id is 1, then 2, 3 and so on. A call whose id goes unused still consumes a
		/// number.
		/// </summary>
		public virtual   int incremenId() {
			int id = ( (global::haxe.root.globals.context.storage.has_property("player.item_storage.last_item_index")) ? ((int) ((global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.item_storage.last_item_index", true)) + 1)) ) : ((int) (1) ));
			global::haxe.root.globals.context.storage.set_property("player.item_storage.last_item_index", ((object) (id) ));
			return id;
		}
		
		
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 220610016:
				{
					return new global::haxe.lang.Closure(this, "incremenId", 220610016);
				}
				
				
				case 2124370057:
				{
					return new global::haxe.lang.Closure(this, "moveDeferredForgeItems", 2124370057);
				}
				
				
				case 1416318202:
				{
					return new global::haxe.lang.Closure(this, "useItem", 1416318202);
				}
				
				
				case 568134036:
				{
					return new global::haxe.lang.Closure(this, "storeItem", 568134036);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// Maps each method hash to a typed call, converting the dynamic arguments in declaration
		/// order. Only incremenId returns a value; the other matched cases return null.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 220610016:
				{
					return this.incremenId();
				}
				
				
				case 2124370057:
				{
					this.moveDeferredForgeItems();
					break;
				}
				
				
				case 1416318202:
				{
					this.useItem(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ), global::haxe.lang.Runtime.toString(dynargs[1]), global::haxe.lang.Runtime.toDouble(dynargs[2]), dynargs[3], global::haxe.lang.Runtime.toString(dynargs[4]));
					break;
				}
				
				
				case 568134036:
				{
					this.storeItem(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return default(object);
		}
		
		
		private static   System.Collections.Generic.Dictionary<string, int> cze;
		
	}
}
