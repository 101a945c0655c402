/*
 * Moves the zeppelin within a circular area and starts it on a route type.
 */
using UnityEngine;

public interface IZeppelinMover : IServiceBase
{
    void UpdateWorldBounds(Vector2 centerOfAvailableArea, float radiusOfAvailableArea);

    void OnZeppelinStart(ZeppelinRouteType routeType);
}
