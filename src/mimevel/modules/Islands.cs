/*
 * Manages islands in the shared game storage: buying, summoning, tracking the amplifiers and
 * habitats placed on each, and working out map bounds from island definitions. Methods read
 * definitions through context.defs and read and write island records under
 * "map.islands.<item_id>", with a type index under "map.item_type_index.<type_id>.<item_id>".
 * buyIsland creates the record. summonIsland needs the island's state_id to be 1 and moves it to
 * 2. The amplifier and habitat methods keep the id lists and amplifier totals in storage in step,
 * then ask context.map.dragons to recalculate. __hx_getField and __hx_invokeField let the same
 * methods be found and called by field-name hash.
 */
using System;
using haxe.lang;
using haxe.root;

namespace mimevel.modules
{
	/// <summary>
	/// Holds no fields of its own; every method works on the global context, so one instance
	/// behaves like any other.
	/// </summary>
	public class Islands : haxe.lang.HxObject
	{
		/// <summary>
		/// Builds an instance without running the shared constructor body, used when the runtime
		/// creates objects reflectively.
		/// </summary>
		public    Islands(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public    Islands()
		{
			// Sends normal construction through the static constructor body so that both
			// construction paths share one body.
			global::mimevel.modules.Islands.__hx_ctor_mimevel_modules_Islands(this);
		}
		
		
		public static  void __hx_ctor_mimevel_modules_Islands(global::mimevel.modules.Islands __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns the first key listed under "map.item_type_index.&lt;type&gt;", parsed as an int;
		/// buyIsland writes the item ids there as keys. The loop returns on its first pass, so an
		/// index with no keys, or no index at all, falls through to the throw. Example: keys ["17"]
		/// give 17.
		/// </summary>
		public virtual  int getIslandID(string islandTypeID)
		{
			// Checks first so that a missing type gives the "not found" error rather than a failed
			// storage read.
			if (global::haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("map.item_type_index.", islandTypeID)))
			{
				global::haxe.root.Array<object> tmp = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(global::haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("map.item_type_index.", islandTypeID), true));
				
				int tmp1 = 0;
				while (( tmp1 < tmp.length ))
				{
					return global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(tmp[0])).@value;
				}
			}
			
			// Reached when the type was never bought or its index holds no keys.
			throw haxe.lang.HaxeException.wrap(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("No island with type_id ", islandTypeID), " found!"));
		}
		
		
		/// <summary>
		/// Collects the type_id of every stored island record, in key order; two islands of the
		/// same type give duplicate entries, and no islands give an empty array.
		/// </summary>
		public virtual  global::haxe.root.Array<object> getAvailableIslandTypeIDs()
		{
			// The second argument is false here, unlike the other storage reads in this class.
			object isles = global::haxe.root.globals.context.storage.getProperty("map.islands", false);
			global::haxe.root.Array<object> result = new global::haxe.root.Array<object>(new object[]{});
			int _g = 0;
			global::haxe.root.Array<object> tmp = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(isles);
			while (( _g < tmp.length ))
			{
				string islandID = global::haxe.lang.Runtime.toString(tmp[_g]);
				_g++;
				result.push(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(isles, islandID), "type_id", ((int) (2027188096) ), true)));
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Charges for and stores a new island of the given type. Nothing is written unless the
		/// type has no existing items and its definition has at least one state. buyForRealBalance
		/// defaults to false when the caller passes no value.
		/// </summary>
		public virtual  void buyIsland(string typeId, double time, global::haxe.lang.Null<bool> buyForRealBalance)
		{
			bool _buyForRealBalance = ( ( ! (buyForRealBalance.hasValue) ) ? (false) : (buyForRealBalance.@value) );
			// An island type may exist only once on the map; any existing item of this type aborts
			// the purchase before money is taken.
			if (( global::haxe.root.globals.context.map.items.getItemsByType(typeId).length > 0 ))
			{
				throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("This island is already built", default(string)));
			}
			
			// Works on a copy of the definition so that reading from it cannot alter the shared
			// defs.
			object mapItemDescription = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", typeId})));
			// The first state is read further down, so an empty states list is rejected before the
			// purchase.
			if (( ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(mapItemDescription, "states", ((int) (100391234) ), true)) ))) ).length == 0 ))
			{
				throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("В описании объекта ", typeId), " нет состояний!"), default(string)));
			}
			
			// The cost depends on the time passed in, and market.buy is called before any record
			// is written; if buy throws, storage is left untouched.
			object amount = global::haxe.root.globals.context.map.getItemBuyCost(typeId, time);
			global::haxe.root.globals.context.market.buy(typeId, amount, global::mimevel.modules._Reason.Reason_Impl_.CreateBuy(typeId), new global::haxe.lang.Null<bool>(_buyForRealBalance, true));
			object mapItemFirstState = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(mapItemDescription, "states", ((int) (100391234) ), true)) ))) )[0];
			double coolDownTime = 0;
			// A missing or zero duration leaves coolDownTime at 0. Otherwise it is an absolute
			// time. Example: time 1000 and duration 60 give 1060.
			if (( global::haxe.root.Reflect.hasField(mapItemFirstState, "duration") && ! (haxe.lang.Runtime.eq(haxe.lang.Runtime.getField(mapItemFirstState, "duration", ((int) (344854356) ), true), ((int) (0) ))) ))
			{
				coolDownTime = ( (time) + global::haxe.lang.Null<object>.ofDynamic<int>(haxe.lang.Runtime.getField(mapItemFirstState, "duration", ((int) (344854356) ), true)).@value );
			}
			
			object mapItem = default(object);
			// Takes a fresh id from the shared item counter, so island ids and other map item ids
			// share one number space.
			int newID = global::haxe.root.globals.context.map.items.increment_item_id();
			// The state starts with state_id 0 and also carries coolDownTime and time.
			// summonIsland later requires state_id 1, so something outside this class must advance
			// it.
			object newMapItemState = (object) new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{348294151, 486160665, 1602706569}, new double[]{((double) (coolDownTime) ), ((double) (time) ), ((double) (0) )});
			// The record holds state, type_id, the time and item_id.
			mapItem = (object) new haxe.lang.DynamicObject(new int[]{67859985, 2027188096}, new object[]{newMapItemState, typeId}, new int[]{1291635725, 1602280135}, new double[]{((double) (time) ), ((double) (newID) )});
			// Writes the index entry that getIslandID reads, for example
			// "map.item_type_index.isle_a.42" = true.
			global::haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("map.item_type_index.", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(mapItem, "type_id", ((int) (2027188096) ), true))), "."), haxe.lang.Runtime.toString(((int) (haxe.lang.Runtime.getField_f(mapItem, "item_id", ((int) (1602280135) ), true)) ))), ((object) (true) ));
			// Stores the whole record under its id; summonIsland and the amplifier and habitat
			// methods read it back from here.
			global::haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat("map.islands.", haxe.lang.Runtime.toString(((int) (haxe.lang.Runtime.getField_f(mapItem, "item_id", ((int) (1602280135) ), true)) ))), ((object) (mapItem) ));
		}
		
		
		/// <summary>
		/// Activates a bought island. It requires state_id 1 and moves it to 2, then widens the map
		/// bounds to cover the island's squares and places every item listed in the island
		/// definition.
		/// </summary>
		public virtual  void summonIsland(int itemId, double time)
		{
			object targetIsland = global::haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("map.islands.", haxe.lang.Runtime.toString(((int) (itemId) ))), true);
			// Rejects islands that are still at state 0 and ones that were already summoned.
			// Nothing has changed yet when this throws.
			if (( ((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(targetIsland, "state", ((int) (67859985) ), true), "state_id", ((int) (1602706569) ), true)) ) != 1 ))
			{
				throw haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Invalid state: island already summoned or is not ready yet", default(string)));
			}
			
			// The state changes before bounds and items are updated, so an exception in a later
			// step leaves the island summoned.
			global::haxe.root.globals.context.map.changeMapItemState(itemId, 2, time, default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<double>), default(global::haxe.lang.Null<bool>));
			object mapItemDescription = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(targetIsland, "type_id", ((int) (2027188096) ), true))})));
			// The stored bounds object is mutated in place and then written back.
			object newBoundaries = global::haxe.root.globals.context.storage.getProperty("map.options.size", true);
			int _g = 0;
			global::haxe.root.Array<object> tmp = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(haxe.lang.Runtime.getField(mapItemDescription, "squares", ((int) (2060355894) ), true));
			while (( _g < tmp.length ))
			{
				string square = global::haxe.lang.Runtime.toString(tmp[_g]);
				_g++;
				// Only squares flagged true in the definition count toward the bounds.
				if (( haxe.lang.Runtime.toBool(global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.root.Reflect.field(haxe.lang.Runtime.getField(mapItemDescription, "squares", ((int) (2060355894) ), true), square)).@value) ))
				{
					// Square keys have the form "<x>x<z>". Each tile spans 32 units, so tile x
					// covers x*32 up to (x+1)*32. Example: "3x-2" pushes left down to at most 96,
					// right up to at least 128, back down to at most -64, and front up to at least
					// -32.
					global::haxe.root.Array<object> squareParts = global::haxe.lang.StringExt.split(square, "x");
					global::haxe.lang.Null<int> tileXStart = default(global::haxe.lang.Null<int>);
					tileXStart = global::haxe.root.Std.parseInt(haxe.lang.Runtime.toString(squareParts[0]));
					global::haxe.lang.Null<int> tileZStart = default(global::haxe.lang.Null<int>);
					tileZStart = global::haxe.root.Std.parseInt(haxe.lang.Runtime.toString(squareParts[1]));
					// The four checks only ever widen the bounds; a square already inside them
					// changes nothing.
					if (( ((int) (haxe.lang.Runtime.getField_f(newBoundaries, "left", ((int) (1202718727) ), true)) ) > ( tileXStart.@value * 32 ) ))
					{
						haxe.lang.Runtime.setField_f(newBoundaries, "left", ((int) (1202718727) ), ((double) (( tileXStart.@value * 32 )) ));
					}
					
					if (( ((int) (haxe.lang.Runtime.getField_f(newBoundaries, "right", ((int) (1768164316) ), true)) ) < ( ( tileXStart.@value + 1 ) * 32 ) ))
					{
						haxe.lang.Runtime.setField_f(newBoundaries, "right", ((int) (1768164316) ), ((double) (( ( tileXStart.@value + 1 ) * 32 )) ));
					}
					
					if (( ((int) (haxe.lang.Runtime.getField_f(newBoundaries, "back", ((int) (1091623463) ), true)) ) > ( tileZStart.@value * 32 ) ))
					{
						haxe.lang.Runtime.setField_f(newBoundaries, "back", ((int) (1091623463) ), ((double) (( tileZStart.@value * 32 )) ));
					}
					
					if (( ((int) (haxe.lang.Runtime.getField_f(newBoundaries, "front", ((int) (109975721) ), true)) ) < ( ( tileZStart.@value + 1 ) * 32 ) ))
					{
						haxe.lang.Runtime.setField_f(newBoundaries, "front", ((int) (109975721) ), ((double) (( ( tileZStart.@value + 1 ) * 32 )) ));
					}
					
				}
				
			}
			
			global::haxe.root.globals.context.storage.set_property("map.options.size", newBoundaries);
			// Items placed from the island definition are tagged with the archipelago detected
			// from the island type.
			string archipelagoTypeID = global::mimevel.modules.Archipelagos.detectArchipelago(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(targetIsland, "type_id", ((int) (2027188096) ), true)));
			int _g1 = 0;
			global::haxe.root.Array<object> tmp1 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(mapItemDescription, "items", ((int) (1108126720) ), true)) ))) );
			while (( _g1 < tmp1.length ))
			{
				object item = tmp1[_g1];
				_g1++;
				// Each entry supplies type_id, coords and rotation; rotation is always passed, as
				// an int.
				global::haxe.root.globals.context.map.items.addItem(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(item, "type_id", ((int) (2027188096) ), true)), haxe.lang.Runtime.getField(item, "coords", ((int) (1216652318) ), true), archipelagoTypeID, time, new global::haxe.lang.Null<int>(((int) (haxe.lang.Runtime.getField_f(item, "rotation", ((int) (143015230) ), true)) ), true));
			}
			
		}
		
		
		/// <summary>
		/// Widens bounds in place to cover one "&lt;x&gt;x&lt;z&gt;" tile square using the same
		/// 32-unit rule as the loop in summonIsland. It never shrinks bounds and does not write to
		/// storage.
		/// </summary>
		public    void expandBoundsBySquare(object bounds, string square)
		{
			global::haxe.root.Array<object> tmp = global::haxe.lang.StringExt.split(square, "x");
			global::haxe.lang.Null<int> tileXStart = default(global::haxe.lang.Null<int>);
			tileXStart = global::haxe.root.Std.parseInt(haxe.lang.Runtime.toString(tmp[0]));
			global::haxe.lang.Null<int> tileZStart = default(global::haxe.lang.Null<int>);
			tileZStart = global::haxe.root.Std.parseInt(haxe.lang.Runtime.toString(tmp[1]));
			if (( ((int) (haxe.lang.Runtime.getField_f(bounds, "left", ((int) (1202718727) ), true)) ) > ( tileXStart.@value * 32 ) ))
			{
				haxe.lang.Runtime.setField_f(bounds, "left", ((int) (1202718727) ), ((double) (( tileXStart.@value * 32 )) ));
			}
			
			if (( ((int) (haxe.lang.Runtime.getField_f(bounds, "right", ((int) (1768164316) ), true)) ) < ( ( tileXStart.@value + 1 ) * 32 ) ))
			{
				haxe.lang.Runtime.setField_f(bounds, "right", ((int) (1768164316) ), ((double) (( ( tileXStart.@value + 1 ) * 32 )) ));
			}
			
			if (( ((int) (haxe.lang.Runtime.getField_f(bounds, "back", ((int) (1091623463) ), true)) ) > ( tileZStart.@value * 32 ) ))
			{
				haxe.lang.Runtime.setField_f(bounds, "back", ((int) (1091623463) ), ((double) (( tileZStart.@value * 32 )) ));
			}
			
			if (( ((int) (haxe.lang.Runtime.getField_f(bounds, "front", ((int) (109975721) ), true)) ) < ( ( tileZStart.@value + 1 ) * 32 ) ))
			{
				haxe.lang.Runtime.setField_f(bounds, "front", ((int) (109975721) ), ((double) (( ( tileZStart.@value + 1 ) * 32 )) ));
			}
			
		}
		
		
		/// <summary>
		/// Records an amplifier on an island, adds its amplify values to the island totals and
		/// recalculates dragon amplifiers for that island. An island with no amplifier_ids starts a
		/// new list.
		/// </summary>
		public virtual  void addAmplifier(object isle, int amplifierId, double time)
		{
			global::haxe.root.Array<int> amplifierIds = ( ( global::haxe.root.Reflect.hasField(isle, "amplifier_ids") ) ? (((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(isle, "amplifier_ids", ((int) (258659370) ), true)) ))) )) : (new global::haxe.root.Array<int>(new int[]{})) );
			amplifierIds.push(amplifierId);
			// Writes only the id list to storage; the isle object passed in is not changed when it
			// had no list.
			global::haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("map.islands.", haxe.lang.Runtime.toString(((int) (haxe.lang.Runtime.getField_f(isle, "item_id", ((int) (1602280135) ), true)) ))), ".amplifier_ids"), ((global::haxe.root.Array<int>) (amplifierIds) ));
			// Looks up the amplifier's type through its stored map item, so the item must already
			// exist under "map.items.<id>".
			this.changeIsleAmplifyValues(isle, haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("map.items.", haxe.lang.Runtime.toString(amplifierId)), ".type_id"), true)), true);
			global::haxe.root.globals.context.map.dragons.recalculateIsleAmplifiers(((int) (haxe.lang.Runtime.getField_f(isle, "item_id", ((int) (1602280135) ), true)) ), time);
		}
		
		
		/// <summary>
		/// Reverses addAmplifier. It needs the isle to already have amplifier_ids, and it updates
		/// both the isle object and storage before subtracting the values.
		/// </summary>
		public virtual  void removeAmplifier(object isle, int amplifierId, double time)
		{
			haxe.lang.Runtime.setField(isle, "amplifier_ids", ((int) (258659370) ), global::mimevel.Utils.remove_from_array<int>(((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(isle, "amplifier_ids", ((int) (258659370) ), true)) ))) ), amplifierId));
			global::haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("map.islands.", haxe.lang.Runtime.toString(((int) (haxe.lang.Runtime.getField_f(isle, "item_id", ((int) (1602280135) ), true)) ))), ".amplifier_ids"), ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(isle, "amplifier_ids", ((int) (258659370) ), true)) ))) ));
			this.changeIsleAmplifyValues(isle, haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("map.items.", haxe.lang.Runtime.toString(amplifierId)), ".type_id"), true)), false);
			global::haxe.root.globals.context.map.dragons.recalculateIsleAmplifiers(((int) (haxe.lang.Runtime.getField_f(isle, "item_id", ((int) (1602280135) ), true)) ), time);
		}
		
		
		/// <summary>
		/// Swaps an amplifier's contribution from one type to another. Subtracting first and adding
		/// second gives the same totals as removing and re-adding; the id list stays unchanged.
		/// </summary>
		public virtual  void upgradeAmplifier(object isle, string fromTypeId, string toTypeId, double time)
		{
			this.changeIsleAmplifyValues(isle, fromTypeId, false);
			this.changeIsleAmplifyValues(isle, toTypeId, true);
			global::haxe.root.globals.context.map.dragons.recalculateIsleAmplifiers(((int) (haxe.lang.Runtime.getField_f(isle, "item_id", ((int) (1602280135) ), true)) ), time);
		}
		
		
		/// <summary>
		/// Moves an amplifier's contribution when the item may have changed island. If the island
		/// now holding the item is oldIslandId, nothing is done. Otherwise the old island loses it
		/// before the new island gains it, and each step triggers its own recalculation.
		/// </summary>
		public virtual  void applyAmplifierIsland(int amplifierId, double time, int oldIslandId)
		{
			object newIsle = global::haxe.root.globals.context.map.getIslandByItem(amplifierId);
			if (( oldIslandId == ((int) (haxe.lang.Runtime.getField_f(newIsle, "item_id", ((int) (1602280135) ), true)) ) ))
			{
				return;
			}
			
			this.removeAmplifier(global::haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("map.islands.", haxe.lang.Runtime.toString(oldIslandId)), true), amplifierId, time);
			this.addAmplifier(newIsle, amplifierId, time);
		}
		
		
		/// <summary>
		/// Adds (add = true) or subtracts each direction's value from the type's amplify_values
		/// into the island's amplifiers totals, which are kept per direction as value_up and
		/// value_down. Example: a value of 3 adds 3 to value_up, and removal subtracts 3. A value
		/// of -2 adds -2 to value_down.
		/// </summary>
		public virtual  void changeIsleAmplifyValues(object isle, string amplifierTypeId, bool add)
		{
			object amplifierDesc = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", amplifierTypeId, "amplify_values"})));
			// When the isle has no amplifiers object, a new one is built and reaches storage only
			// through the final write.
			object amplifiers = ( ( global::haxe.root.Reflect.hasField(isle, "amplifiers") ) ? (haxe.lang.Runtime.getField(isle, "amplifiers", ((int) (976069858) ), true)) : ((object) (new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) ) );
			int _g = 0;
			global::haxe.root.Array<object> tmp = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(amplifierDesc);
			while (( _g < tmp.length ))
			{
				string dir = global::haxe.lang.Runtime.toString(tmp[_g]);
				_g++;
				if (( ! (global::haxe.root.Reflect.hasField(amplifiers, dir)) ))
				{
					// Missing directions start at value_up 0 and value_down 0, so the first add
					// always has a base to work from.
					global::haxe.root.Reflect.setField(amplifiers, dir, ((object) (new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{166591280, 1851423145}, new double[]{((double) (0) ), ((double) (0) )})) ));
				}
				
				object obj = global::haxe.root.Reflect.field(amplifiers, dir);
				global::haxe.lang.Null<int> val = global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(amplifierDesc, dir));
				int value = ( ( add ) ? (1) : (-1) );
				// Zero and negative values both go to value_down; zero leaves it unchanged.
				if (( val.@value > 0 ))
				{
					object obj1 = ((object) (obj) );
					haxe.lang.Runtime.setField_f(obj1, "value_up", ((int) (1851423145) ), ((double) (( (((int) (haxe.lang.Runtime.getField_f(obj1, "value_up", ((int) (1851423145) ), true)) ) + ( ( (val.@value) * (value) ) )) )) ));
				}
				else
				{
					object obj2 = ((object) (obj) );
					haxe.lang.Runtime.setField_f(obj2, "value_down", ((int) (166591280) ), ((double) (( (((int) (haxe.lang.Runtime.getField_f(obj2, "value_down", ((int) (166591280) ), true)) ) + ( ( (val.@value) * (value) ) )) )) ));
				}
				
			}
			
			global::haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("map.islands.", haxe.lang.Runtime.toString(((int) (haxe.lang.Runtime.getField_f(isle, "item_id", ((int) (1602280135) ), true)) ))), ".amplifiers"), amplifiers);
		}
		
		
		/// <summary>
		/// Appends the habitat id to the island's habitat_ids, or to a new list, and stores the
		/// list. No amplifier recalculation happens here.
		/// </summary>
		public virtual  void addHabitat(object isle, int habitatId)
		{
			global::haxe.root.Array<int> habitatsIds = ( ( global::haxe.root.Reflect.hasField(isle, "habitat_ids") ) ? (((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(isle, "habitat_ids", ((int) (379347488) ), true)) ))) )) : (new global::haxe.root.Array<int>(new int[]{})) );
			habitatsIds.push(habitatId);
			global::haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("map.islands.", haxe.lang.Runtime.toString(((int) (haxe.lang.Runtime.getField_f(isle, "item_id", ((int) (1602280135) ), true)) ))), ".habitat_ids"), ((global::haxe.root.Array<int>) (habitatsIds) ));
		}
		
		
		/// <summary>
		/// Removes the habitat id from the isle's own list and then mirrors that list into storage.
		/// The isle must already have habitat_ids.
		/// </summary>
		public virtual  void removeHabitat(object isle, int habitatId)
		{
			haxe.lang.Runtime.setField(isle, "habitat_ids", ((int) (379347488) ), global::mimevel.Utils.remove_from_array<int>(((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(isle, "habitat_ids", ((int) (379347488) ), true)) ))) ), habitatId));
			global::haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("map.islands.", haxe.lang.Runtime.toString(((int) (haxe.lang.Runtime.getField_f(isle, "item_id", ((int) (1602280135) ), true)) ))), ".habitat_ids"), ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(isle, "habitat_ids", ((int) (379347488) ), true)) ))) ));
		}
		
		
		/// <summary>
		/// Moves a habitat between islands as applyAmplifierIsland does, but recalculates once, by
		/// habitat item, after both the removal and the addition.
		/// </summary>
		public virtual  void applyHabitatIsland(int itemId, double time, int oldIslandId)
		{
			object newIsle = global::haxe.root.globals.context.map.getIslandByItem(itemId);
			if (( oldIslandId == ((int) (haxe.lang.Runtime.getField_f(newIsle, "item_id", ((int) (1602280135) ), true)) ) ))
			{
				return;
			}
			
			this.removeHabitat(global::haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("map.islands.", haxe.lang.Runtime.toString(oldIslandId)), true), itemId);
			this.addHabitat(newIsle, itemId);
			global::haxe.root.globals.context.map.dragons.recalculateHabitatAmplifiers(itemId, time);
		}
		
		
		/// <summary>
		/// Returns the world-space bounds of an island type's squares, or null when it has none.
		/// Every key in squares counts, whatever its flag. Tile limits become units by ×32, with
		/// right and front extended by one tile. Example: "2x3" and "5x1" give left 64, right 192,
		/// back 32, front 128.
		/// </summary>
		public virtual  object calcIslandBounds(string islandTypeId)
		{
			global::haxe.root.Array<object> squares = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", islandTypeId, "squares"})));
			if (( squares.length == 0 ))
			{
				return default(object);
			}
			
			// The first square seeds all four limits, so the loop starts at index 1.
			int _g = global::haxe.root.Std.parseInt(haxe.lang.Runtime.toString(global::haxe.lang.StringExt.split(haxe.lang.Runtime.toString(squares[0]), "x")[0])).@value;
			int _g1 = global::haxe.root.Std.parseInt(haxe.lang.Runtime.toString(global::haxe.lang.StringExt.split(haxe.lang.Runtime.toString(squares[0]), "x")[1])).@value;
			int left = _g;
			int right = _g;
			int back = _g1;
			int front = _g1;
			int _g2 = 1;
			int _g3 = squares.length;
			while (( _g2 < _g3 ))
			{
				int i = _g2++;
				global::haxe.root.Array<object> parts = global::haxe.lang.StringExt.split(haxe.lang.Runtime.toString(squares[i]), "x");
				global::mimevel.modules.Islands_calcIslandBounds_313__Fun parseFun = default(global::mimevel.modules.Islands_calcIslandBounds_313__Fun);
				// Reuses one cached parse function instead of making a new one on each pass.
				if (( global::mimevel.modules.Islands_calcIslandBounds_313__Fun.__hx_current != null ))
				{
					parseFun = global::mimevel.modules.Islands_calcIslandBounds_313__Fun.__hx_current;
				}
				else
				{
					parseFun = new global::mimevel.modules.Islands_calcIslandBounds_313__Fun();
					global::mimevel.modules.Islands_calcIslandBounds_313__Fun.__hx_current = parseFun;
				}
				
				// Turns ["5","1"] into [5, 1]; these parsed values are compared against the
				// current limits.
				global::haxe.root.Array<object> pos = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(parts.map<int>(parseFun))) );
				if (( global::haxe.lang.Null<object>.ofDynamic<int>(pos[0]).@value < left ))
				{
					left = global::haxe.lang.Runtime.toInt(( pos[0] ));
				}
				
				if (( global::haxe.lang.Null<object>.ofDynamic<int>(pos[0]).@value > right ))
				{
					right = global::haxe.lang.Runtime.toInt(( pos[0] ));
				}
				
				if (( global::haxe.lang.Null<object>.ofDynamic<int>(pos[1]).@value < back ))
				{
					back = global::haxe.lang.Runtime.toInt(( pos[1] ));
				}
				
				if (( global::haxe.lang.Null<object>.ofDynamic<int>(pos[1]).@value > front ))
				{
					front = global::haxe.lang.Runtime.toInt(( pos[1] ));
				}
				
			}
			
			// The values are front, back, left and right, paired with their fields by hash.
			return new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{109975721, 1091623463, 1202718727, 1768164316}, new double[]{
				((double) ((32 * ( front + 1 ))) ), ((double) ((32 * back)) ), ((double) ((32 * left)) ), ((double) ((32 * ( right + 1 ))) )
			});
		}
		
		
		/// <summary>
		/// Returns the first island type available in the archipelago whose definition lists the
		/// square key, in the order getAvailableIslands gives, or null if none does. The square's
		/// flag value is not checked.
		/// </summary>
		public virtual  string getIslandTypeIdBySquare(string square, string archipelagoTypeId)
		{
			global::haxe.root.Array<object> archipelagoIslands = global::haxe.root.globals.context.map.archipelagos.getAvailableIslands(archipelagoTypeId);
			int _g = 0;
			while (( _g < archipelagoIslands.length ))
			{
				string typeId = global::haxe.lang.Runtime.toString(archipelagoIslands[_g]);
				_g++;
				if (( global::haxe.root.Reflect.hasField(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", typeId, "squares"})), square) ))
				{
					return typeId;
				}
				
			}
			
			return default(string);
		}
		
		
		/// <summary>
		/// Resolves a method name hash to a closure bound to this instance; unknown hashes go to
		/// the base class.
		/// </summary>
		public override  object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1311255956:
				{
					return new haxe.lang.Closure(this, "getIslandTypeIdBySquare", 1311255956);
				}
				
				
				case 850155359:
				{
					return new haxe.lang.Closure(this, "calcIslandBounds", 850155359);
				}
				
				
				case 1226109262:
				{
					return new haxe.lang.Closure(this, "applyHabitatIsland", 1226109262);
				}
				
				
				case 957691267:
				{
					return new haxe.lang.Closure(this, "removeHabitat", 957691267);
				}
				
				
				case 1206191430:
				{
					return new haxe.lang.Closure(this, "addHabitat", 1206191430);
				}
				
				
				case 422486435:
				{
					return new haxe.lang.Closure(this, "changeIsleAmplifyValues", 422486435);
				}
				
				
				case 755747416:
				{
					return new haxe.lang.Closure(this, "applyAmplifierIsland", 755747416);
				}
				
				
				case 987543093:
				{
					return new haxe.lang.Closure(this, "upgradeAmplifier", 987543093);
				}
				
				
				case 567253389:
				{
					return new haxe.lang.Closure(this, "removeAmplifier", 567253389);
				}
				
				
				case 1610948624:
				{
					return new haxe.lang.Closure(this, "addAmplifier", 1610948624);
				}
				
				
				case 1708700003:
				{
					return new haxe.lang.Closure(this, "expandBoundsBySquare", 1708700003);
				}
				
				
				case 2030802902:
				{
					return new haxe.lang.Closure(this, "summonIsland", 2030802902);
				}
				
				
				case 988581563:
				{
					return new haxe.lang.Closure(this, "buyIsland", 988581563);
				}
				
				
				case 2051636502:
				{
					return new haxe.lang.Closure(this, "getAvailableIslandTypeIDs", 2051636502);
				}
				
				
				case 456376486:
				{
					return new haxe.lang.Closure(this, "getIslandID", 456376486);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Calls a method by hash, converting each untyped argument to the parameter type. Methods
		/// that return nothing break out and give null.
		/// </summary>
		public override  object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1311255956:
				{
					return this.getIslandTypeIdBySquare(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				
				case 850155359:
				{
					return this.calcIslandBounds(haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 1226109262:
				{
					this.applyHabitatIsland(haxe.lang.Runtime.toInt(dynargs[0]), haxe.lang.Runtime.toDouble(dynargs[1]), haxe.lang.Runtime.toInt(dynargs[2]));
					break;
				}
				
				
				case 957691267:
				{
					this.removeHabitat(((object) (dynargs[0]) ), haxe.lang.Runtime.toInt(dynargs[1]));
					break;
				}
				
				
				case 1206191430:
				{
					this.addHabitat(((object) (dynargs[0]) ), haxe.lang.Runtime.toInt(dynargs[1]));
					break;
				}
				
				
				case 422486435:
				{
					this.changeIsleAmplifyValues(((object) (dynargs[0]) ), haxe.lang.Runtime.toString(dynargs[1]), haxe.lang.Runtime.toBool(dynargs[2]));
					break;
				}
				
				
				case 755747416:
				{
					this.applyAmplifierIsland(haxe.lang.Runtime.toInt(dynargs[0]), haxe.lang.Runtime.toDouble(dynargs[1]), haxe.lang.Runtime.toInt(dynargs[2]));
					break;
				}
				
				
				case 987543093:
				{
					this.upgradeAmplifier(((object) (dynargs[0]) ), haxe.lang.Runtime.toString(dynargs[1]), haxe.lang.Runtime.toString(dynargs[2]), haxe.lang.Runtime.toDouble(dynargs[3]));
					break;
				}
				
				
				case 567253389:
				{
					this.removeAmplifier(((object) (dynargs[0]) ), haxe.lang.Runtime.toInt(dynargs[1]), haxe.lang.Runtime.toDouble(dynargs[2]));
					break;
				}
				
				
				case 1610948624:
				{
					this.addAmplifier(((object) (dynargs[0]) ), haxe.lang.Runtime.toInt(dynargs[1]), haxe.lang.Runtime.toDouble(dynargs[2]));
					break;
				}
				
				
				case 1708700003:
				{
					this.expandBoundsBySquare(((object) (dynargs[0]) ), haxe.lang.Runtime.toString(dynargs[1]));
					break;
				}
				
				
				case 2030802902:
				{
					this.summonIsland(haxe.lang.Runtime.toInt(dynargs[0]), haxe.lang.Runtime.toDouble(dynargs[1]));
					break;
				}
				
				
				case 988581563:
				{
					// The third argument may be absent; ofDynamic turns it into a nullable bool,
					// which buyIsland treats as false.
					this.buyIsland(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toDouble(dynargs[1]), global::haxe.lang.Null<object>.ofDynamic<bool>(dynargs[2]));
					break;
				}
				
				
				case 2051636502:
				{
					return this.getAvailableIslandTypeIDs();
				}
				
				
				case 456376486:
				{
					return this.getIslandID(haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
		}
		
	}


	/// <summary>
	/// Parses a string to a nullable int. calcIslandBounds passes it to Array.map.
	/// </summary>
	public class Islands_calcIslandBounds_313__Fun : global::haxe.lang.Function
	{
		/// <summary>
		/// Holds one shared instance that is created on first use and reused after that.
		/// </summary>
		public static global::mimevel.modules.Islands_calcIslandBounds_313__Fun __hx_current;
		
		public Islands_calcIslandBounds_313__Fun() : base(1, 0)
		{
		}
		
		
		public override  object __hx_invoke1_o(double __fn_float1, object __fn_dyn1)
		{
			// When the dynamic argument is the undefined marker, the value came in the numeric
			// slot and is converted to a string before parsing.
			string s = ( (( __fn_dyn1 == global::haxe.lang.Runtime.undefined )) ? (haxe.lang.Runtime.toString(( (__fn_float1) ))) : (haxe.lang.Runtime.toString(( __fn_dyn1 ))) );
			// Returns the parse result boxed; a string that is not a number gives the null form
			// rather than an exception.
			return global::haxe.root.Std.parseInt(s).toDynamic();
		}
		
		
	}
}
