/*
 * Tracks which map items sit on which archipelago, and answers lookups that join archipelago
 * definitions with saved map state. Definitions come from context.defs under "archipelagos", and
 * each has an "islands" array of records carrying island_id. Saved state lives in context.storage:
 * "map.archipelagos.<archipelagoId>.<itemId>" flags, "map.items.<itemId>" records with type_id,
 * and "map.islands.<mapIslandId>" records with type_id, state and habitat_ids. addMapItemTo and
 * removeMapItemFrom write the per-item flags that haveItemAt, getMapItemsAt and the item-based
 * lookups later read, and since all state sits in the shared global context, instances hold no
 * fields of their own. __hx_getField and __hx_invokeField expose the instance methods to dynamic
 * callers by field-name hash.
 */
namespace mimevel.modules {
	using System;
	using global::haxe.lang;
	public class Archipelagos : global::haxe.lang.HxObject {
		
		/// <summary>
		/// The EmptyObject overload does no setup and skips the static init routine that the
		/// parameterless constructor calls.
		/// </summary>
		public Archipelagos(global::haxe.lang.EmptyObject empty) {
		}
		
		public Archipelagos() {
			global::mimevel.modules.Archipelagos.__hx_ctor_mimevel_modules_Archipelagos(this);
		}
		
		
		/// <summary>
		/// Static init routine shared by construction; its body is empty because the class keeps no
		/// per-instance state.
		/// </summary>
		public static void __hx_ctor_mimevel_modules_Archipelagos(global::mimevel.modules.Archipelagos __hx_this) {
		}
		
		
		/// <summary>
		/// Returns the id of the first defined archipelago whose islands list holds a record with
		/// island_id equal to islandId, or null when none does. Archipelagos are tried in
		/// orderedKeys order, so if two definitions list the same island, the earlier key wins.
		/// </summary>
		public static string detectArchipelago(string islandId) {
			{
				int _g = 0;
				// The keys of the "archipelagos" definitions node are the archipelago ids iterated
				// below.
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"archipelagos"}))));
				while (_g < _g1.length) {
					string id = global::haxe.lang.Runtime.toString(_g1[_g]);
					_g = (_g + 1);
					{
						int _g2 = 0;
						// Re-reads this archipelago's definition and takes its islands array; each
						// element is a record matched by its island_id field.
						global::haxe.root.Array<object> _g11 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"archipelagos", id}))), "islands", ((int) (2031115262) ), true)) )) ));
						while (_g2 < _g11.length) {
							object island = _g11[_g2];
							_g2 = (_g2 + 1);
							if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(island, "island_id", ((int) (583992901) ), true)), islandId)) {
								return id;
							}
						}
					}
				}
			}
			
			return null;
		}
		
		
		/// <summary>
		/// Marks the item as belonging to the archipelago by writing true to
		/// "map.archipelagos.&lt;archipelagoTypeId&gt;.&lt;itemId&gt;"; for example, itemId 42 with
		/// "north" sets "map.archipelagos.north.42". Neither id is checked here.
		/// </summary>
		public void addMapItemTo(int itemId, string archipelagoTypeId) {
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.archipelagos.", archipelagoTypeId), "."), global::haxe.lang.Runtime.toString(((object) (itemId) ))), ((object) (true) ));
		}
		
		
		/// <summary>
		/// Clears an item's flag on an archipelago. With a null archipelagoTypeId it first finds
		/// the archipelago by scanning stored flags; otherwise it requires that archipelago's
		/// storage node to exist. It throws when the named node is missing or when the scan finds
		/// no archipelago holding the item.
		/// </summary>
		public virtual void removeMapItemFrom(int itemId, string archipelagoTypeId) {
			if (string.Equals(archipelagoTypeId, default(string))) {
				// The scan walks saved state rather than definitions, so it finds items on any
				// archipelago present in storage.
				object archs = global::haxe.root.globals.context.storage.getProperty("map.archipelagos", false);
				bool ok = false;
				{
					int _g = 0;
					global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(archs);
					while (_g < _g1.length) {
						string arch = global::haxe.lang.Runtime.toString(_g1[_g]);
						_g = (_g + 1);
						{
							int _g2 = 0;
							global::haxe.root.Array<object> _g11 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(global::haxe.root.Reflect.field(archs, arch));
							while (_g2 < _g11.length) {
								string item_id = global::haxe.lang.Runtime.toString(_g11[_g2]);
								_g2 = (_g2 + 1);
								// Item keys are parsed back to integers, so key "42" matches
								// itemId 42. On a match, archipelagoTypeId is overwritten with the
								// archipelago key, and the two ok checks stop both loops at the
								// first hit.
								if (((global::haxe.root.Std.parseInt(item_id).@value) == itemId)) {
									archipelagoTypeId = arch;
									ok = true;
								}
								
								if (ok) {
									break;
								}
								
							}
							
						}
						
						if (ok) {
							break;
						}
						
					}
					
				}
				
			}
			else {
				// Only the archipelago node is checked here; the item's own flag need not exist
				// for the write below to proceed.
				if ( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.archipelagos.", archipelagoTypeId))) ) {
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка удалить объект с несуществующего архипелага ", archipelagoTypeId), "!"), default(string)));
				}
				
			}
			
			// The id can be null here only when the scan found nothing, since the other branch
			// starts with a non-null id.
			if (string.Equals(archipelagoTypeId, default(string))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("ID удаляемого объекта ", global::haxe.lang.Runtime.toString(((object) (itemId) ))), " не зарегистрирован ни на одном из архипелагов!"), default(string)));
			}
			
			// Clears the flag by writing a null Null<bool> value to the same key that addMapItemTo
			// set to true.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.archipelagos.", archipelagoTypeId), "."), global::haxe.lang.Runtime.toString(((object) (itemId) ))), default(global::haxe.lang.Null<bool>).toDynamic());
		}
		
		
		/// <summary>
		/// Reports whether the flag key "map.archipelagos.&lt;archipelagoTypeId&gt;.&lt;itemId&gt;"
		/// exists, without reading its value.
		/// </summary>
		public bool haveItemAt(string archipelagoTypeId, int itemId) {
			return global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.archipelagos.", archipelagoTypeId), "."), global::haxe.lang.Runtime.toString(((object) (itemId) ))));
		}
		
		
		/// <summary>
		/// Returns true when any item stored under the archipelago has a "map.items.&lt;itemId&gt;"
		/// record whose type_id equals typeId, stopping at the first match; returns false when the
		/// archipelago has no items.
		/// </summary>
		public bool haveItemsAt(string archipelagoTypeId, string typeId) {
			bool found = false;
			{
				int _g = 0;
				// Unlike getMapItemsAt, this does not check first that the archipelago node
				// exists.
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.archipelagos.", archipelagoTypeId), false));
				while (_g < _g1.length) {
					string item = global::haxe.lang.Runtime.toString(_g1[_g]);
					_g = (_g + 1);
					// Each flag key doubles as the item id used to build the "map.items." key of
					// the item's record.
					if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", item), true), "type_id", ((int) (2027188096) ), true)), typeId)) {
						found = true;
						break;
					}
					
				}
				
			}
			
			return found;
		}
		
		
		/// <summary>
		/// Returns the archipelago's item ids as integers in orderedKeys order, and throws when the
		/// archipelago has no storage node; for keys "7" and "12" the result is [7, 12].
		/// </summary>
		public virtual global::haxe.root.Array<int> getMapItemsAt(string archipelagoTypeId) {
			global::haxe.root.Array<int> res = new global::haxe.root.Array<int>(new int[]{});
			if ( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.archipelagos.", archipelagoTypeId))) ) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка получить список объектов несуществующего архипелага ", archipelagoTypeId), "!"), default(string)));
			}
			
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.archipelagos.", archipelagoTypeId), false));
				while (_g < _g1.length) {
					string o = global::haxe.lang.Runtime.toString(_g1[_g]);
					_g = (_g + 1);
					// The parseInt value is taken directly, relying on the keys being the integer
					// ids that addMapItemTo wrote.
					res.push(global::haxe.root.Std.parseInt(o).@value);
				}
				
			}
			
			return res;
		}
		
		
		/// <summary>
		/// Lists the archipelago ids that have a node in saved state, which can differ from the ids
		/// in the definitions used by detectArchipelago and the type-id lookups.
		/// </summary>
		public virtual global::haxe.root.Array<object> getAvailableArchipelagoTypeIDs() {
			return global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty("map.archipelagos", false));
		}
		
		
		/// <summary>
		/// Returns the first defined archipelago, in orderedKeys order, whose flag key for item_id
		/// exists in storage, or null. Because it iterates definitions, an item stored under an
		/// archipelago missing from the definitions is not found here, unlike with the null-id scan
		/// in removeMapItemFrom.
		/// </summary>
		public virtual string getArchipelagoTypeIdByItemId(int item_id) {
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"archipelagos"}))));
				while (_g < _g1.length) {
					string id = global::haxe.lang.Runtime.toString(_g1[_g]);
					_g = (_g + 1);
					if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.archipelagos.", id), "."), global::haxe.lang.Runtime.toString(((object) (item_id) ))))) {
						return id;
					}
					
				}
				
			}
			
			return null;
		}
		
		
		/// <summary>
		/// Returns the first defined archipelago holding at least one stored item whose "map.items"
		/// record has a type_id equal to type_id, or null when none does. The flag res is reset for
		/// each archipelago, and its loop stops at the first matching item.
		/// </summary>
		public virtual string getArchipelagoTypeIdByItemTypeId(string type_id) {
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"archipelagos"}))));
				while (_g < _g1.length) {
					string id = global::haxe.lang.Runtime.toString(_g1[_g]);
					_g = (_g + 1);
					bool res = false;
					{
						int _g2 = 0;
						global::haxe.root.Array<object> _g11 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.archipelagos.", id), false));
						while (_g2 < _g11.length) {
							string item_id = global::haxe.lang.Runtime.toString(_g11[_g2]);
							_g2 = (_g2 + 1);
							if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", item_id), true), "type_id", ((int) (2027188096) ), true)), type_id)) {
								res = true;
								break;
							}
							
						}
						
					}
					
					if (res) {
						return id;
					}
					
				}
				
			}
			
			return null;
		}
		
		
		/// <summary>
		/// Counts habitats across every saved map island whose type_id matches an island_id in the
		/// archipelago's definition, summing the lengths of their habitat_ids arrays. For example,
		/// islands [A] with map islands 1 (type A, 3 habitats), 2 (type A, no habitat_ids) and 3
		/// (type B, 2 habitats) give 3.
		/// </summary>
		public virtual int getHabitatCount(string archipelagoTypeId) {
			int res = 0;
			object archipelago = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"archipelagos", archipelagoTypeId})));
			// Throws an error naming the archipelago when its definition has no islands array.
			if (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(archipelago, "islands", ((int) (2031115262) ), true)) )) ) == default(object))) {
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Поле islands не может быть null! Архипелаг: ", archipelagoTypeId), default(string)));
			}
			
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(archipelago, "islands", ((int) (2031115262) ), true)) )) ));
				while (_g < _g1.length) {
					object island = _g1[_g];
					_g = (_g + 1);
					{
						int _g2 = 0;
						// The full "map.islands" key list is re-read and scanned once per defined
						// island, so the work grows with defined islands times map islands.
						global::haxe.root.Array<object> _g11 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty("map.islands", true));
						while (_g2 < _g11.length) {
							string map_island_id = global::haxe.lang.Runtime.toString(_g11[_g2]);
							_g2 = (_g2 + 1);
							if ( ! (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.islands.", map_island_id), true), "type_id", ((int) (2027188096) ), true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(island, "island_id", ((int) (583992901) ), true)))) ) {
								continue;
							}
							
							// Map islands without a habitat_ids entry add nothing instead of
							// failing.
							if ( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.islands.", map_island_id), ".habitat_ids"))) ) {
								continue;
							}
							
							res += ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.islands.", map_island_id), ".habitat_ids"), true)) )) )).length;
						}
						
					}
					
				}
				
			}
			
			return res;
		}
		
		
		/// <summary>
		/// Returns the type_ids of saved map islands whose state.state_id equals 2 and whose
		/// type_id appears among the archipelago's defined islands. A type id is pushed once per
		/// matching map island, so it repeats when several map islands share it, and the order
		/// follows the orderedKeys of "map.islands".
		/// </summary>
		public virtual global::haxe.root.Array<object> getAvailableIslands(string archipelagoTypeId) {
			global::haxe.root.Array<object> res = new global::haxe.root.Array<object>(new object[]{});
			// Turns the defined island records into a list of their island_id values, using one
			// shared function instance that is created on first use and cached in its static
			// field.
			global::haxe.root.Array<object> archipelago_islands_ids = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"archipelagos", archipelagoTypeId})), "islands", ((int) (2031115262) ), true)) )) )).map<object>(((global::haxe.lang.Function) (global::mimevel.modules.Archipelagos_getAvailableIslands_241__Fun.__hx_current ?? (global::mimevel.modules.Archipelagos_getAvailableIslands_241__Fun.__hx_current = new global::mimevel.modules.Archipelagos_getAvailableIslands_241__Fun())) ));
			object islands_states = global::haxe.root.globals.context.storage.getProperty("map.islands", false);
			{
				int _g = 0;
				global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(islands_states);
				while (_g < _g1.length) {
					string island_id = global::haxe.lang.Runtime.toString(_g1[_g]);
					_g = (_g + 1);
					object island_state = global::haxe.root.Reflect.field(islands_states, island_id);
					// state_id is read as a number and cast to int before it is compared with 2.
					if ((((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(island_state, "state", ((int) (67859985) ), true), "state_id", ((int) (1602706569) ), true)) ) == 2)) {
						// indexOf looks up the map island's type_id, taken as a string, among the
						// defined island ids.
						if (((archipelago_islands_ids).indexOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(island_state, "type_id", ((int) (2027188096) ), true)), default(global::haxe.lang.Null<int>)) >= 0)) {
							res.push(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(island_state, "type_id", ((int) (2027188096) ), true)));
						}
						
					}
					
				}
				
			}
			
			return res;
		}
		
		
		/// <summary>
		/// Resolves a field-name hash to a closure bound to this instance for each public method,
		/// so dynamic callers can fetch the methods as values; any other hash goes to the base
		/// class.
		/// </summary>
		public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			unchecked {
				switch (hash) {
					case 1101876715:
					{
						return new global::haxe.lang.Closure(((object) (this) ), "getAvailableIslands", ((int) (1101876715) ));
					}
					
					
					case 972012446:
					{
						return new global::haxe.lang.Closure(((object) (this) ), "getHabitatCount", ((int) (972012446) ));
					}
					
					
					case 1590958467:
					{
						return new global::haxe.lang.Closure(((object) (this) ), "getArchipelagoTypeIdByItemTypeId", ((int) (1590958467) ));
					}
					
					
					case 1421205801:
					{
						return new global::haxe.lang.Closure(((object) (this) ), "getArchipelagoTypeIdByItemId", ((int) (1421205801) ));
					}
					
					
					case 1771013388:
					{
						return new global::haxe.lang.Closure(((object) (this) ), "getAvailableArchipelagoTypeIDs", ((int) (1771013388) ));
					}
					
					
					case 1553148429:
					{
						return new global::haxe.lang.Closure(((object) (this) ), "getMapItemsAt", ((int) (1553148429) ));
					}
					
					
					case 799111051:
					{
						return new global::haxe.lang.Closure(((object) (this) ), "haveItemsAt", ((int) (799111051) ));
					}
					
					
					case 244321646:
					{
						return new global::haxe.lang.Closure(((object) (this) ), "haveItemAt", ((int) (244321646) ));
					}
					
					
					case 961181941:
					{
						return new global::haxe.lang.Closure(((object) (this) ), "removeMapItemFrom", ((int) (961181941) ));
					}
					
					
					case 1799173833:
					{
						return new global::haxe.lang.Closure(((object) (this) ), "addMapItemTo", ((int) (1799173833) ));
					}
					
					
					default:
					{
						return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Calls the method chosen by field-name hash with the arguments from dynargs, converting
		/// each through Runtime.toString or Runtime.toInt to the parameter type; any other hash
		/// goes to the base class.
		/// </summary>
		public override object __hx_invokeField(string @field, int hash, global::haxe.root.Array dynargs) {
			unchecked {
				switch (hash) {
					case 1101876715:
					{
						return this.getAvailableIslands(global::haxe.lang.Runtime.toString(dynargs[0]));
					}
					
					
					case 972012446:
					{
						return this.getHabitatCount(global::haxe.lang.Runtime.toString(dynargs[0]));
					}
					
					
					case 1590958467:
					{
						return this.getArchipelagoTypeIdByItemTypeId(global::haxe.lang.Runtime.toString(dynargs[0]));
					}
					
					
					case 1421205801:
					{
						return this.getArchipelagoTypeIdByItemId(global::haxe.lang.Runtime.toInt(dynargs[0]));
					}
					
					
					case 1771013388:
					{
						return this.getAvailableArchipelagoTypeIDs();
					}
					
					
					case 1553148429:
					{
						return this.getMapItemsAt(global::haxe.lang.Runtime.toString(dynargs[0]));
					}
					
					
					case 799111051:
					{
						return this.haveItemsAt(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
					}
					
					
					case 244321646:
					{
						return this.haveItemAt(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]));
					}
					
					
					case 961181941:
					{
						this.removeMapItemFrom(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
						// The two void methods break out of the switch and so return null through
						// the final return.
						break;
					}
					
					
					case 1799173833:
					{
						this.addMapItemTo(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
						break;
					}
					
					
					default:
					{
						return base.__hx_invokeField(@field, hash, dynargs);
					}
					
				}
				
				return default(object);
			}
		}
		
	}
}
