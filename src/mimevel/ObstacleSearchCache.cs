/*
 * Holds search state as public fields: an archipelago type id, map and island bounds, a
 * string-keyed map of available squares, global obstacles and an int-keyed map of item bounds.
 * Only itemBoundsById is created at construction; the others stay null until they are assigned
 * directly or through the runtime's reflective setters. The reflective getters and setters switch
 * on a precomputed hash of the field name and pass unknown names to the base class. Adding a field
 * therefore means adding a case to each of them and a push in __hx_getFields.
 */
using System;
using haxe.lang;
namespace mimevel
{
	public class ObstacleSearchCache : haxe.lang.HxObject
	{
		public ObstacleSearchCache(haxe.lang.EmptyObject empty)
		{
		}
		
		
		/// <summary>
		/// Runs the shared initializer; the constructor taking EmptyObject skips it and leaves
		/// itemBoundsById null.
		/// </summary>
		public ObstacleSearchCache() : this(haxe.lang.EmptyObject.EMPTY)
		{
			global::mimevel.ObstacleSearchCache.__hx_ctor_mimevel_ObstacleSearchCache(this);
		}
		
		
		public static   void __hx_ctor_mimevel_ObstacleSearchCache(global::mimevel.ObstacleSearchCache __hx_this)
		{
			__hx_this.itemBoundsById = new global::haxe.ds.IntMap<object>();
		}
		
		
		public  string archipelagoTypeId;
		
		public  object mapBounds;
		
		public  object islandBounds;
		
		public  global::haxe.ds.StringMap<object> availableSquares;
		
		public  object globalObstacles;
		
		public  global::haxe.ds.IntMap<object> itemBoundsById;
		
		/// <summary>
		/// Handles a double write: only the three object-typed fields accept it, storing the number
		/// boxed, and every other name goes to the base class.
		/// </summary>
		public override   double __hx_setField_f(string field, int hash, double @value, bool handleProperties)
		{
			switch (hash)
			{
				case 415630689:
				{
					this.globalObstacles = ((object) (@value) );
					return @value;
				}
				
				
				case 1427302186:
				{
					this.islandBounds = ((object) (@value) );
					return @value;
				}
				
				
				case 1224532529:
				{
					this.mapBounds = ((object) (@value) );
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField_f(field, hash, @value, handleProperties);
				}
				
			}
			
		}
		
		
		public override   object __hx_setField(string field, int hash, object @value, bool handleProperties)
		{
			switch (hash)
			{
				case 779192730:
				{
					// A plain IntMap is converted to IntMap<object> with __hx_cast before it is
					// stored.
					this.itemBoundsById = ((global::haxe.ds.IntMap<object>) (global::haxe.ds.IntMap<object>.__hx_cast<object>(((global::haxe.ds.IntMap) (@value) ))) );
					return @value;
				}
				
				
				case 415630689:
				{
					this.globalObstacles = @value;
					return @value;
				}
				
				
				case 155521645:
				{
					this.availableSquares = ((global::haxe.ds.StringMap<object>) (global::haxe.ds.StringMap<object>.__hx_cast<object>(((global::haxe.ds.StringMap) (@value) ))) );
					return @value;
				}
				
				
				case 1427302186:
				{
					this.islandBounds = @value;
					return @value;
				}
				
				
				case 1224532529:
				{
					this.mapBounds = @value;
					return @value;
				}
				
				
				case 1623872890:
				{
					// Non-string values are turned into text with Runtime.toString rather than
					// rejected.
					this.archipelagoTypeId = global::haxe.lang.Runtime.toString(@value);
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, @value, handleProperties);
				}
				
			}
			
		}
		
		
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 779192730:
				{
					return this.itemBoundsById;
				}
				
				
				case 415630689:
				{
					return this.globalObstacles;
				}
				
				
				case 155521645:
				{
					return this.availableSquares;
				}
				
				
				case 1427302186:
				{
					return this.islandBounds;
				}
				
				
				case 1224532529:
				{
					return this.mapBounds;
				}
				
				
				case 1623872890:
				{
					return this.archipelagoTypeId;
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		public override   double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			switch (hash)
			{
				case 415630689:
				{
					return global::haxe.lang.Runtime.toDouble(this.globalObstacles);
				}
				
				
				case 1427302186:
				{
					return global::haxe.lang.Runtime.toDouble(this.islandBounds);
				}
				
				
				case 1224532529:
				{
					return global::haxe.lang.Runtime.toDouble(this.mapBounds);
				}
				
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Adds this class's field names before the base class appends its own.
		/// </summary>
		public override   void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			baseArr.push("itemBoundsById");
			baseArr.push("globalObstacles");
			baseArr.push("availableSquares");
			baseArr.push("islandBounds");
			baseArr.push("mapBounds");
			baseArr.push("archipelagoTypeId");
			base.__hx_getFields(baseArr);
		}
		
	}
}
