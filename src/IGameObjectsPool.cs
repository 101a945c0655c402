/*
 * Model-side pool of game objects. Items are looked up by id or type id and filtered by type,
 * predicate, archipelago or an int of elements. Creation, removal and item changes are raised as
 * events.
 */
using System;
using System.Collections.Generic;

public interface IGameObjectsPool : IDataCenterModel, IClearable
{
	event Action<GameModelEvent> OnObjectCreated;

	event Action<GameModelEvent> OnObjectRemoved;

	event Action<string> OnItemsChange;

	bool HasItemOfType(string typeId);

	List<IObjectModel> Items { get; }

	DragonObjectModel[] Dragons { get; }

	IslandObjectModel[] Islands { get; }

	DragonObjectModel[] BattleDragons { get; }

	IObjectModel GetObjectModel(int id);

	List<int> GetItemsIdByType(string typeId);

	string GetItemTypeById(int itemId);

	List<DragonObjectModel> AllOwnedDragonsOfElements(int elements);

	bool DoWeOwnDragonsOfElements(int elements);

	/// <summary>
	/// Both the filter and the archipelago default to null, so a bare call passes neither.
	/// </summary>
	IEnumerable<T> GetObjects<T>(Predicate<T> filter = null, string archipelago = null) where T : IObjectModel;

	int NumObjectsOfMapType(string objectMapType);

	SmelteryMapObjectModel GetSmeltery();

	ForgeMapObjectModel GetForge();

	/// <summary>
	/// The int? return type allows null in place of an id.
	/// </summary>
	int? GetSmelteryId();

	List<int> GetMapObjectsOfMapItemType(string breed);

	bool IsMapItemType(string type);
}
