using System;

/// <summary>
/// The map's object models, with the events MapMediator turns into views.
/// </summary>
public interface IMapModel
{
    event Action<GameModelEvent> OnObjectCreated;

    event Action<GameModelEvent> OnObjectRemoved;

    MapObjectModel GetObjectModel(int id);
}
