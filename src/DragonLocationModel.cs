/*
 * Base model for map objects that can host dragons, keeping the ids of dragons placed there. The
 * list is filled from the dragons_id entry of the initial hash and replaced by context events
 * whose fourth part is dragons_id. Those updates report newly added ids to OnNewDragonPlaced and
 * raise OnDragonsIdChange. Any listed dragon marks the object as blocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tools;

public class DragonLocationModel : MapObjectModel
{
	public DragonLocationModel(MapObjectDefinition definition, IServiceContainer container, AJSValue hash)
		: base(definition, container, hash)
	{
		DragonsId = new List<int>();
	}

	public event Action OnDragonsIdChange;

	public List<int> DragonsId { get; private set; }

	public List<DragonObjectModel> ActiveDragons
	{
		get
		{
			// Looks each id up in the models pool and keeps only dragon models whose current
			// location is this object; a new list is built on every get.
			var dragons = DragonsId.Select(id => Use<IDataCenter>().ModelsPool.GetObjectModel(id)).OfType<DragonObjectModel>().Where((p) => p.CurrentLocationId == ItemId).ToList();
			return dragons;
		}
	}

	public override bool IsBlocked
	{
		get { return (DragonsId.Count > 0) || base.IsBlocked; }
	}

	public override string BlockedMessage
	{
		get { return DragonsId.Count > 0 ? "block_by_dragon_message" : base.BlockedMessage; }
	}

	public bool IsFake { get; set; }

	public override void Parse(AJSValue hash)
	{
		base.Parse(hash);
		if (hash != null && hash.HasProperty("dragons_id"))
		{
			var dragons = hash["dragons_id"].ToList();

			// A null result from ToList is treated as malformed data and throws.
			if (dragons != null)
				DragonsId = dragons.ConvertAll(_obj => _obj.AsInt).ToList();
			else
				throw new Exception("dragons_id contains unconvertable data");
		}
	}

	public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
	{
		base.HandleContextEvent(splitPropertyName, propertyValue);

		if (splitPropertyName.Length != 4)
			return;
		if (splitPropertyName[3] != "dragons_id")
			return;
		// Index 2 must be this object's numeric id: Convert.ToInt32 throws on non-numbers, and a
		// different id throws.
		var id = Convert.ToInt32(splitPropertyName[2]);

		if (id != ItemId)
			throw new Exception(String.Format("Объект с id \"{0}\" получил ContextEvent для объекта с id \"{1}\"", ItemId, id));

		// Null or non-list values leave the ids unchanged and raise no event.
		if (propertyValue.IsNull)
			return;
		var listValues = propertyValue.ToList();
		if (listValues == null)
			return;

		var newIds = listValues.ConvertAll(_obj => _obj.AsInt).ToList();
		// Runs before the assignment so the old ids are still there to compare.
		TrackChanges(DragonsId, newIds);
		DragonsId = newIds;

		if (OnDragonsIdChange != null)
			OnDragonsIdChange();
	}

	private void TrackChanges(List<int> oldIds, List<int> newIds)
	{
		// Only additions are reported; e.g. old [1,2] and new [2,3] reports 3 alone, and removals
		// are not signalled.
		foreach (var id in newIds)
		{
			if (oldIds.IndexOf(id) < 0)
				OnNewDragonPlaced(id);
		}
	}

	protected virtual void OnNewDragonPlaced(int id)
	{
	}
}
