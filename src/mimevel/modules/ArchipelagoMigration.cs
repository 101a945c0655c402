/*
 * Migrates saved map data in storage to an archipelago layout. It renames the old island types in
 * the item type index and in each island record. It moves items that sit on the old desert island
 * squares and re-registers them in the obstacle square index. It builds a per-archipelago set of
 * item ids, and it drops the expansions record. All state is shared through the global storage and
 * defs, so the steps depend on each other's order. moveDesertIslandItems only acts once
 * renameIslandsInMapTypeIndex has written the a2_island2 key.
 */
namespace mimevel.modules
{
	using System;
	using haxe.root;
	using mimevel.modules;
	
	/// <summary>
	/// Has no instance state; every migration step is a static method working on the global
	/// context.
	/// </summary>
	public class ArchipelagoMigration : global::haxe.lang.HxObject
	{
		public ArchipelagoMigration(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public ArchipelagoMigration()
		{
			global::mimevel.modules.ArchipelagoMigration.__hx_ctor_mimevel_modules_ArchipelagoMigration(this);
		}
		
		
		public static void __hx_ctor_mimevel_modules_ArchipelagoMigration(global::mimevel.modules.ArchipelagoMigration __hx_this)
		{
		}
		
		
		/// <summary>
		/// Removes the expansions record by storing null, and only writes when the key is present.
		/// </summary>
		public static void removeExpansions()
		{
			if ( ! (global::haxe.root.globals.context.storage.has_property("map.expansions") )) 
			{
				return;
			}
			
			global::haxe.root.globals.context.storage.set_property("map.expansions", default(object));
		}
		
		
		/// <summary>
		/// The type index goes first, then each island's type_id; both go through
		/// getUpdatedIslandName, which throws on any name outside its four cases.
		/// </summary>
		public static void renameIslands()
		{
			global::mimevel.modules.ArchipelagoMigration.renameIslandsInMapTypeIndex();
			global::mimevel.modules.ArchipelagoMigration.renameIslandsInMapIslands();
		}
		
		
		/// <summary>
		/// Builds map.archipelagos.&lt;archipelagoId&gt;.&lt;itemId&gt; = true for each map item,
		/// after making sure the root and one empty bucket per archipelago in defs exist. Existing
		/// entries are left untouched, so a repeat run adds nothing new.
		/// </summary>
		public static void addArchipelagoMap()
		{
			if ( ! (global::haxe.root.globals.context.storage.has_property("map.archipelagos") )) 
			{
				global::haxe.root.globals.context.storage.set_property("map.archipelagos", new global::haxe.lang.DynamicObject(new int[0], new object[0], new int[0], new double[0]));
			}
			
			int i = 0;
			
			global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"archipelagos"}))));
			
			while (( i < _g1.length )) 
			{
				string key = global::haxe.lang.Runtime.toString(_g1[i]);
				i++;
				// The has_property check keeps buckets that already exist, along with their
				// contents, from being replaced by an empty object.
				if ( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.archipelagos.", key))) ) 
				{
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("map.archipelagos.", key), new global::haxe.lang.DynamicObject(new int[0], new object[0], new int[0], new double[0]));
				}
				
			}
			
			object _g2 = global::haxe.root.globals.context.storage.getProperty("map.items", true);
			
			int i1 = 0;
			
			global::haxe.root.Array<object> _g11 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(_g2);
			
			while (( i1 < _g11.length )) 
			{
				string itemId = global::haxe.lang.Runtime.toString(_g11[i1]);
				i1++;
				// Items whose type_id starts with dragon_quest_obstacle are left out of every
				// archipelago set.
				if ( new global::haxe.root.EReg("^dragon_quest_obstacle", "").match(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.@field(_g2, itemId), "type_id", 2027188096, true))) ) 
				{
					continue;
				}
				
				// Coords become a square, the square becomes an island, and the island becomes an
				// archipelago. detectIsland finds a2_island2 only through the old desert squares,
				// so an item already shifted by moveDesertIslandItems is not matched there, and
				// detectIsland may return null.
				string archipelagoId = global::mimevel.modules.Archipelagos.detectArchipelago(global::mimevel.modules.ArchipelagoMigration.detectIsland(global::mimevel.modules.ArchipelagoMigration.detectSquare(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.@field(_g2, itemId), "coords", 1216652318, true))));
				if ( ! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.archipelagos.", archipelagoId), "."), itemId))) ) 
				{
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.archipelagos.", archipelagoId), "."), itemId), true);
				}
				
			}
		}
		
		
		public static void moveDesertIslandItems()
		{
			// renameIslandsInMapTypeIndex writes this key when it renames island_4, so without
			// that rename this step does nothing.
			if ( ! (global::haxe.root.globals.context.storage.has_property("map.item_type_index.a2_island2")) ) 
			{
				return;
			}
			
			// Ids are collected from the pre-move coordinates, so this must happen before
			// moveItems changes them. The square index is rebuilt last, from the new positions.
			global::haxe.root.Array<int> itemIds = global::mimevel.modules.ArchipelagoMigration.getDesertIslandItemIds();
			global::mimevel.modules.ArchipelagoMigration.moveItems(itemIds, -110, -15);
			global::mimevel.modules.ArchipelagoMigration.updateSquareIndex(itemIds);
		}
		
		
		/// <summary>
		/// Maps pixel coordinates to a 32-unit grid cell named "&lt;col&gt;x&lt;row&gt;", flooring
		/// so negatives round down. For example, x=-5, y=70 gives floor(-0.156)=-1 and
		/// floor(2.19)=2, which is "-1x2".
		/// </summary>
		public static string detectSquare(object coords)
		{
			return global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.toString(((int) (global::System.Math.Floor(((double) (((int) (global::haxe.lang.Runtime.getField_f(coords, "x", 120, true))) )) / 32.0)) )), "x"), global::haxe.lang.Runtime.toString(((int) (global::System.Math.Floor(((double) (((int) (global::haxe.lang.Runtime.getField_f(coords, "y", 121, true))) )) / 32.0)) )));
		}
		
		
		/// <summary>
		/// The square ids where the desert island used to sit. Both detectIsland and
		/// getDesertIslandItemIds compare against this list.
		/// </summary>
		public static global::haxe.root.Array<object> getOldDesertIslandSquares()
		{
			return new global::haxe.root.Array<object>(new object[]{"4x-2", "4x-1", "4x3", "4x4", "5x-3", "5x-2", "5x-1", "5x0", "5x3", "5x4", "5x5", "6x-2", "6x-1", "6x0", "6x3", "6x4", "6x5"});
		}
		
		
		/// <summary>
		/// Keys are gathered first and then renamed: default_island and anything beginning with
		/// "island_". Keys already in the new naming, such as a1_island1, are skipped, so running
		/// it again changes nothing. Any other island_* key makes getUpdatedIslandName throw.
		/// </summary>
		public static void renameIslandsInMapTypeIndex()
		{
			global::haxe.root.Array<object> itemTypeIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty("map.item_type_index", false));
			global::haxe.root.Array<object> islandTypeIds = new global::haxe.root.Array<object>(new object[]{});
			int i = 0;
			while (( i < itemTypeIds.length )) 
			{
				string itemTypeId = global::haxe.lang.Runtime.toString(itemTypeIds[i]);
				i++;
				if ( ! (global::haxe.lang.Runtime.eq(itemTypeId, "default_island")) ) 
				{
					if ( global::haxe.lang.StringExt.indexOf(itemTypeId, "island_", default(global::haxe.lang.Null<int>)) != 0 ) 
					{
						continue;
					}
					
				}
				
				islandTypeIds.push(itemTypeId);
			}
			
			int i1 = 0;
			global::haxe.root.Array<object> _g11 = islandTypeIds;
			while (( i1 < _g11.length )) 
			{
				string itemTypeId1 = global::haxe.lang.Runtime.toString(_g11[i1]);
				i1++;
				string updatedItemTypeId = global::mimevel.modules.ArchipelagoMigration.getUpdatedIslandName(itemTypeId1);
				object itemTypeData = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.item_type_index.", itemTypeId1), true);
				// The old key is cleared before the data is written under the new name. If the new
				// key already existed, its value is overwritten.
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("map.item_type_index.", itemTypeId1), default(object));
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("map.item_type_index.", updatedItemTypeId), itemTypeData);
			}
			
		}
		
		
		/// <summary>
		/// Rewrites every island's type_id in place. Each type_id must still be one of the four old
		/// names, so an island that was already renamed makes this throw.
		/// </summary>
		public static void renameIslandsInMapIslands()
		{
			int i = 0;
			
			global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty("map.islands", false));
			
			while (( i < _g1.length )) 
			{
				string islandId = global::haxe.lang.Runtime.toString(_g1[i]);
				i++;
				string updatedItemTypeId = global::mimevel.modules.ArchipelagoMigration.getUpdatedIslandName(global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.islands.", islandId), ".type_id"), false)));
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.islands.", islandId), ".type_id"), updatedItemTypeId);
			}
			
		}
		
		
		/// <summary>
		/// Fixed mapping from old island type names to new ones. island_4 becomes the desert island
		/// a2_island2; anything else raises an error that carries the name.
		/// </summary>
		public static string getUpdatedIslandName(string oldIslandName)
		{
			switch (oldIslandName)
			{
				case "default_island":
				{
					return "a1_island1";
				}
				
				
				case "island_2":
				{
					return "a1_island2";
				}
				
				
				case "island_3":
				{
					return "a1_island3";
				}
				
				
				case "island_4":
				{
					return "a2_island2";
				}
				
				
				default:
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Неожиданное имя острова ", oldIslandName), default(string)));
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Returns the first island type whose square set contains the square, checked in list
		/// order, or null when none do. a2_island2 is tested against the old desert squares; the
		/// others use the "squares" field of their map_items definition.
		/// </summary>
		public static string detectIsland(string square)
		{
			global::haxe.root.Array<object> islandTypeIds = new global::haxe.root.Array<object>(new object[]{"a1_island1", "a1_island2", "a1_island3", "a2_island2"});
			
			// Builds a lookup object keyed by square id, so that hasField can test membership the
			// same way as for the definition squares.
			object publicSquares = new global::haxe.lang.DynamicObject(new int[0], new object[0], new int[0], new double[0]);
			
			int i = 0;
			
			global::haxe.root.Array<object> _g1 = global::mimevel.modules.ArchipelagoMigration.getOldDesertIslandSquares();
			
			while (( i < _g1.length )) 
			{
				string squareId = global::haxe.lang.Runtime.toString(_g1[i]);
				i++;
				global::haxe.root.Reflect.setField(publicSquares, squareId, true);
			}
			
			int i1 = 0;
			global::haxe.root.Array<object> _g11 = islandTypeIds;
			while (( i1 < _g11.length )) 
			{
				string islandType = global::haxe.lang.Runtime.toString(_g11[i1]);
				i1++;
				object islandData = global::haxe.lang.Runtime.eq(islandType, "a2_island2") ? ((object) (publicSquares) ) : default(object);
				if ( ! (global::haxe.root.Reflect.hasField(islandData != null ? islandData : global::haxe.lang.Runtime.getField(CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", islandType}))), "squares", 2060355894, true), square)) ) 
				{
					continue;
				}
				
				return islandType;
			}
			
			return default(string);
		}
		
		
		/// <summary>
		/// Returns the ids of items whose current square is in the old desert list. Item keys are
		/// parsed as integers, so each key in map.items is expected to be numeric.
		/// </summary>
		public static global::haxe.root.Array<int> getDesertIslandItemIds()
		{
			global::haxe.root.Array<object> squares = global::mimevel.modules.ArchipelagoMigration.getOldDesertIslandSquares();
			global::haxe.root.Array<int> itemIds = new global::haxe.root.Array<int>(new int[]{});
			object items = global::haxe.root.globals.context.storage.getProperty("map.items", false);
			int i = 0;
			
			global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(items);
			
			while (( i < _g1.length )) 
			{
				string itemId = global::haxe.lang.Runtime.toString(_g1[i]);
				i++;
				if ( squares.indexOf(global::mimevel.modules.ArchipelagoMigration.detectSquare(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.@field(items, itemId), "coords", 1216652318, true)), default(global::haxe.lang.Null<int>)) >= 0 ) 
				{
					itemIds.push(global::haxe.root.Std.parseInt(itemId).value);
				}
				
			}
			
			return itemIds;
		}
		
		
		/// <summary>
		/// Shifts each item's stored coords by the offset. For example, (100, 20) with offset
		/// (-110, -15) becomes (-10, 5). Coords are read once, then x and y are written separately.
		/// </summary>
		public static void moveItems(global::haxe.root.Array<int> itemIds, int offsetX, int offsetY)
		{
			int i = 0;
			while (( i < itemIds.length )) 
			{
				int itemId = itemIds[i];
				i++;
				object coords = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(itemId)), ".coords"), true);
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(itemId)), ".coords.x"), ((int) (global::haxe.lang.Runtime.getField_f(coords, "x", 120, true)) )+ offsetX);
				global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(itemId)), ".coords.y"), ((int) (global::haxe.lang.Runtime.getField_f(coords, "y", 121, true)) )+ offsetY);
			}
			
		}
		
		
		/// <summary>
		/// The first pass removes each moved item's id from every square under map.squares. The
		/// second pass registers the item again in the obstacle square index from its new coords.
		/// The cost is items × squares for the removal.
		/// </summary>
		public static void updateSquareIndex(global::haxe.root.Array<int> itemIds)
		{
			// Read once before removals, so the key list checked for each item comes from this
			// snapshot.
			object squares = global::haxe.root.globals.context.storage.getProperty("map.squares", true);
			int i = 0;
			while (( i < itemIds.length )) 
			{
				int itemId = itemIds[i];
				i++;
				int j = 0;
				
				global::haxe.root.Array<object> _g2 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(squares);
				
				while (( j < _g2.length )) 
				{
					string squareId = global::haxe.lang.Runtime.toString(_g2[j]);
					j++;
					if ( global::haxe.root.Reflect.hasField(global::haxe.root.Reflect.@field(squares, squareId), global::haxe.root.Std.@string(itemId)) ) 
					{
						global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.squares.", squareId), "."), global::haxe.lang.Runtime.toString(itemId)), default(object));
					}
					
				}
				
			}
			
			int i1 = 0;
			while (( i1 < itemIds.length )) 
			{
				int itemId1 = itemIds[i1];
				i1++;
				object item = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(itemId1)), false);
				object itemType = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true))}));
				// A missing rotation counts as upright. Odd rotations swap width and height; for
				// example, a 3×2 type at rotation 1 gets xDim 2 and yDim 3.
				bool isObjectSideUp = ( ! (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(item, "rotation", 143015230, true)).hasValue) || ( ( global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(item, "rotation", 143015230, true)) % 2 ) == 0 ) );
				object itemSquare = default(object);
				int xCoord = ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(item, "coords", 1216652318, true), "x", 120, true)) );
				int yCoord = ((int) (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(item, "coords", 1216652318, true), "y", 121, true)) );
				int xDim = isObjectSideUp ? ((int) (global::haxe.lang.Runtime.getField_f(itemType, "width", 1247983110, true)) ) : ((int) (global::haxe.lang.Runtime.getField_f(itemType, "height", 38537191, true)) );
				int yDim = isObjectSideUp ? ((int) (global::haxe.lang.Runtime.getField_f(itemType, "height", 38537191, true)) ) : ((int) (global::haxe.lang.Runtime.getField_f(itemType, "width", 1247983110, true)) );
				// The square object carries the item's coordinates and its rotation-adjusted
				// dimensions for add_object.
				itemSquare = new global::haxe.lang.DynamicObject(new int[0], new object[0], new int[]{104, 119, 120, 121}, new double[]{yDim, xDim, xCoord, yCoord});
				global::haxe.root.globals.context.map.obstacles.get_squareIndex().add_object(itemId1, itemSquare);
			}
			
		}
	}
}
