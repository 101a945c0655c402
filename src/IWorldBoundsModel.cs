/*
 * Keeps the available world area as a center and radius, updated on reinit, island summons and
 * newly added islands.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IWorldBoundsModel : IServiceBase, IModelService
{
    void ReinitWorldBounds();

    Vector2 CenterOfAvailableArea { get; }
    float RadiusOfAvailableArea { get; }

    void OnIslandSummoned(ObjectModelEvent model);
    void NewIslandAddedToMap(IEnumerable<string> model);
}
