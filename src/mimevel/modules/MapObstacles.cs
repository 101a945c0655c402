/*
 * Keeps the rectangular footprints of map items in a spatial index and reports which stored items
 * overlap a given rectangle. Each item's bounds come from its storage record (coordinates,
 * rotation, type) and its type's width and height in the game definitions. Width and height are
 * swapped for rotations 1 and 3, and the upgrade type's size is used while an upgrade is running.
 * addItem and removeItem pass those bounds to the shared SquareIndex. get_obstacles asks the index
 * for candidates, then keeps only ids that belong to the named archipelago and truly overlap.
 * Bounds are dynamic objects with fields x, y, w and h.
 */
using System;
using haxe.root;
using haxe.lang;

namespace mimevel.modules {
	/// <summary>
	/// Holds only the spatial index. Item data is read again from the global storage and
	/// definitions on every call, so bounds reflect storage as it is at that moment.
	/// </summary>
	public class MapObstacles : haxe.lang.HxObject {
		public MapObstacles(haxe.lang.EmptyObject empty) {
			this._square = default(mimevel.SquareIndex);
		}
		public MapObstacles(mimevel.SquareIndex square_index) {
			this._square = default(mimevel.SquareIndex);
			// The field assignment happens in the static initializer below rather than inline.
			mimevel.modules.MapObstacles.__hx_ctor_mimevel_modules_MapObstacles(this, square_index);
		}
		public static void __hx_ctor_mimevel_modules_MapObstacles(mimevel.modules.MapObstacles __hx_this, mimevel.SquareIndex square_index) {
			__hx_this._square = square_index;
		}
		/// <summary>
		/// Spatial index used by addItem, removeItem and get_obstacles; it is the only state this
		/// object keeps.
		/// </summary>
		public mimevel.SquareIndex _square;
		public virtual mimevel.SquareIndex get_squareIndex() {
			return this._square;
		}
		/// <summary>
		/// Reads the item record at map.items.&lt;itemId&gt;. Passing true for
		/// doNotUseBoundsFromUpgrade ignores any running upgrade; a null flag counts as false.
		/// </summary>
		public virtual object getMapItemBoundsById(int itemId, haxe.lang.Null<bool> doNotUseBoundsFromUpgrade) {
			bool forceItemSize = ( doNotUseBoundsFromUpgrade.hasValue ? doNotUseBoundsFromUpgrade.value : false );
			object item = haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.items.", global::haxe.lang.Runtime.toString(itemId)), false);
			string type = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true));
			// An upgrade counts as running only when the upgrade field exists and its
			// upgrade_start_date is non-zero. In that case the footprint comes from the
			// upgrade_type defined for the item's original type_id, while the coordinates and
			// rotation stay the item's own.
			if (((( ! (forceItemSize) ) && (global::haxe.lang.Runtime.getField(item, "upgrade", 1664201884, true) != null )) && (global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(item, "upgrade", 1664201884, true), "upgrade_start_date", 1930510446, true) != 0.0))) {
				type = global::haxe.lang.Runtime.toString(haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(item, "type_id", 2027188096, true)), "upgrade_type"})));
			}
			return this.getMapItemBounds(type, global::haxe.lang.Runtime.getField(item, "coords", 1216652318, true), global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(item, "rotation", 143015230, true)));
		}
		/// <summary>
		/// Builds a bounds object from the definition at map_items.&lt;typeId&gt; and the given
		/// top-left coords.
		/// </summary>
		public virtual object getMapItemBounds(string typeId, object coords, int rotation) {
			object typeData = haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", typeId}));
			// Rotations 1 and 3 swap the footprint. For a type 3 wide and 2 high, rotation 1 gives
			// w = 2 and h = 3, while rotation 0, 2 or any other value gives w = 3 and h = 2.
			switch (rotation) {
				case 1:
				case 3:
				{
					int x = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(coords, "x", 120, true));
					int y = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(coords, "y", 121, true));
					int height = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(typeData, "height", 38537191, true));
					int width = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(typeData, "width", 1247983110, true));
					// The hash list 104, 119, 120, 121 stands for h, w, x and y in that order, so
					// here h takes the type's width and w takes its height.
					return new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{104, 119, 120, 121}, new double[]{width, height, x, y});
				}
				
				default:
				{
					int x = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(coords, "x", 120, true));
					int y = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(coords, "y", 121, true));
					int width = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(typeData, "width", 1247983110, true));
					int height = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(typeData, "height", 38537191, true));
					// In the unrotated case h is the type's height and w is its width.
					return new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{104, 119, 120, 121}, new double[]{height, width, x, y});
				}
				
			}
			
		}
		/// <summary>
		/// Returns the ids of items that overlap bounds and exist in storage under
		/// map.archipelagos.&lt;archipelagoTypeId&gt;.&lt;itemId&gt;, in the order the index
		/// returned them. The list is empty when nothing matches.
		/// </summary>
		public virtual global::haxe.root.Array<int> get_obstacles(object bounds, string archipelagoTypeId) {
			global::haxe.root.Array<int> list = new global::haxe.root.Array<int>(new int[]{});
			int index = 0;
			// The index supplies a coarse candidate set; each candidate is filtered and then
			// tested exactly below.
			global::haxe.root.Array<int> candidates = this._square.get_possible_intersects(bounds);
			while (( index < candidates.length )) {
				int itemId = candidates[index];
				 ++ index;
				// Items not recorded in the requested archipelago are dropped before their bounds
				// are built.
				if ( ! (haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.archipelagos.", archipelagoTypeId), "."), global::haxe.lang.Runtime.toString(itemId)))) ) {
					continue;
				}
				// Candidate bounds use the same default lookup that addItem uses, so a running
				// upgrade selects the upgrade footprint.
				if (this.rects_intersect(bounds, this.getMapItemBoundsById(itemId, default(haxe.lang.Null<bool>)))) {
					list.push(itemId);
				}
				
			}
			
			return list;
		}
		/// <summary>
		/// Rectangles overlap only when both their x spans and their y spans overlap. The y test
		/// runs only after the x test passes.
		/// </summary>
		public virtual bool rects_intersect(object rect1, object rect2) {
			if (this.segments_intersect(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rect1, "x", 120, true)), ( global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rect1, "x", 120, true)) + global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rect1, "w", 119, true)) ), global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rect2, "x", 120, true)), ( global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rect2, "x", 120, true)) + global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rect2, "w", 119, true)) ))) {
				return this.segments_intersect(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rect1, "y", 121, true)), ( global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rect1, "y", 121, true)) + global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rect1, "h", 104, true)) ), global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rect2, "y", 121, true)), ( global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rect2, "y", 121, true)) + global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(rect2, "h", 104, true)) ));
			}
			return false;
		}
		/// <summary>
		/// Segments are treated as half-open, so touching ends do not count: [0,5) and [5,8) take
		/// the first branch, and 5 &gt; 5 is false. Equal starts take the second branch and overlap
		/// whenever b has positive length.
		/// </summary>
		public virtual bool segments_intersect(int a_s, int a_e, int b_s, int b_e) {
			if (( a_s < b_s )) {
				return ( a_e > b_s );
			}
			return ( b_e > a_s );
		}
		/// <summary>
		/// Registers the item with bounds computed from current storage, choosing the upgrade
		/// footprint if an upgrade is running.
		/// </summary>
		public virtual void addItem(int itemId) {
			this._square.add_object(itemId, this.getMapItemBoundsById(itemId, default(haxe.lang.Null<bool>)));
		}
		/// <summary>
		/// The upgrade flag becomes doNotUseBoundsFromUpgrade. True removes with the base type's
		/// footprint even during an upgrade; false or null makes the same choice as addItem.
		/// </summary>
		public virtual void removeItem(int itemId, haxe.lang.Null<bool> upgrade) {
			bool item = ( upgrade.hasValue ? upgrade.value : false );
			this._square.remove_object(itemId, this.getMapItemBoundsById(itemId, new haxe.lang.Null<bool>(item, true)));
		}
		/// <summary>
		/// Reflective setter that handles only _square itself and hands every other field to the
		/// base class.
		/// </summary>
		public override object __hx_setField(string field, int hash, object value, bool handleProperties) {
			switch (hash) {
				case 1198068284:
				{
					this._square = ((mimevel.SquareIndex) (value) );
					return value;
				}
				
				default:
				{
					return base.__hx_setField(field, hash, value, handleProperties);
				}
				
			}
			
		}
		/// <summary>
		/// Reflective getter: method names return closures bound to this object, _square returns
		/// the field, and squareIndex reads through get_squareIndex.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 1121910647:
				{
					return new global::haxe.lang.Closure(this, "removeItem", 1121910647);
				}
				
				case 33359828:
				{
					return new global::haxe.lang.Closure(this, "addItem", 33359828);
				}
				
				case 342942208:
				{
					return new global::haxe.lang.Closure(this, "segments_intersect", 342942208);
				}
				
				case 1822353455:
				{
					return new global::haxe.lang.Closure(this, "rects_intersect", 1822353455);
				}
				
				case 1217064731:
				{
					return new global::haxe.lang.Closure(this, "get_obstacles", 1217064731);
				}
				
				case 852091694:
				{
					return new global::haxe.lang.Closure(this, "getMapItemBounds", 852091694);
				}
				
				case 1768044512:
				{
					return new global::haxe.lang.Closure(this, "getMapItemBoundsById", 1768044512);
				}
				
				case 1375299788:
				{
					return new global::haxe.lang.Closure(this, "get_squareIndex", 1375299788);
				}
				
				case 1198068284:
				{
					return this._square;
				}
				
				case 286765365:
				{
					return this.get_squareIndex();
				}
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		/// <summary>
		/// Reflective call dispatch by field hash. Nullable flags are unwrapped from the dynamic
		/// arguments, and void methods break out to the trailing null.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 33359828:
				{
					this.addItem(global::haxe.lang.Runtime.toInt(dynargs[0]));
					break;
				}
				
				case 342942208:
				{
					return this.segments_intersect(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]), global::haxe.lang.Runtime.toInt(dynargs[2]), global::haxe.lang.Runtime.toInt(dynargs[3]));
				}
				
				case 852091694:
				{
					return this.getMapItemBounds(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1], global::haxe.lang.Runtime.toInt(dynargs[2]));
				}
				
				case 1217064731:
				{
					return this.get_obstacles(dynargs[0], global::haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				case 1375299788:
				{
					return this.get_squareIndex();
				}
				
				case 1768044512:
				{
					return this.getMapItemBoundsById(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Null<object>.ofDynamic<bool>(dynargs[1]));
				}
				
				case 1822353455:
				{
					return this.rects_intersect(dynargs[0], dynargs[1]);
				}
				
				case 1121910647:
				{
					this.removeItem(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Null<object>.ofDynamic<bool>(dynargs[1]));
					break;
				}
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
		}
		/// <summary>
		/// Lists _square and squareIndex as this class's fields, then lets the base class add its
		/// own.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array<object> baseArr) {
			baseArr.push("_square");
			baseArr.push("squareIndex");
			base.__hx_getFields(baseArr);
		}
		
	}
}
