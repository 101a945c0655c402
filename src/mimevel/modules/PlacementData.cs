/*
 * Holds working data for placing a map item: its id, map bounds, available squares, archipelago
 * obstacles and type, bounds per item id, a per-id cache of bools and a set of coordinate keys
 * marked as failed. The normal constructor creates only the three lookup maps. The others stay
 * null or 0 until set. The override methods let the runtime read and write each field by name
 * hash.
 */
using System;
using haxe.lang;
using haxe.root;

namespace mimevel.modules
{
	public class PlacementData : haxe.lang.HxObject
	{
		public int map_item_id;
		
		public object mapBounds;
		
		public global::haxe.ds.StringMap<object> availableSquares;
		
		public object archGlobalObstacles;
		
		public string archipelagoTypeID;
		
		public global::haxe.ds.IntMap<object> itemBoundsByID;
		
		public global::haxe.ds.IntMap<bool> cacheAround;
		
		public global::haxe.ds.StringMap<bool> failedCoords;
		
		
		public    PlacementData(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public    PlacementData()
		{
			global::mimevel.modules.PlacementData.__hx_ctor_mimevel_modules_PlacementData(this);
		}
		
		
		public static  void __hx_ctor_mimevel_modules_PlacementData(global::mimevel.modules.PlacementData __hx_this)
		{
			// Only these three maps are created up front, so callers can add to them right away;
			// availableSquares starts null.
			__hx_this.itemBoundsByID = new global::haxe.ds.IntMap<object>();
			__hx_this.cacheAround = new global::haxe.ds.IntMap<bool>();
			__hx_this.failedCoords = new global::haxe.ds.StringMap<bool>();
		}
		
		/// <summary>
		/// Handles numeric writes. mapBounds and archGlobalObstacles get the boxed double, and
		/// map_item_id is cast to int, which drops any fraction. Example: 4.9 becomes 4.
		/// </summary>
		public override  double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			switch (hash)
			{
				case 597820459:
				{
					this.archGlobalObstacles = ((object) (value) );
					return value;
				}
				
				
				case 1224532529:
				{
					this.mapBounds = ((object) (value) );
					return value;
				}
				
				
				case 499268324:
				{
					this.map_item_id = ((int) (value) );
					return value;
				}
				
				
				default:
				{
					return base.__hx_setField_f(field, hash, value, handleProperties);
				}
				
			}
			
		}
		
		/// <summary>
		/// Handles untyped writes, casting maps to their typed forms and converting the string and
		/// int fields; unknown hashes go to the base class.
		/// </summary>
		public override  object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			switch (hash)
			{
				case 793921979:
				{
					this.failedCoords = ((global::haxe.ds.StringMap<bool>) (global::haxe.ds.StringMap<object>.__hx_cast<bool>(((global::haxe.ds.StringMap) (value) ))) );
					return value;
				}
				
				
				case 1420108847:
				{
					this.cacheAround = ((global::haxe.ds.IntMap<bool>) (global::haxe.ds.IntMap<object>.__hx_cast<bool>(((global::haxe.ds.IntMap) (value) ))) );
					return value;
				}
				
				
				case 779192698:
				{
					this.itemBoundsByID = ((global::haxe.ds.IntMap<object>) (global::haxe.ds.IntMap<object>.__hx_cast<object>(((global::haxe.ds.IntMap) (value) ))) );
					return value;
				}
				
				
				case 1623872858:
				{
					this.archipelagoTypeID = global::haxe.lang.Runtime.toString(value);
					return value;
				}
				
				
				case 597820459:
				{
					this.archGlobalObstacles = value;
					return value;
				}
				
				
				case 155521645:
				{
					this.availableSquares = ((global::haxe.ds.StringMap<object>) (global::haxe.ds.StringMap<object>.__hx_cast<object>(((global::haxe.ds.StringMap) (value) ))) );
					return value;
				}
				
				
				case 1224532529:
				{
					this.mapBounds = value;
					return value;
				}
				
				
				case 499268324:
				{
					this.map_item_id = global::haxe.lang.Runtime.toInt(value);
					return value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, value, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Returns any field as an untyped value; map_item_id is boxed.
		/// </summary>
		public override  object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 793921979:
				{
					return this.failedCoords;
				}
				
				
				case 1420108847:
				{
					return this.cacheAround;
				}
				
				
				case 779192698:
				{
					return this.itemBoundsByID;
				}
				
				
				case 1623872858:
				{
					return this.archipelagoTypeID;
				}
				
				
				case 597820459:
				{
					return this.archGlobalObstacles;
				}
				
				
				case 155521645:
				{
					return this.availableSquares;
				}
				
				
				case 1224532529:
				{
					return this.mapBounds;
				}
				
				
				case 499268324:
				{
					return this.map_item_id;
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		public override  double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			switch (hash)
			{
				case 597820459:
				{
					return haxe.lang.Runtime.toDouble(this.archGlobalObstacles);
				}
				
				
				case 1224532529:
				{
					return haxe.lang.Runtime.toDouble(this.mapBounds);
				}
				
				
				case 499268324:
				{
					return ((double) (this.map_item_id) );
				}
				
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Lists this class's field names ahead of those the base class adds.
		/// </summary>
		public override  void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			baseArr.push("failedCoords");
			baseArr.push("cacheAround");
			baseArr.push("itemBoundsByID");
			baseArr.push("archipelagoTypeID");
			baseArr.push("archGlobalObstacles");
			baseArr.push("availableSquares");
			baseArr.push("mapBounds");
			baseArr.push("map_item_id");
			{
				base.__hx_getFields(baseArr);
			}
			
		}
		
	}
}
