/*
 * Keeps an index of which item ids belong to which archipelago, built from context events under
 * map.archipelagos and queried through HasItem. HandleContextEvent routes by path depth: two parts
 * clear everything, three parts create or drop one archipelago's list, and four parts add or
 * remove one item. Lists are created empty and adding an item removes it from every other list, so
 * an id sits in at most one archipelago list. Clear empties the index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tools;

public class ArchipelagosIndexModel : AContextEventHandler, IDataCenterModel, IClearable
{
	private readonly Dictionary<string, List<int>> _archipelagosHash = new Dictionary<string, List<int>>(); 

	public ArchipelagosIndexModel(IServiceContainer container) : base(container)
	{
	}

	public bool HasItem(string archipelagoId, int itemId)
	{
		// Items whose model is a DragonQuestObstacleMapObjectModel count as members of every
		// archipelago, whatever the index holds.
		if(Use<IDataCenter>().ModelsPool.GetObjectModel(itemId) is DragonQuestObstacleMapObjectModel)
			return true;
		return _archipelagosHash.ContainsKey(archipelagoId) && _archipelagosHash[archipelagoId].Contains(itemId);
	}

	public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
	{
		int length = splitPropertyName.Length;

		// Accepted paths have two to four parts, e.g. map.archipelagos, map.archipelagos.<id> or
		// map.archipelagos.<id>.<item>; any other length throws.
		if (length > 4 || length < 2)
			throw new Exception("ArchipelagosIndexModel unhandled property changes");

		if (splitPropertyName[0] != "map" || splitPropertyName[1] != "archipelagos")
			throw new Exception("ArchipelagosIndexModel received unfamiliar event (" + string.Join(".", splitPropertyName) + ")!");
			
		if(length == 2)
		{
			_archipelagosHash.Clear();
			return;
		}

		var archipelagoId = length > 2 ? splitPropertyName[2] : null;

		if(length == 3)
		{
			// A non-null value creates an empty list via Dictionary.Add, which throws if the id is
			// already present, so recreating an id needs a null event first.
			if(propertyValue.IsNull)
				_archipelagosHash.Remove(archipelagoId);
			else
				_archipelagosHash.Add(archipelagoId, new List<int>());
		}
		else if(length == 4 && propertyValue.IsBool)
		{
			// The fourth part must be numeric or int.Parse throws; four-part events with a
			// non-bool value are ignored.
			var itemId = int.Parse(splitPropertyName[3]);
			var add = propertyValue.AsBool;

			if(add)
				AddItem(archipelagoId, itemId);
			else
				RemoveItem(archipelagoId, itemId);
		}
	}

	private void AddItem(string archipelagoId, int itemId)
	{
		List<int> archipelagoItems;
		// Adding to an archipelago not yet created by a three-part event throws.
		if (!_archipelagosHash.TryGetValue(archipelagoId, out archipelagoItems))
			throw new NullReferenceException("Unable to find archipelago indexes " + archipelagoId);


		if(!archipelagoItems.Contains(itemId))
			archipelagoItems.Add(itemId);

		// Moves rather than copies the id; e.g. adding 7 to "b" while "a" holds 7 leaves 7 only in
		// "b".
		_archipelagosHash.Keys.Except(new []{archipelagoId}).ForEach(a =>
		{
			if (_archipelagosHash[a].Contains(itemId))
				_archipelagosHash[a].Remove(itemId);
		});
	}
	
	private void RemoveItem(string archipelagoId, int itemId)
	{
		List<int> archipelagoItems;
		if(_archipelagosHash.TryGetValue(archipelagoId, out archipelagoItems))
			archipelagoItems.Remove(itemId);
	}

	public void Clear()
	{
		_archipelagosHash.Clear();
	}
}
