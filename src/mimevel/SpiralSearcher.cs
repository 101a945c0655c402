/*
 * Finds a free spot for a rectangle on an island map by walking it outward in a square spiral from
 * its start until it overlaps nothing. The constructor copies the rectangle, sets the four spiral
 * limits just around the start, and fills an ObstacleSearchCache with the island's bounds, the
 * squares of available islands and the archipelago's global obstacles. search then loops:
 * getObstacle reports the first thing the current rectangle hits, a getDistance method turns that
 * into a step length, and the rectangle moves along the current leg. At each leg's end the
 * direction turns clockwise and the next limit grows by one. move, isCorner, turn and enlarge
 * perform those single steps on their own, and the remaining overrides expose fields and methods
 * to dynamic access by name hash.
 */
using System;

namespace mimevel {
 public class SpiralSearcher : haxe.lang.HxObject {
  
  /// <summary>
  /// Working copy of the start rectangle with x, y, w and h; search moves it in place and returns a
  /// fresh copy of it on success.
  /// </summary>
  public object _rect;
  
  /// <summary>
  /// Current leg of the spiral: index 0 lowers y, 1 raises x, 2 raises y, 3 lowers x.
  /// </summary>
  public mimevel.SpiralDirection _direction;
  
  /// <summary>
  /// Limit where the leg with index 0 ends; it drops by one each time the spiral turns into that
  /// leg.
  /// </summary>
  public int _topLeftCornerY;
  
  /// <summary>
  /// Limit where the leg with index 1 ends; it rises by one each time the spiral turns into that
  /// leg.
  /// </summary>
  public int _topRightCornerX;
  
  /// <summary>
  /// Limit where the leg with index 2 ends; it rises by one each time the spiral turns into that
  /// leg.
  /// </summary>
  public int _bottomRightCornerY;
  
  /// <summary>
  /// Limit where the leg with index 3 ends; it drops by one each time the spiral turns into that
  /// leg.
  /// </summary>
  public int _bottomLeftCornerX;
  
  /// <summary>
  /// Lookups shared with getObstacle, including itemBoundsById, which getObstacle fills lazily as
  /// items are first met.
  /// </summary>
  public mimevel.ObstacleSearchCache _cache;
  
  /// <summary>
  /// Leaves every field at its default and runs none of the setup in
  /// __hx_ctor_mimevel_SpiralSearcher, so _cache stays null until it is assigned.
  /// </summary>
  public SpiralSearcher(haxe.lang.EmptyObject empty) {
   unchecked {
   }
   
  }
  
  
  /// <summary>
  /// Delegates all setup to the static initialiser below; rect must expose x, y, w and h that
  /// convert to int.
  /// </summary>
  public SpiralSearcher(object rect, string archipelagoTypeId) {
   unchecked {
    mimevel.SpiralSearcher.__hx_ctor_mimevel_SpiralSearcher(this, rect, archipelagoTypeId);
   }
   
  }
  
  
  public static void __hx_ctor_mimevel_SpiralSearcher(mimevel.SpiralSearcher __hx_this, object rect, string archipelagoTypeId) {
   unchecked {
    int x = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "x", 120, true));
    int y = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "y", 121, true));
    int w = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "w", 119, true));
    int h = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "h", 104, true));
    // Builds a separate object, so the moves in search write only to this copy and never to the
    // caller's rect.
    __hx_this._rect = new global::haxe.lang.DynamicObject(((int[]) (new int[]{}) ), ((object[]) (new object[]{}) ), ((int[]) (new int[]{104,119,120,121}) ), ((double[]) (new double[]{((double) (h) ), ((double) (w) ), ((double) (x) ), ((double) (y) )}) ));
    // The first leg ends one row above the start and the other limits sit on it, so legs grow 1,
    // 1, 2, 2, 3, 3. Example: x=10, y=20 gives limits 19, 10, 20, 10; with one-unit steps the rect
    // goes up to y=19, turns right with that limit raised to 11, reaches x=11, turns down with the
    // bottom limit raised to 21, and so on.
    __hx_this._topLeftCornerY = ( global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "y", 121, true)) - 1 );
    __hx_this._topRightCornerX = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "x", 120, true));
    __hx_this._bottomRightCornerY = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "y", 121, true));
    __hx_this._bottomLeftCornerX = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "x", 120, true));
    // The spiral always starts with the leg of index 0.
    __hx_this._direction = mimevel.SpiralDirection.Up;
    __hx_this._cache = new global::mimevel.ObstacleSearchCache();
    __hx_this._cache.archipelagoTypeId = archipelagoTypeId;
    // Map size read from storage, kept in the cache next to the other lookups.
    object mapBounds = global::haxe.root.globals.context.storage.getProperty("map.options.size", false);
    __hx_this._cache.mapBounds = ((object) (mapBounds) );
    // Null when the start square holds no island of this archipelago type; search then returns
    // null at once.
    __hx_this._cache.islandBounds = __hx_this.calcIslandBounds(rect, archipelagoTypeId);
    global::mimevel.modules.Map this1 = global::haxe.root.globals.context.map;
    // Squares covered by the available islands of this type; getObstacle treats a rect outside
    // them as Sky.
    global::haxe.root.Array<object> ids = global::haxe.root.globals.context.map.archipelagos.getAvailableIslands(archipelagoTypeId);
    __hx_this._cache.availableSquares = this1.getSquaresForIslands(ids);
    // Global obstacle definitions for this archipelago type, looked up by the path
    // global_obstacles, then the type id.
    __hx_this._cache.globalObstacles = global::haxe.root.globals.context.defs.searchProperty(((global::haxe.root.Array<object>) (new global::haxe.root.Array<object>(new object[]{"global_obstacles", archipelagoTypeId})) ));
   }
   
  }
  
  
  /// <summary>
  /// Returns a new {x, y, w, h} object at the first spiral position with no obstacle, or null when
  /// the island bounds are unknown, when the spiral has grown past all four island bounds, or when
  /// 100000 steps have passed. Each step asks getObstacle for a blocker, turns it into a step
  /// length and moves along the current leg; reaching the leg's limit turns the spiral and enlarges
  /// the next limit.
  /// </summary>
  public virtual object search() {
   unchecked {
    if ((this._cache.islandBounds == default(object))) {
     return default(object);
    }
    // Hard cap on loop iterations, separate from the spiral's own end test at the bottom of the
    // loop.
    int attemptsLimit = 100000;
    int attempts = 0;
    while (( attempts < attemptsLimit )) {
     {
      attempts++;
      mimevel.Obstacle obstacle = this.getObstacle(this._rect, this._cache);
      // No blocker, so the current position is the answer; it is returned as a new object, so the
      // caller does not share the searcher's working rect.
      if ((obstacle == default(object))) {
       int x = ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) );
       int y = ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) );
       int w = ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "w", 119, true)) );
       int h = ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "h", 104, true)) );
       return new global::haxe.lang.DynamicObject(((int[]) (new int[]{}) ), ((object[]) (new object[]{}) ), ((int[]) (new int[]{104,119,120,121}) ), ((double[]) (new double[]{((double) (h) ), ((double) (w) ), ((double) (x) ), ((double) (y) )}) ));
      }
      // Step length chosen by the kind of obstacle found.
      int distance = 0;
      switch (obstacle.index) {
       case 0:
       {
        // Case 0 carries a MapBoundary; the step either clears that edge or jumps to the leg's
        // limit.
        distance = this.getDistanceForMapBoundary(((mimevel.MapBoundary) (obstacle.@params[0]) ));
        break;
       }
       
       
       case 1:
       {
        // Case 1 carries no bounds to measure against, so the rect advances one unit and is tested
        // again.
        distance = 1;
        break;
       }
       
       
       case 2:
       {
        // Case 2 carries the blocking item's bounds; the step moves past the item, capped at the
        // leg's limit.
        distance = this.getDistanceForMapObject(obstacle.@params[0]);
        break;
       }
       
       
      }
      
      // Same update as move(distance).
      switch (global::haxe.lang.Runtime.toInt(this._direction.index)) {
       case 0:
       {
        object this2 = this._rect;
        global::haxe.lang.Runtime.setField_f(this2, "y", 121, ((double) (( ((int) (global::haxe.lang.Runtime.getField_f(this2, "y", 121, true)) ) - distance )) ));
        break;
       }
       
       
       case 1:
       {
        object this3 = this._rect;
        global::haxe.lang.Runtime.setField_f(this3, "x", 120, ((double) (( ((int) (global::haxe.lang.Runtime.getField_f(this3, "x", 120, true)) ) + distance )) ));
        break;
       }
       
       
       case 2:
       {
        object this4 = this._rect;
        global::haxe.lang.Runtime.setField_f(this4, "y", 121, ((double) (( ((int) (global::haxe.lang.Runtime.getField_f(this4, "y", 121, true)) ) + distance )) ));
        break;
       }
       
       
       case 3:
       {
        object this5 = this._rect;
        global::haxe.lang.Runtime.setField_f(this5, "x", 120, ((double) (( ((int) (global::haxe.lang.Runtime.getField_f(this5, "x", 120, true)) ) - distance )) ));
        break;
       }
       
       
      }
      
      bool isCorner = false;
      // Same test as isCorner(); because it uses <= and >=, a step that lands on the limit or past
      // it both count as reaching the corner.
      switch (global::haxe.lang.Runtime.toInt(this._direction.index)) {
       case 0:
       {
        isCorner = ( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ), this._topLeftCornerY) <= 0 );
        break;
       }
       
       
       case 1:
       {
        isCorner = ( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ), this._topRightCornerX) >= 0 );
        break;
       }
       
       
       case 2:
       {
        isCorner = ( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ), this._bottomRightCornerY) >= 0 );
        break;
       }
       
       
       case 3:
       {
        isCorner = ( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ), this._bottomLeftCornerX) <= 0 );
        break;
       }
       
       
      }
      
      // At a corner the direction turns clockwise, as in turn(), and the limit of the new leg
      // moves one unit outward, as in enlarge(), which makes each pair of legs one unit longer
      // than the pair before.
      if (isCorner) {
       mimevel.SpiralDirection newDirection = default(mimevel.SpiralDirection);
       switch (global::haxe.lang.Runtime.toInt(this._direction.index)) {
        case 0:
        {
         newDirection = mimevel.SpiralDirection.Right;
         break;
        }
        
        
        case 1:
        {
         newDirection = mimevel.SpiralDirection.Down;
         break;
        }
        
        
        case 2:
        {
         newDirection = mimevel.SpiralDirection.Left;
         break;
        }
        
        
        case 3:
        {
         newDirection = mimevel.SpiralDirection.Up;
         break;
        }
        
        
       }
       
       this._direction = newDirection;
       switch (global::haxe.lang.Runtime.toInt(this._direction.index)) {
        case 0:
        {
         this._topLeftCornerY--;
         break;
        }
        
        
        case 1:
        {
         this._topRightCornerX++;
         break;
        }
        
        
        case 2:
        {
         this._bottomRightCornerY++;
         break;
        }
        
        
        case 3:
        {
         this._bottomLeftCornerX--;
         break;
        }
        
        
       }
       
       // The search region is used up only once all four limits lie outside the island's bounds,
       // with back as the top y and front as the bottom y; while any side still lies inside, the
       // spiral continues. The break leaves the loop, so search returns null.
       if (( ( ( ( global::haxe.lang.Runtime.compare(this._topLeftCornerY, ((int) (global::haxe.lang.Runtime.getField_f(this._cache.islandBounds, "back", 1091623463, true)) )) < 0 ) && ( global::haxe.lang.Runtime.compare(this._topRightCornerX, ((int) (global::haxe.lang.Runtime.getField_f(this._cache.islandBounds, "right", 1768164316, true)) )) > 0 ) ) && ( global::haxe.lang.Runtime.compare(this._bottomLeftCornerX, ((int) (global::haxe.lang.Runtime.getField_f(this._cache.islandBounds, "left", 1202718727, true)) )) < 0 ) ) && ( global::haxe.lang.Runtime.compare(this._bottomRightCornerY, ((int) (global::haxe.lang.Runtime.getField_f(this._cache.islandBounds, "front", 109975721, true)) )) > 0 ) )) {
        break;
       }
      }
     }
    }
    return default(object);
   }
   
  }
  
  
  /// <summary>
  /// Returns the first blocker for rect, checked in order: island edges, then a rect outside the
  /// available squares or outside the global obstacle area (both Sky), then intersecting map items;
  /// null means rect is free. cache is read by field name, so it must provide islandBounds,
  /// availableSquares, globalObstacles, itemBoundsById and archipelagoTypeId.
  /// </summary>
  public virtual mimevel.Obstacle getObstacle(object rect, object cache) {
   unchecked {
    // The top edge is compared with back, so back is the smallest allowed y; a rect above it
    // yields a Top boundary carrying that value.
    if (( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(rect, "y", 121, true)) ), global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(cache, "islandBounds", 1427302186, true), "back", 1091623463, true)) < 0 )) {
     return mimevel.Obstacle.IslandBoundary(((mimevel.MapBoundary) (mimevel.MapBoundary.Top(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(cache, "islandBounds", 1427302186, true), "back", 1091623463, true)))) ));
    }
    // Bottom edge y+h beyond front; e.g. y=50, h=10 and front=55 give 60 > 55 and a Bottom
    // boundary of 55.
    if (( global::haxe.lang.Runtime.compare(( ((int) (global::haxe.lang.Runtime.getField_f(rect, "y", 121, true)) ) + ((int) (global::haxe.lang.Runtime.getField_f(rect, "h", 104, true)) ) ), global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(cache, "islandBounds", 1427302186, true), "front", 109975721, true)) > 0 )) {
     return mimevel.Obstacle.IslandBoundary(((mimevel.MapBoundary) (mimevel.MapBoundary.Bottom(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(cache, "islandBounds", 1427302186, true), "front", 109975721, true)))) ));
    }
    // Left edge x before left yields a Left boundary carrying that value.
    if (( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(rect, "x", 120, true)) ), global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(cache, "islandBounds", 1427302186, true), "left", 1202718727, true)) < 0 )) {
     return mimevel.Obstacle.IslandBoundary(((mimevel.MapBoundary) (mimevel.MapBoundary.Left(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(cache, "islandBounds", 1427302186, true), "left", 1202718727, true)))) ));
    }
    // Right edge x+w beyond right yields a Right boundary carrying that value.
    if (( global::haxe.lang.Runtime.compare(( ((int) (global::haxe.lang.Runtime.getField_f(rect, "x", 120, true)) ) + ((int) (global::haxe.lang.Runtime.getField_f(rect, "w", 119, true)) ) ), global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(cache, "islandBounds", 1427302186, true), "right", 1768164316, true)) > 0 )) {
     return mimevel.Obstacle.IslandBoundary(((mimevel.MapBoundary) (mimevel.MapBoundary.Right(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(cache, "islandBounds", 1427302186, true), "right", 1768164316, true)))) ));
    }
    // When the map reports rect as not within the available squares, it counts as Sky.
    if (! (global::haxe.root.globals.context.map.coordsWithinAvailableSquares(rect, ((global::haxe.ds.StringMap<object>) (global::haxe.ds.StringMap<object>.__hx_cast<object>(((global::haxe.ds.StringMap) (global::haxe.lang.Runtime.getField(cache, "availableSquares", 155521645, true)) ))) )))) {
     return mimevel.Obstacle.Sky;
    }
    // When the map reports rect as not within the archipelago's global obstacles, it also counts
    // as Sky.
    if (! (global::haxe.root.globals.context.map.coordsWithinArchGlobalObstacles(rect, global::haxe.lang.Runtime.getField(cache, "globalObstacles", 415630689, true)))) {
     return mimevel.Obstacle.Sky;
    }
    // Spatial index candidates that may intersect rect; each is then tested exactly with
    // rects_intersect.
    global::haxe.root.Array<int> squareIndexItemIds = global::haxe.root.globals.context.map.obstacles.get_squareIndex().get_possible_intersects(rect);
    {
     int _g = 0;
     global::haxe.root.Array<int> _g1 = squareIndexItemIds;
     while (( _g < _g1.length )) {
      int itemId = _g1[_g];
       ++_g;
      // First sighting of an item id: it counts only if storage has the property
      // map.archipelagos.<archipelagoTypeId>.<itemId>, and then its bounds are fetched and cached.
      // Ids without that property are cached as null, so storage is checked once per id for this
      // cache.
      if (! (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.callField(global::haxe.lang.Runtime.getField(cache, "itemBoundsById", 779192730, true), "exists", 1071652316, ((global::haxe.root.Array) (new global::haxe.root.Array<object>(new object[]{itemId})) ))))) {
       if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.archipelagos.", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(cache, "archipelagoTypeId", 1623872890, true))), "."), global::haxe.lang.Runtime.toString(itemId)))) {
        object mapObjectBounds = global::haxe.root.globals.context.map.obstacles.getMapItemBoundsById(itemId, default(global::haxe.lang.Null<bool>));
        global::haxe.lang.Runtime.callField(global::haxe.lang.Runtime.getField(cache, "itemBoundsById", 779192730, true), "set", 5741474, ((global::haxe.root.Array) (new global::haxe.root.Array<object>(new object[]{itemId, mapObjectBounds})) ));
        if (global::haxe.root.globals.context.map.obstacles.rects_intersect(rect, mapObjectBounds)) {
         return mimevel.Obstacle.MapObject(mapObjectBounds);
        }
       }
       else {
        global::haxe.lang.Runtime.callField(global::haxe.lang.Runtime.getField(cache, "itemBoundsById", 779192730, true), "set", 5741474, ((global::haxe.root.Array) (new global::haxe.root.Array<object>(new object[]{itemId, default(object)})) ));
       }
      }
      else {
       // Ids seen before reuse their cached bounds; null entries are items that failed the storage
       // check and are skipped.
       object bounds = global::haxe.lang.Runtime.callField(global::haxe.lang.Runtime.getField(cache, "itemBoundsById", 779192730, true), "get", 5144726, ((global::haxe.root.Array) (new global::haxe.root.Array<object>(new object[]{itemId})) ));
       if (( ! (((bounds == null))) && global::haxe.root.globals.context.map.obstacles.rects_intersect(rect, bounds) )) {
        return mimevel.Obstacle.MapObject(bounds);
       }
      }
     }
    }
    // No candidate intersects, so rect is free.
    return default(mimevel.Obstacle);
   }
   
  }
  
  
  /// <summary>
  /// Step length when rect crosses an island edge. When the edge lies behind the direction of
  /// travel, the step is just enough to bring rect back inside, capped at the leg's limit; any
  /// other edge cannot be cleared by moving along this leg, so the step runs straight to the limit.
  /// Example moving up with y=50, h=10, edge 55 and limit 40: min(60-55, 50-40) = 5, which puts the
  /// bottom at 55.
  /// </summary>
  public virtual int getDistanceForMapBoundary(mimevel.MapBoundary boundary) {
   unchecked {
    switch (global::haxe.lang.Runtime.toInt(this._direction.index)) {
     case 0:
     {
      switch (boundary.index) {
       case 1:
       {
        // Moving up, case 1 is measured against the rect's bottom edge y+h.
        return ((int) (Math.Floor(Math.Min(((double) (( ( ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ) + ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "h", 104, true)) ) ) - global::haxe.lang.Runtime.toInt(boundary.@params[0]) )) ), ((double) (( ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ) - this._topLeftCornerY )) )))) );
       }
       
       
       case 0:
       case 2:
       case 3:
       {
        return ( ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ) - this._topLeftCornerY );
       }
       
       
      }
      
      break;
     }
     
     
     case 1:
     {
      switch (boundary.index) {
       case 0:
       case 1:
       case 3:
       {
        return ( this._topRightCornerX - ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ) );
       }
       
       
       case 2:
       {
        // Moving right, case 2 is measured from x; e.g. x=3, edge 8 and limit 20 give min(5, 17) =
        // 5.
        return ((int) (Math.Floor(Math.Min(((double) (( global::haxe.lang.Runtime.toInt(boundary.@params[0]) - ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ) )) ), ((double) (( this._topRightCornerX - ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ) )) )))) );
       }
       
       
      }
      
      break;
     }
     
     
     case 2:
     {
      switch (boundary.index) {
       case 0:
       {
        // Moving down, case 0 is measured from the rect's top y; e.g. y=2, edge 6 and limit 30
        // give 4.
        return ((int) (Math.Floor(Math.Min(((double) (( global::haxe.lang.Runtime.toInt(boundary.@params[0]) - ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ) )) ), ((double) (( this._bottomRightCornerY - ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ) )) )))) );
       }
       
       
       case 1:
       case 2:
       case 3:
       {
        return ( this._bottomRightCornerY - ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ) );
       }
       
       
      }
      
      break;
     }
     
     
     case 3:
     {
      switch (boundary.index) {
       case 0:
       case 1:
       case 2:
       {
        return ( ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ) - this._bottomLeftCornerX );
       }
       
       
       case 3:
       {
        // Moving left, case 3 is measured from the rect's right edge x+w.
        return ((int) (Math.Floor(Math.Min(((double) (( ( ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ) + ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "w", 119, true)) ) ) - global::haxe.lang.Runtime.toInt(boundary.@params[0]) )) ), ((double) (( ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ) - this._bottomLeftCornerX )) )))) );
       }
       
       
      }
      
      break;
     }
     
     
    }
    
    // Reached only for a direction or boundary index not listed; a step of 0 leaves rect where it
    // is.
    return 0;
   }
   
  }
  
  
  /// <summary>
  /// Step that carries rect past a blocking item along the current leg, capped at the leg's limit
  /// so the spiral still turns at its corner. Example moving right with x=10, item x=12, w=5 and
  /// limit 13: min(17-10, 13-10) = 3, so rect stops at the corner instead of clearing the item.
  /// </summary>
  public virtual int getDistanceForMapObject(object objectRect) {
   unchecked {
    switch (global::haxe.lang.Runtime.toInt(this._direction.index)) {
     case 0:
     {
      // Moving up puts the rect's bottom edge on the item's top y.
      return ((int) (Math.Floor(Math.Min(((double) (( ( ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ) + ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "h", 104, true)) ) ) - ((int) (global::haxe.lang.Runtime.getField_f(objectRect, "y", 121, true)) ) )) ), ((double) (( ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ) - this._topLeftCornerY )) )))) );
     }
     
     
     case 1:
     {
      // Moving right puts the rect's left edge on the item's right edge.
      return ((int) (Math.Floor(Math.Min(((double) (( ( ((int) (global::haxe.lang.Runtime.getField_f(objectRect, "x", 120, true)) ) + ((int) (global::haxe.lang.Runtime.getField_f(objectRect, "w", 119, true)) ) ) - ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ) )) ), ((double) (( this._topRightCornerX - ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ) )) )))) );
     }
     
     
     case 2:
     {
      // Moving down puts the rect's top on the item's bottom edge.
      return ((int) (Math.Floor(Math.Min(((double) (( ( ((int) (global::haxe.lang.Runtime.getField_f(objectRect, "y", 121, true)) ) + ((int) (global::haxe.lang.Runtime.getField_f(objectRect, "h", 104, true)) ) ) - ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ) )) ), ((double) (( this._bottomRightCornerY - ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ) )) )))) );
     }
     
     
     case 3:
     {
      // Moving left puts the rect's right edge on the item's left x.
      return ((int) (Math.Floor(Math.Min(((double) (( ( ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ) + ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "w", 119, true)) ) ) - ((int) (global::haxe.lang.Runtime.getField_f(objectRect, "x", 120, true)) ) )) ), ((double) (( ((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ) - this._bottomLeftCornerX )) )))) );
     }
     
     
     default:
     {
      return 0;
     }
     
     
    }
    
   }
   
  }
  
  
  /// <summary>
  /// Shifts the working rect by distance along the current direction, the same update search makes
  /// inline; a negative distance moves it backwards.
  /// </summary>
  public void move(int distance) {
   unchecked {
    switch (global::haxe.lang.Runtime.toInt(this._direction.index)) {
     case 0:
     {
      object this1 = this._rect;
      global::haxe.lang.Runtime.setField_f(this1, "y", 121, ((double) (( ((int) (global::haxe.lang.Runtime.getField_f(this1, "y", 121, true)) ) - distance )) ));
      break;
     }
     
     
     case 1:
     {
      object this2 = this._rect;
      global::haxe.lang.Runtime.setField_f(this2, "x", 120, ((double) (( ((int) (global::haxe.lang.Runtime.getField_f(this2, "x", 120, true)) ) + distance )) ));
      break;
     }
     
     
     case 2:
     {
      object this3 = this._rect;
      global::haxe.lang.Runtime.setField_f(this3, "y", 121, ((double) (( ((int) (global::haxe.lang.Runtime.getField_f(this3, "y", 121, true)) ) + distance )) ));
      break;
     }
     
     
     case 3:
     {
      object this4 = this._rect;
      global::haxe.lang.Runtime.setField_f(this4, "x", 120, ((double) (( ((int) (global::haxe.lang.Runtime.getField_f(this4, "x", 120, true)) ) - distance )) ));
      break;
     }
     
     
    }
    
   }
   
  }
  
  
  /// <summary>
  /// True once rect has reached or passed the limit of the current leg; false for a direction index
  /// not listed.
  /// </summary>
  public bool isCorner() {
   unchecked {
    switch (global::haxe.lang.Runtime.toInt(this._direction.index)) {
     case 0:
     {
      return ( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ), this._topLeftCornerY) <= 0 );
     }
     
     
     case 1:
     {
      return ( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ), this._topRightCornerX) >= 0 );
     }
     
     
     case 2:
     {
      return ( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(this._rect, "y", 121, true)) ), this._bottomRightCornerY) >= 0 );
     }
     
     
     case 3:
     {
      return ( global::haxe.lang.Runtime.compare(((int) (global::haxe.lang.Runtime.getField_f(this._rect, "x", 120, true)) ), this._bottomLeftCornerX) <= 0 );
     }
     
     
    }
    
    return default(bool);
   }
   
  }
  
  
  /// <summary>
  /// Rotates clockwise in index order 0, 1, 2, 3 and back to 0.
  /// </summary>
  public void turn() {
   unchecked {
    mimevel.SpiralDirection newDirection = default(mimevel.SpiralDirection);
    switch (global::haxe.lang.Runtime.toInt(this._direction.index)) {
     case 0:
     {
      newDirection = mimevel.SpiralDirection.Right;
      break;
     }
     
     
     case 1:
     {
      newDirection = mimevel.SpiralDirection.Down;
      break;
     }
     
     
     case 2:
     {
      newDirection = mimevel.SpiralDirection.Left;
      break;
     }
     
     
     case 3:
     {
      newDirection = mimevel.SpiralDirection.Up;
      break;
     }
     
     
    }
    
    this._direction = newDirection;
   }
   
  }
  
  
  /// <summary>
  /// Pushes the current direction's limit one unit outward; search does the same right after
  /// turning, so it grows the limit of the leg about to start.
  /// </summary>
  public void enlarge() {
   unchecked {
    switch (global::haxe.lang.Runtime.toInt(this._direction.index)) {
     case 0:
     {
      this._topLeftCornerY--;
      break;
     }
     
     
     case 1:
     {
      this._topRightCornerX++;
      break;
     }
     
     
     case 2:
     {
      this._bottomRightCornerY++;
      break;
     }
     
     
     case 3:
     {
      this._bottomLeftCornerX--;
      break;
     }
     
     
    }
    
   }
   
  }
  
  
  /// <summary>
  /// Finds the 32-unit grid square holding rect's top-left corner, keyed as column, "x", row; e.g.
  /// x=70, y=40 gives "2x1", and Math.Floor sends x=-1 to column -1. Returns null when that square
  /// has no island of this archipelago type.
  /// </summary>
  public virtual object calcIslandBounds(object rect, string archipelagoTypeId) {
   unchecked {
    int y = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "y", 121, true));
    string square = global::haxe.root.globals.context.map.islands.getIslandTypeIdBySquare(( (((((int) (Math.Floor(((double) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(rect, "x", 120, true)) / 32.0))) ) + "x") + ((int) (Math.Floor(((double) (( ((double) (y) ) / 32.0 ))))) ))) )), archipelagoTypeId);
    if (string.Equals(square, default(string))) {
     return default(object);
    }
    return global::haxe.root.globals.context.map.islands.calcIslandBounds(square);
   }
   
  }
  
  
  /// <summary>
  /// Builds the same square key as calcIslandBounds for any coordinates; e.g. (31, 32) gives "0x1".
  /// </summary>
  public string detectSquare(int x, int y) {
   unchecked {
    return ( ( ( ((int) (Math.Floor(((double) (x / 32.0)))) ) + "x" ) + ((int) (Math.Floor(((double) (y / 32.0)))) ) ));
   }
   
  }
  
  
  /// <summary>
  /// Numeric writes by name hash; hashes not listed go to the base class.
  /// </summary>
  public override double __hx_setField_f(string @field, int hash, double value, bool handleProperties) {
   unchecked {
    switch (hash) {
     case 246714674:
     {
      this._bottomLeftCornerX = ((int) (value) );
      return value;
     }
     
     
     case 664999442:
     {
      this._bottomRightCornerY = ((int) (value) );
      return value;
     }
     
     
     case 1880959773:
     {
      this._topRightCornerX = ((int) (value) );
      return value;
     }
     
     
     case 1224794535:
     {
      this._topLeftCornerY = ((int) (value) );
      return value;
     }
     
     
     case 2126014723:
     {
      this._rect = value;
      return value;
     }
     
     
     default:
     {
      return base.__hx_setField_f(@field, hash, value, handleProperties);
     }
     
    }
    
   }
   
  }
  
  
  /// <summary>
  /// Object writes by name hash; the int fields are converted with Runtime.toInt, and hashes not
  /// listed go to the base class.
  /// </summary>
  public override object __hx_setField(string @field, int hash, object value, bool handleProperties) {
   unchecked {
    switch (hash) {
     case 1023140227:
     {
      this._cache = ((mimevel.ObstacleSearchCache) (value) );
      return value;
     }
     
     
     case 246714674:
     {
      this._bottomLeftCornerX = global::haxe.lang.Runtime.toInt(value);
      return value;
     }
     
     
     case 664999442:
     {
      this._bottomRightCornerY = global::haxe.lang.Runtime.toInt(value);
      return value;
     }
     
     
     case 1880959773:
     {
      this._topRightCornerX = global::haxe.lang.Runtime.toInt(value);
      return value;
     }
     
     
     case 1224794535:
     {
      this._topLeftCornerY = global::haxe.lang.Runtime.toInt(value);
      return value;
     }
     
     
     case 1810030080:
     {
      this._direction = ((mimevel.SpiralDirection) (value) );
      return value;
     }
     
     
     case 2126014723:
     {
      this._rect = value;
      return value;
     }
     
     
     default:
     {
      return base.__hx_setField(@field, hash, value, handleProperties);
     }
     
    }
    
   }
   
  }
  
  
  /// <summary>
  /// A method name yields a Closure bound to this instance so it can be called later; a field name
  /// returns its current value.
  /// </summary>
  public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
   unchecked {
    switch (hash) {
     case 1699104608:
     {
      return new global::haxe.lang.Closure(this, "detectSquare", 1699104608);
     }
     
     
     case 850155359:
     {
      return new global::haxe.lang.Closure(this, "calcIslandBounds", 850155359);
     }
     
     
     case 1391771314:
     {
      return new global::haxe.lang.Closure(this, "enlarge", 1391771314);
     }
     
     
     case 1292233597:
     {
      return new global::haxe.lang.Closure(this, "turn", 1292233597);
     }
     
     
     case 585554783:
     {
      return new global::haxe.lang.Closure(this, "isCorner", 585554783);
     }
     
     
     case 1214309137:
     {
      return new global::haxe.lang.Closure(this, "move", 1214309137);
     }
     
     
     case 1219469501:
     {
      return new global::haxe.lang.Closure(this, "getDistanceForMapObject", 1219469501);
     }
     
     
     case 1452385896:
     {
      return new global::haxe.lang.Closure(this, "getDistanceForMapBoundary", 1452385896);
     }
     
     
     case 1677307141:
     {
      return new global::haxe.lang.Closure(this, "getObstacle", 1677307141);
     }
     
     
     case 1660395368:
     {
      return new global::haxe.lang.Closure(this, "search", 1660395368);
     }
     
     
     case 1023140227:
     {
      return this._cache;
     }
     
     
     case 246714674:
     {
      return this._bottomLeftCornerX;
     }
     
     
     case 664999442:
     {
      return this._bottomRightCornerY;
     }
     
     
     case 1880959773:
     {
      return this._topRightCornerX;
     }
     
     
     case 1224794535:
     {
      return this._topLeftCornerY;
     }
     
     
     case 1810030080:
     {
      return this._direction;
     }
     
     
     case 2126014723:
     {
      return this._rect;
     }
     
     
     default:
     {
      return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
     }
     
    }
    
   }
   
  }
  
  
  /// <summary>
  /// Numeric reads by name hash, widening the int fields to double.
  /// </summary>
  public override double __hx_getField_f(string @field, int hash, bool throwErrors, bool handleProperties) {
   unchecked {
    switch (hash) {
     case 246714674:
     {
      return ((double) (this._bottomLeftCornerX) );
     }
     
     
     case 664999442:
     {
      return ((double) (this._bottomRightCornerY) );
     }
     
     
     case 1880959773:
     {
      return ((double) (this._topRightCornerX) );
     }
     
     
     case 1224794535:
     {
      return ((double) (this._topLeftCornerY) );
     }
     
     
     case 2126014723:
     {
      return global::haxe.lang.Runtime.toDouble(this._rect);
     }
     
     
     default:
     {
      return base.__hx_getField_f(@field, hash, throwErrors, handleProperties);
     }
     
    }
    
   }
   
  }
  
  
  /// <summary>
  /// Calls a method by hash with its arguments taken from dynargs; void methods break out and
  /// return null.
  /// </summary>
  public override object __hx_invokeField(string @field, int hash, global::haxe.root.Array dynargs) {
   unchecked {
    switch (hash) {
     case 1699104608:
     {
      return this.detectSquare(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]));
     }
     
     
     case 850155359:
     {
      return this.calcIslandBounds(((object) (dynargs[0]) ), global::haxe.lang.Runtime.toString(dynargs[1]));
     }
     
     
     case 1391771314:
     {
      this.enlarge();
      break;
     }
     
     
     case 1292233597:
     {
      this.turn();
      break;
     }
     
     
     case 585554783:
     {
      return this.isCorner();
     }
     
     
     case 1214309137:
     {
      this.move(global::haxe.lang.Runtime.toInt(dynargs[0]));
      break;
     }
     
     
     case 1219469501:
     {
      return this.getDistanceForMapObject(((object) (dynargs[0]) ));
     }
     
     
     case 1452385896:
     {
      return this.getDistanceForMapBoundary(((mimevel.MapBoundary) (dynargs[0]) ));
     }
     
     
     case 1677307141:
     {
      return this.getObstacle(((object) (dynargs[0]) ), ((object) (dynargs[1]) ));
     }
     
     
     case 1660395368:
     {
      return this.search();
     }
     
     
     default:
     {
      return base.__hx_invokeField(@field, hash, dynargs);
     }
     
    }
    
    return default(object);
   }
   
  }
  
  
  /// <summary>
  /// Adds this class's field names before the base class adds its own.
  /// </summary>
  public override void __hx_getFields(global::haxe.root.Array<object> baseArr) {
   unchecked {
    baseArr.push("_cache");
    baseArr.push("_bottomLeftCornerX");
    baseArr.push("_bottomRightCornerY");
    baseArr.push("_topRightCornerX");
    baseArr.push("_topLeftCornerY");
    baseArr.push("_direction");
    baseArr.push("_rect");
    {
     base.__hx_getFields(baseArr);
    }
    
   }
   
  }
  
  
 }
}
