/*
 * Gathers the map sub-modules behind one object and applies the rules that cross them, reading and
 * writing the shared global context's storage and definitions. Most lookups start from
 * getItemType, which finds the storage group of an id. State changes, island lookup and transfers
 * are built on the path that lookup yields. Placement joins three tests: island squares from
 * definitions, global obstacle rects for each archipelago, and the obstacle index of placed items.
 * The free-space and transfer searches call placementAllowed over and over. The nursery helpers
 * walk nursery items in type order and rely on Dragons.canCreateEgg to judge free room. Untyped
 * callers reach some of the methods through __hx_invokeField.
 */
using System;

namespace mimevel.modules
{
	/// <summary>
	/// The player's map: holds the map sub-modules and the rules that span them (item states,
	/// placement on island squares, nurseries, buy costs). Items live in storage under
	/// "map.&lt;group&gt;.&lt;id&gt;", where the group is items, dragons, crops or islands.
	/// </summary>
	public class Map : haxe.lang.HxObject
	{
		
		/// <summary>
		/// Builds an instance without running the initializer, so every sub-module field stays null
		/// until something assigns it.
		/// </summary>
		public Map(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public Map()
		{
			// Delegates to the static initializer so every sub-module exists before any method is
			// called.
			global::mimevel.modules.Map.__hx_ctor_mimevel_modules_Map(this);
		}
		
		
		public static void __hx_ctor_mimevel_modules_Map(global::mimevel.modules.Map __hx_this)
		{
			// Each sub-module is created fresh. The obstacle index gets a SquareIndex that is
			// given SQUARE_SIZE for both of its arguments.
			__hx_this.items = new global::mimevel.modules.MapItems();
			__hx_this.dragons = new global::mimevel.modules.Dragons();
			__hx_this.islands = new global::mimevel.modules.Islands();
			__hx_this.habitats = new global::mimevel.modules.Habitats();
			__hx_this.archipelagos = new global::mimevel.modules.Archipelagos();
			__hx_this.crops = new global::mimevel.modules.Crops();
			__hx_this.obstacles = new global::mimevel.modules.MapObstacles(new global::mimevel.SquareIndex(global::mimevel.modules.Map.SQUARE_SIZE, global::mimevel.modules.Map.SQUARE_SIZE));
		}
		
		
		/// <summary>
		/// Side of one island square in map units; island squares "XxY" cover
		/// [32X, 32X+32) x [32Y, 32Y+32).
		/// </summary>
		public static int SQUARE_SIZE = 32;
		
		public global::mimevel.modules.MapItems items;
		
		public global::mimevel.modules.Dragons dragons;
		
		/// <summary>
		/// The placed-item index queried by placementAllowed and findFreeSpaceForMapItem. clearMap
		/// swaps in a new instance, so a reference kept elsewhere still points at the old index.
		/// </summary>
		public global::mimevel.modules.MapObstacles obstacles;
		
		public global::mimevel.modules.Islands islands;
		
		public global::mimevel.modules.Habitats habitats;
		
		public global::mimevel.modules.Archipelagos archipelagos;
		
		public global::mimevel.modules.Crops crops;
		
		/// <summary>
		/// Drops the in-memory square index before another map is loaded; the stored index
		/// ("map.squares") comes with the map data.
		/// </summary>
		public virtual void clearMap()
		{
			// A new index replaces the old one instead of emptying it. All the other sub-modules
			// are left as they were.
			this.obstacles = new global::mimevel.modules.MapObstacles(new global::mimevel.SquareIndex(global::mimevel.modules.Map.SQUARE_SIZE, global::mimevel.modules.Map.SQUARE_SIZE));
		}
		
		
		/// <summary>
		/// The storage group that holds the id: "items", "dragons", "crops" or "islands". Throws
		/// when no group has it.
		/// </summary>
		public virtual string getItemType(int itemId)
		{
			// Groups are tried in this fixed order and the first hit wins. An id stored under two
			// groups therefore resolves to items before dragons, crops and islands.
			global::haxe.root.Array<object> groups = new global::haxe.root.Array<object>(new object[]{"items", "dragons", "crops", "islands"});
			int _g = 0;
			while (_g < groups.length)
			{
				string group = global::haxe.lang.Runtime.toString(groups[_g]);
				_g++;
				// The key checked is map.<group>.<id>, for example map.dragons.42, so a miss costs
				// up to four storage lookups.
				if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.", group), "."), global::haxe.lang.Runtime.toString(itemId))))
				{
					return group;
				}
				
			}
			
			// Reached only when all four lookups miss, with error code item_not_found.
			// checkItemExists depends on this throw.
			throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Объект не найден: ", global::haxe.lang.Runtime.toString(itemId)), "item_not_found"));
		}
		
		
		/// <summary>
		/// Validates an id by calling getItemType only for its throw and discarding the group name.
		/// </summary>
		public virtual void checkItemExists(int itemId)
		{
			this.getItemType(itemId);
		}
		
		
		/// <summary>
		/// Moves an item (of any group) to stateId at time. The state lasts the given duration, or
		/// the definition state's "duration" (ms) when none is given; 0 means untimed. A start date
		/// of -1 or none means time. The old state's onChange.onExit and the new state's
		/// onChange.onEnter effects run unless silent is true.
		/// </summary>
		public virtual void changeMapItemState(int itemId, int stateId, double time, global::haxe.lang.Null<double> startDate, global::haxe.lang.Null<double> duration, global::haxe.lang.Null<bool> silent)
		{
			// The group is resolved first, so an unknown id throws item_not_found before any
			// definition is read.
			string path = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.", this.getItemType(itemId)), "."), global::haxe.lang.Runtime.toString(itemId));
			object item = global::haxe.root.globals.context.storage.getProperty(path, true);
			string typeId = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true));
			// The states list comes from definitions map_items.<type_id>.states, and stateId
			// indexes into this array.
			global::haxe.root.Array<object> states = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", typeId, "states"}))) ))) );
			// A missing list, or an index outside 0 to length-1, throws state_not_found before
			// storage or effects are touched.
			if (states == null || stateId < 0 || stateId >= states.length)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Стейта ", global::haxe.lang.Runtime.toString(stateId)), " нет у "), typeId), "state_not_found"));
			}
			
			object stateDef = states[stateId];
			// A negative start date counts as absent. With startDate -1 and time 1000, start is
			// 1000.
			double start = (startDate.hasValue && startDate.@value >= 0) ? startDate.@value : time;
			// An explicit duration, even 0, overrides the definition's. Example: with no duration,
			// a definition duration of 5000 and a start of 1000, length is 5000.
			double length = duration.hasValue ? duration.@value : (global::haxe.root.Reflect.hasField(stateDef, "duration") ? global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(stateDef, "duration", 344854356, true)) : ((double) (0) ));
			// Continuing the example, expires is 6000. A length of 0 stores expires as 0 rather
			// than the start value.
			double expires = (length == 0) ? ((double) (0) ) : (start + length);
			bool quiet = silent.hasValue && silent.@value;
			object oldState = global::haxe.lang.Runtime.getField(item, "state", 67859985, true);
			if (!quiet && oldState != null)
			{
				// The exit effect uses the previously stored state. Its id is bounds-checked
				// against the current states list, so an out-of-range old id skips onExit instead
				// of throwing.
				int oldStateId = ((int) (global::haxe.lang.Runtime.getField_f(oldState, "state_id", 1602706569, true)) );
				if (oldStateId >= 0 && oldStateId < states.length)
				{
					// onExit runs while the old state is still in storage, before the new one is
					// written.
					this.runStateEffect(states[oldStateId], "onExit", typeId, itemId, time);
				}
				
			}
			
			// The new state holds expires, start and stateId as numbers and replaces the whole
			// state field, so any other fields of the previous state are dropped.
			object state = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{348294151, 486160665, 1602706569}, new double[]{expires, start, ((double) (stateId) )});
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(path, ".state"), state);
			if (!quiet)
			{
				// onEnter runs after the write, so its effects see the new state in storage.
				this.runStateEffect(stateDef, "onEnter", typeId, itemId, time);
			}
			
		}
		
		
		/// <summary>
		/// Passes the effect list under stateDef.onChange.&lt;hook&gt; to actionEffects, tagged
		/// with a CreateState reason for typeId and the item id. A definition without onChange, or
		/// without that hook, does nothing.
		/// </summary>
		public virtual void runStateEffect(object stateDef, string hook, string typeId, int itemId, double time)
		{
			if (!global::haxe.root.Reflect.hasField(stateDef, "onChange"))
			{
				return;
			}
			
			object onChange = global::haxe.lang.Runtime.getField(stateDef, "onChange", 387942383, true);
			if (global::haxe.root.Reflect.hasField(onChange, hook))
			{
				global::haxe.root.globals.context.actionEffects.handle(global::haxe.root.Reflect.field(onChange, hook), time, global::mimevel.modules._Reason.Reason_Impl_.CreateState(typeId), new global::haxe.lang.Null<int>(itemId, true));
			}
			
		}
		
		
		/// <summary>
		/// The price of a map item: an active event's buy_cost override for the type, else the
		/// definition's buy_cost. Null when the type has no price.
		/// </summary>
		public virtual object getItemBuyCost(string typeId, double time)
		{
			// An override that exists but has no buy_cost field falls through to the definition's
			// price.
			object eventOverride = global::haxe.root.globals.context.events.getMapItemOverrides(typeId, time);
			if (eventOverride != null && global::haxe.root.Reflect.hasField(eventOverride, "buy_cost"))
			{
				return global::haxe.root.CopyObject.copyObject<object>(global::haxe.lang.Runtime.getField(eventOverride, "buy_cost", 1017346342, true));
			}
			
			return global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", typeId, "buy_cost"})));
		}
		
		
		/// <summary>
		/// The square key "XxY" under a map point.
		/// </summary>
		public virtual string getSquareKey(int x, int y)
		{
			// Floor, not truncation, keeps negative coordinates on the right square. For x -5 and
			// y 70 the parts are -1 and 2, giving key -1x2, where truncation would give 0 for x.
			int sx = ((int) (global::System.Math.Floor(((double) (x) ) / global::mimevel.modules.Map.SQUARE_SIZE)) );
			int sy = ((int) (global::System.Math.Floor(((double) (y) ) / global::mimevel.modules.Map.SQUARE_SIZE)) );
			return global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.toString(sx), "x"), global::haxe.lang.Runtime.toString(sy));
		}
		
		
		/// <summary>
		/// The island (its storage object under "map.islands") whose squares hold the item's
		/// coords, on the item's archipelago. Null when none does.
		/// </summary>
		public virtual object getIslandByItem(int itemId)
		{
			string group = this.getItemType(itemId);
			// Islands answer for themselves, and their own storage object is returned without
			// reading coords.
			if (string.Equals(group, "islands"))
			{
				return global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.islands.", global::haxe.lang.Runtime.toString(itemId)), false);
			}
			
			object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.", group), "."), global::haxe.lang.Runtime.toString(itemId)), false);
			// Only the item's coords point is used, not its footprint, so an item that spans two
			// islands resolves by that point alone.
			object coords = global::haxe.lang.Runtime.getField(item, "coords", 1216652318, true);
			string archipelagoTypeId = this.archipelagos.getArchipelagoTypeIdByItemId(itemId);
			// Missing coords, or no archipelago for the item, returns null rather than throwing.
			if (coords == null || archipelagoTypeId == null)
			{
				return null;
			}
			
			string square = this.getSquareKey(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(coords, "x", 120, true)), global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(coords, "y", 121, true)));
			// The square lookup covers only the islands of the item's archipelago. A square with
			// no island there gives null.
			string islandTypeId = this.islands.getIslandTypeIdBySquare(square, archipelagoTypeId);
			if (islandTypeId == null)
			{
				return null;
			}
			
			// The island type id is turned into the island's item id, which is the key under
			// map.islands.
			return global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.islands.", global::haxe.lang.Runtime.toString(this.islands.getIslandID(islandTypeId))), false);
		}
		
		
		public virtual int getIslandIdByItemId(int itemId)
		{
			object island = this.getIslandByItem(itemId);
			// Returns the item_id of the island's storage object, or -1 when getIslandByItem finds
			// no island.
			return (island == null) ? -1 : ((int) (global::haxe.lang.Runtime.getField_f(island, "item_id", 1602280135, true)) );
		}
		
		
		/// <summary>
		/// Square key to island type id for the given islands' "squares".
		/// </summary>
		public virtual global::haxe.ds.StringMap<object> getSquaresForIslands(global::haxe.root.Array<object> ids)
		{
			global::haxe.ds.StringMap<object> squares = new global::haxe.ds.StringMap<object>();
			int _g = 0;
			while (_g < ids.length)
			{
				string islandTypeId = global::haxe.lang.Runtime.toString(ids[_g]);
				_g++;
				object islandSquares = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", islandTypeId, "squares"}));
				// Only the keys of each island's squares definition are used; their values are
				// ignored.
				global::haxe.root.Array<object> keys = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(islandSquares);
				int _g1 = 0;
				while (_g1 < keys.length)
				{
					// When two islands list the same square, the island later in ids wins that
					// key.
					squares.@set(global::haxe.lang.Runtime.toString(keys[_g1]), islandTypeId);
					_g1++;
				}
				
			}
			
			return squares;
		}
		
		
		/// <summary>
		/// True when every square the rect covers is one of the available squares.
		/// </summary>
		public virtual bool coordsWithinAvailableSquares(object rect, global::haxe.ds.StringMap<object> availableSquares)
		{
			int x = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "x", 120, true));
			int y = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "y", 121, true));
			int w = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "w", 119, true));
			int h = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "h", 104, true));
			int size = global::mimevel.modules.Map.SQUARE_SIZE;
			int startX = ((int) (global::System.Math.Floor(((double) (x) ) / size)) );
			int startY = ((int) (global::System.Math.Floor(((double) (y) ) / size)) );
			// The last covered unit is x+w-1, and Max(w,1) makes a zero or negative width still
			// test its starting square. Example: x 30 and w 4 give startX 0 and endX
			// floor(33/32)=1, so both column 0 and column 1 squares must be available.
			int endX = ((int) (global::System.Math.Floor(((double) (x + global::System.Math.Max(w, 1) - 1) ) / size)) );
			int endY = ((int) (global::System.Math.Floor(((double) (y + global::System.Math.Max(h, 1) - 1) ) / size)) );
			int sx = startX;
			// Every square in the inclusive range is checked and the first missing key returns
			// false, so an empty availableSquares rejects every rect.
			while (sx <= endX)
			{
				int sy = startY;
				while (sy <= endY)
				{
					// Keys built here must match the XxY format used by getSquareKey and by the
					// definition squares.
					if (!availableSquares.exists(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.toString(sx), "x"), global::haxe.lang.Runtime.toString(sy))))
					{
						return false;
					}
					
					sy++;
				}
				
				sx++;
			}
			
			return true;
		}
		
		
		/// <summary>
		/// True when the rect overlaps none of the archipelago's global obstacles (rects
		/// {x, y, w, h} listed in defs "global_obstacles.&lt;archipelago&gt;").
		/// </summary>
		public virtual bool coordsWithinArchGlobalObstacles(object rect, object globalObstacles)
		{
			// An archipelago with no global_obstacles entry places no restriction.
			if (globalObstacles == null)
			{
				return true;
			}
			
			// Obstacles may come as an array, or as an object whose field values are the rects.
			// The object form is flattened into a list first.
			global::haxe.root.Array<object> list = globalObstacles as global::haxe.root.Array<object>;
			if (list == null)
			{
				list = new global::haxe.root.Array<object>();
				global::haxe.root.Array<object> keys = global::haxe.root.Reflect.fields(globalObstacles);
				int _g = 0;
				while (_g < keys.length)
				{
					list.push(global::haxe.root.Reflect.field(globalObstacles, global::haxe.lang.Runtime.toString(keys[_g])));
					_g++;
				}
				
			}
			
			int _g1 = 0;
			while (_g1 < list.length)
			{
				object obstacle = list[_g1];
				_g1++;
				// Null entries are skipped, and overlap is decided by the obstacle index's
				// rects_intersect.
				if (obstacle != null && this.obstacles.rects_intersect(rect, obstacle))
				{
					return false;
				}
				
			}
			
			return true;
		}
		
		
		/// <summary>
		/// True when the rect lies on the archipelago's available island squares, clear of its
		/// global obstacles and of every placed item except itemId (0 for a new item).
		/// </summary>
		public virtual bool placementAllowed(int itemId, object rect, string archipelagoTypeId)
		{
			// Checks run in this order: island squares, then global obstacles, then placed items.
			// Each failure returns at once.
			global::haxe.root.Array<object> islandIds = this.archipelagos.getAvailableIslands(archipelagoTypeId);
			if (!this.coordsWithinAvailableSquares(rect, this.getSquaresForIslands(islandIds)))
			{
				return false;
			}
			
			if (!this.coordsWithinArchGlobalObstacles(rect, global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"global_obstacles", archipelagoTypeId}))))
			{
				return false;
			}
			
			// These are the placed items overlapping the rect on this archipelago. Only a hit
			// equal to itemId is tolerated, so an item moved within its own footprint is not
			// blocked by itself.
			global::haxe.root.Array<int> hits = this.obstacles.get_obstacles(rect, archipelagoTypeId);
			int _g = 0;
			while (_g < hits.length)
			{
				int hit = hits[_g];
				_g++;
				if (hit != itemId)
				{
					return false;
				}
				
			}
			
			return true;
		}
		
		
		public virtual object findFreeSpaceForRect(object rect, string archipelagoTypeId)
		{
			// Returns whatever SpiralSearcher.search gives for this start rect and archipelago,
			// unchanged. Callers treat null as no space.
			return new global::mimevel.SpiralSearcher(rect, archipelagoTypeId).search();
		}
		
		
		/// <summary>
		/// A free place for the item's footprint on the archipelago, searched in a spiral from
		/// the corner of each available island in turn. Null when there is none.
		/// </summary>
		public virtual object findFreeSpaceForMapItem(int itemId, string archipelagoTypeId)
		{
			// Only w and h of the item's current bounds are used. The position comes from each
			// island in turn.
			object bounds = this.obstacles.getMapItemBoundsById(itemId, default(global::haxe.lang.Null<bool>));
			global::haxe.root.Array<object> islandIds = this.archipelagos.getAvailableIslands(archipelagoTypeId);
			int _g = 0;
			while (_g < islandIds.length)
			{
				// Islands are tried in the order getAvailableIslands returns them, so earlier
				// islands are preferred. An island whose bounds cannot be computed is skipped.
				object islandBounds = this.islands.calcIslandBounds(global::haxe.lang.Runtime.toString(islandIds[_g]));
				_g++;
				if (islandBounds == null)
				{
					continue;
				}
				
				// The candidate rect has the item's h and w, placed with the island's left and
				// back edges as x and y.
				object rect = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{104, 119, 120, 121}, new double[]{global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(bounds, "h", 104, true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(bounds, "w", 119, true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(islandBounds, "left", 1202718727, true)), global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(islandBounds, "back", 1091623463, true))});
				// The corner itself is tried first, so the spiral search runs only when the corner
				// is taken.
				if (this.placementAllowed(itemId, rect, archipelagoTypeId))
				{
					return rect;
				}
				
				// When the spiral search fails on one island, the loop moves on to the next rather
				// than ending.
				object found = this.findFreeSpaceForRect(rect, archipelagoTypeId);
				if (found != null)
				{
					return found;
				}
				
			}
			
			return null;
		}
		
		
		/// <summary>
		/// A non-dragon item needs an archipelago other than its current one, plus free space
		/// there. A move to the archipelago it already occupies is refused.
		/// </summary>
		public virtual bool canTransferToArchipelago(int objectId, string archipelagoTypeId)
		{
			// A dragon goes into a building there, not onto the ground.
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(objectId))))
			{
				return this.hasHabitatForDragon(objectId, archipelagoTypeId);
			}
			
			if (string.Equals(this.archipelagos.getArchipelagoTypeIdByItemId(objectId), archipelagoTypeId))
			{
				return false;
			}
			
			// The free-space search runs with the item's own id, so its current footprint never
			// blocks it.
			return this.findFreeSpaceForMapItem(objectId, archipelagoTypeId) != null;
		}
		
		
		/// <summary>
		/// True when a built habitat of the archipelago shares an element with the dragon and has room.
		/// </summary>
		public virtual bool hasHabitatForDragon(int dragonId, string archipelagoTypeId)
		{
			object dragon = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId)), true);
			// The dragon's element_types is read as a bit set. A habitat qualifies when its
			// element_type shares a bit with it: dragon 6 matches habitat 2 but not habitat 1.
			int elements = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.root.Reflect.field(dragon, "type_id")), "element_types"})));
			// Candidates are all map items on the archipelago. Ids without an entry under
			// map.items are skipped below.
			global::haxe.root.Array<int> ids = this.archipelagos.getMapItemsAt(archipelagoTypeId);
			for (int i = 0; i < ids.length; i++)
			{
				if (!global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(ids[i]))))
				{
					continue;
				}
				
				object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(ids[i])), true);
				object def = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.root.Reflect.field(item, "type_id"))}));
				// Only definitions that have both dragon_capacity and element_type count as
				// habitats.
				if (!global::haxe.root.Reflect.hasField(def, "dragon_capacity") || !global::haxe.root.Reflect.hasField(def, "element_type"))
				{
					continue;
				}
				
				int state = global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(global::haxe.root.Reflect.field(item, "state"), "state_id"));
				int count = global::haxe.root.Reflect.hasField(item, "dragons_id") ? ((global::haxe.root.Array) global::haxe.root.Reflect.field(item, "dragons_id")).length : 0;
				// A habitat needs a state_id of at least 2, a shared element bit, and fewer
				// dragons in dragons_id than dragon_capacity. A missing dragons_id counts as zero.
				if (state >= 2 && (global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(def, "element_type")) & elements) != 0 && count < global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(def, "dragon_capacity")))
				{
					return true;
				}
				
			}
			
			return false;
		}
		
		
		/// <summary>
		/// True when the item could move to some available archipelago other than the given one.
		/// </summary>
		public virtual bool canTransferAnywhere(int objectId, string archipelagoTypeId)
		{
			// Tries every available archipelago except the current one and stops at the first that
			// canTransferToArchipelago accepts.
			global::haxe.root.Array<object> archipelagoIds = this.archipelagos.getAvailableArchipelagoTypeIDs();
			int _g = 0;
			while (_g < archipelagoIds.length)
			{
				string target = global::haxe.lang.Runtime.toString(archipelagoIds[_g]);
				_g++;
				if (!string.Equals(target, archipelagoTypeId) && this.canTransferToArchipelago(objectId, target))
				{
					return true;
				}
				
			}
			
			return false;
		}
		
		
		public virtual bool isCurrentLocationMine()
		{
			// With no stored map_social_id, the loaded map counts as the player's own.
			if (!global::haxe.root.globals.context.storage.has_property("map.options.location.map_social_id"))
			{
				return true;
			}
			
			// Otherwise ownership is a string comparison of the player's social id with the map's.
			return string.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("player.social_id", true)), global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty("map.options.location.map_social_id", true)));
		}
		
		
		public virtual bool checkHasMagicLab()
		{
			return this.items.hasMapItemOfType("magic_lab");
		}
		
		
		/// <summary>
		/// The ids of every placed item of the map_item_type (e.g. "nursery"), in type order.
		/// </summary>
		public virtual global::haxe.root.Array<int> getItemsOfMapItemType(string mapItemType)
		{
			global::haxe.root.Array<int> result = new global::haxe.root.Array<int>(new int[]{});
			// Finds the type ids whose map_item_type matches, then each type's placed ids, so
			// results come grouped by type.
			global::haxe.root.Array<object> typeIds = this.items.getItemsByMapItemType(mapItemType);
			int _g = 0;
			while (_g < typeIds.length)
			{
				global::haxe.root.Array<int> ids = this.items.getItemsByType(global::haxe.lang.Runtime.toString(typeIds[_g]));
				_g++;
				int _g1 = 0;
				while (_g1 < ids.length)
				{
					// Only ids that currently have an entry under map.items are kept.
					if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(ids[_g1]))))
					{
						result.push(ids[_g1]);
					}
					
					_g1++;
				}
				
			}
			
			return result;
		}
		
		
		public virtual bool checkNurseryCanPlaceEgg(int nurseryId)
		{
			// Room is judged by Dragons.canCreateEgg, called with a false flag and this nursery
			// id.
			return this.dragons.canCreateEgg(new global::haxe.lang.Null<bool>(false, true), nurseryId);
		}
		
		
		/// <summary>
		/// The first nursery on the map with room for an egg, or -1.
		/// </summary>
		public virtual int getAvailableNurseryToPlaceEgg()
		{
			// The first nursery with room wins, in getItemsOfMapItemType order. The archipelago is
			// not considered here.
			global::haxe.root.Array<int> nurseries = this.getItemsOfMapItemType("nursery");
			int _g = 0;
			while (_g < nurseries.length)
			{
				int id = nurseries[_g];
				_g++;
				if (this.checkNurseryCanPlaceEgg(id))
				{
					return id;
				}
				
			}
			
			return -1;
		}
		
		
		/// <summary>
		/// The first nursery on the archipelago with room for an egg, or -1.
		/// </summary>
		public virtual int tryFindNurseryInArhipelago(string archipelagoTypeId)
		{
			global::haxe.root.Array<int> nurseries = this.getItemsOfMapItemType("nursery");
			int _g = 0;
			while (_g < nurseries.length)
			{
				int id = nurseries[_g];
				_g++;
				// The archipelago match is tested first, so canCreateEgg runs only for nurseries
				// on that archipelago.
				if (string.Equals(this.archipelagos.getArchipelagoTypeIdByItemId(id), archipelagoTypeId) && this.checkNurseryCanPlaceEgg(id))
				{
					return id;
				}
				
			}
			
			return -1;
		}
		
		
		/// <summary>
		/// A nursery with room on the archipelago, else anywhere on the map; throws when every
		/// nursery is full.
		/// </summary>
		public virtual int tryFindAvailableNurseryOnArchipelago(string archipelagoTypeId)
		{
			// Tries the given archipelago first and falls back to any nursery on the map on -1.
			// Only when both searches give -1 does it throw not_enough_space_in_nursery.
			int nurseryId = this.tryFindNurseryInArhipelago(archipelagoTypeId);
			if (nurseryId == -1)
			{
				nurseryId = this.getAvailableNurseryToPlaceEgg();
			}
			
			if (nurseryId == -1)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("No nursery with free space", "not_enough_space_in_nursery"));
			}
			
			return nurseryId;
		}
		
		
		/// <summary>
		/// The first full nursery whose definition can be upgraded, or -1.
		/// </summary>
		public virtual int getAvailableToUpgradeNursery()
		{
			global::haxe.root.Array<int> nurseries = this.getItemsOfMapItemType("nursery");
			int _g = 0;
			while (_g < nurseries.length)
			{
				int id = nurseries[_g];
				_g++;
				// Reads the nursery's type_id from storage and uses it to fetch the definition.
				object def = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(id)), ".type_id"), true))}));
				// A nursery qualifies only when its definition has upgradable set to true and
				// canCreateEgg reports no room.
				if (global::haxe.root.Reflect.hasField(def, "upgradable") && global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(def, "upgradable", 1352267203, true)) && !this.checkNurseryCanPlaceEgg(id))
				{
					return id;
				}
				
			}
			
			return -1;
		}
		
		
		/// <summary>
		/// A ruin (an item whose type is a key of ruin_buildings.buildings and whose building is a
		/// nursery) on the archipelago, or anywhere when it is null. Null when there is none.
		/// </summary>
		public virtual global::haxe.lang.Null<int> getAvailableRuinNursery(string archipelagoTypeId)
		{
			// buildings maps each ruin type id to the building type that ruin stands for.
			object buildings = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"ruin_buildings", "buildings"}));
			global::haxe.root.Array<object> ruinTypes = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(buildings);
			int _g = 0;
			while (_g < ruinTypes.length)
			{
				string ruinType = global::haxe.lang.Runtime.toString(ruinTypes[_g]);
				_g++;
				string building = global::haxe.lang.Runtime.toString(global::haxe.root.Reflect.field(buildings, ruinType));
				// Skips ruins whose building definition has a map_item_type other than nursery.
				if (!string.Equals(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", building, "map_item_type"}))), "nursery"))
				{
					continue;
				}
				
				global::haxe.root.Array<int> ids = this.items.getItemsByType(ruinType);
				int _g1 = 0;
				while (_g1 < ids.length)
				{
					int id = ids[_g1];
					_g1++;
					// A null archipelago accepts any ruin; otherwise the ruin's archipelago must
					// match. The result is the first match in ruin-type order, then id order.
					if (archipelagoTypeId == null || string.Equals(this.archipelagos.getArchipelagoTypeIdByItemId(id), archipelagoTypeId))
					{
						return new global::haxe.lang.Null<int>(id, true);
					}
					
				}
				
			}
			
			// An empty Null<int> means no ruin was found.
			return default(global::haxe.lang.Null<int>);
		}
		
		
		public virtual global::haxe.root.Array<int> getItemsByTypeIdOnArch(string typeId, string archipelagoTypeId)
		{
			return this.filterByArchipelago(typeId, archipelagoTypeId, true);
		}
		
		
		public virtual global::haxe.root.Array<int> getItemsByTypeIdExcludeArch(string typeId, string archipelagoTypeId)
		{
			return this.filterByArchipelago(typeId, archipelagoTypeId, false);
		}
		
		
		/// <summary>
		/// Being on an archipelago means the storage key
		/// map.archipelagos.&lt;archipelago&gt;.&lt;id&gt; exists. onArchipelago chooses whether
		/// present or absent ids are returned, in getItemsByType order.
		/// </summary>
		public virtual global::haxe.root.Array<int> filterByArchipelago(string typeId, string archipelagoTypeId, bool onArchipelago)
		{
			global::haxe.root.Array<int> result = new global::haxe.root.Array<int>(new int[]{});
			global::haxe.root.Array<int> ids = this.items.getItemsByType(typeId);
			int _g = 0;
			while (_g < ids.length)
			{
				int id = ids[_g];
				_g++;
				bool on = global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.archipelagos.", archipelagoTypeId), "."), global::haxe.lang.Runtime.toString(id)));
				if (on == onArchipelago)
				{
					result.push(id);
				}
				
			}
			
			return result;
		}
		
		
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			unchecked
			{
				// Dispatches dynamic calls by field hash. Each case converts dynargs to the typed
				// parameters, and any unlisted hash falls back to the base class, so only these
				// methods can be reached this way.
				switch (hash)
				{
					case 154358450:
					{
						return this.checkHasMagicLab();
					}
					
					
					case 1000330319:
					{
						return this.canTransferToArchipelago(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
					}
					
					
					case 1583197174:
					{
						return this.canTransferAnywhere(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
					}
					
					
					case 1765940775:
					{
						return this.findFreeSpaceForMapItem(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
					}
					
					
					case 959706999:
					{
						return this.isCurrentLocationMine();
					}
					
					
					case 699232714:
					{
						return this.getAvailableNurseryToPlaceEgg();
					}
					
					
					case 777816153:
					{
						return this.tryFindNurseryInArhipelago(global::haxe.lang.Runtime.toString(dynargs[0]));
					}
					
					
					case 1486940178:
					{
						return this.checkNurseryCanPlaceEgg(global::haxe.lang.Runtime.toInt(dynargs[0]));
					}
					
					
					case 1948570294:
					{
						return this.getAvailableToUpgradeNursery();
					}
					
					
					case 259042185:
					{
						// The nullable result is converted with toDynamic for the untyped caller.
						return (this.getAvailableRuinNursery(global::haxe.lang.Runtime.toString(dynargs[0]))).toDynamic();
					}
					
					
					case 1609541611:
					{
						return this.getIslandIdByItemId(global::haxe.lang.Runtime.toInt(dynargs[0]));
					}
					
					
					case 1245669195:
					{
						return this.getItemsByTypeIdOnArch(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
					}
					
					
					case 1027883354:
					{
						return this.getItemsByTypeIdExcludeArch(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
					}
					
					
					case 772187587:
					{
						return this.placementAllowed(global::haxe.lang.Runtime.toInt(dynargs[0]), dynargs[1], global::haxe.lang.Runtime.toString(dynargs[2]));
					}
					
					
					case 1555366348:
					{
						return this.findFreeSpaceForRect(dynargs[0], global::haxe.lang.Runtime.toString(dynargs[1]));
					}
					
					
					case 1341729827:
					{
						return this.getItemType(global::haxe.lang.Runtime.toInt(dynargs[0]));
					}
					
					
					case 823068431:
					{
						this.clearMap();
						// clearMap has no result, so the dynamic call returns null.
						return null;
					}
					
					
					default:
					{
						return base.__hx_invokeField(field, hash, dynargs);
					}
					
				}
				
			}
		}
		
	}
}
