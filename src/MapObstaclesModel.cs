/*
 * Answers placement questions for the current archipelago by combining the shared map logic with a
 * local set of temporary obstacle rects keyed by item id. A rect added with AddFakeObstacleRect
 * blocks placement for every other item until it is removed or Clear runs. An itemId of 0 skips
 * the local check entirely.
 */
using System.Collections.Generic;
using System.Linq;
using Guilds.Parsing;

public class MapObstaclesModel : DataCenterModel
{
    public MapObstaclesModel(IServiceContainer container) : base(container)
    {
    }

    /// <summary>
    /// Holds at most one rect per item; adding again replaces the old one, and each rect is copied
    /// into a new MapRect.
    /// </summary>
    private readonly Dictionary<int, MapRect> _fakeObstacles = new Dictionary<int, MapRect>();

    private INavigationService NavigationService { get { return Use<INavigationService>();} }

    public MapRect FindFreeSpaceFor(MapRect bounds)
    {
        return Use<ISharedLogicQuery>().Map.FindFreeSpaceForRect(bounds, NavigationService.CurrentArchipelago);
    }

    public void AddFakeObstacleRect(int itemId, ObstacleRect rect)
    {
        if (_fakeObstacles.ContainsKey(itemId)) _fakeObstacles.Remove(itemId);
        _fakeObstacles.Add(itemId, new MapRect(rect));
    }

    public void RemoveFakeObstacleRect(int itemId)
    {
        if (_fakeObstacles.ContainsKey(itemId)) _fakeObstacles.Remove(itemId);
    }
    
    private bool IntersectsFakeObstacles(MapRect bounds, int itemId)
    {
        if (itemId == 0) return false; //4 temp obstacles we don't need check intersects with fake obstacles

        foreach (var v in _fakeObstacles)
        {
            // An item never collides with its own temporary rect.
            if (v.Key == itemId) continue;
            if (v.Value.Intersects(bounds)) return true;
        }
        return false;
    }

    public bool PlacementAllowed(MapRect bounds, int itemId = 0)
    {
        var result = Use<ISharedLogicQuery>().Map.PlacementAllowed(bounds, itemId, NavigationService.CurrentArchipelago);
        // True when no temporary rect is hit, so both the shared check and the local check must
        // pass.
        var fakeIntersects = !IntersectsFakeObstacles(bounds, itemId);
        return result && fakeIntersects;
    }



    public List<int> GetIntersectingIDs(MapRect bounds, int itemId = 0)
    {
        var intersects =  Use<ISharedLogicQuery>().Map.GetIntersectingIDs(bounds, NavigationService.CurrentArchipelago);
        // The item's own id is dropped so that an item does not count as overlapping itself.
        if (itemId != 0 && intersects.Contains(itemId))
        {
            intersects.Remove(itemId);
        }
        return intersects;
    }



    public override void Clear()
    {
        _fakeObstacles.Clear();
    }
}
