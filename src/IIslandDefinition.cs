/*
 * Island definition with grid squares, position, center and item list; locking is checked by
 * level, or through the market helper, object pool and definitions.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IIslandDefinition : IBaseDefinition, IObjectDefinitionDescription, IObjectDefinition
{
	List<string> Squares { get; }

	Vector2 Position { get; }

	Vector2 Center { get; }

	List<IslandItemDefinition> Items { get; }

	bool LockedByLevel(int level);

	bool LockedByIsland(IMarketHelper marketHelper, IGameObjectsPool gameObjectsProxy, Definitions definitions);
}
