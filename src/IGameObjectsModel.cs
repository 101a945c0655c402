using System;

/// <summary>
/// The object models of the archipelago (islands and the like), raising an event for each new one.
/// </summary>
public interface IGameObjectsModel
{
    event Action<GameModelEvent> OnObjectCreated;
}
