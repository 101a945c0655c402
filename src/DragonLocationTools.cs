/*
 * Extension methods that place a creature in a habitat's zones. SetDragon picks a random zone the
 * creature accepts, puts it at a random point there and moves it to another, then activates the
 * dragon's instance; SetDragonRelative sends the creature into the nearest zone whose type matches
 * its current state. Null input logs a warning, and no suitable zone throws.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class DragonLocationTools
{
	private const string NO_VALID_ZONE_EXCEPTION_DESCRIPTION = "No valid zone for dragon. Check validity of your prefabs";

	public static void SetDragon(this Habitat habitat, DragonObjectView dragon)
	{
		Creature creature = dragon.Creature;

		if (habitat == null)
		{
			DebugLogs.D.LogWarning("Common", ("Habitat is null, Creature:" + dragon.Name));
			return;
		}

		if (creature == null)
		{
			DebugLogs.D.LogWarning("Common", ("Creature is null, Habitat:" + habitat.name));
			return;
		}

		habitat.AddCreature(creature);

		var validZones = new List<Zone>();

		foreach (var zone in habitat.Zones)
		{
			if (creature.IsZoneValid(zone))
			{
				validZones.Add(zone);
			}
		}

		if (validZones.Count == 0)
		{
			throw new Exception(NO_VALID_ZONE_EXCEPTION_DESCRIPTION);
		}

		// The integer Range excludes the maximum, so three valid zones give index 0, 1 or 2.
		var id = UnityEngine.Random.Range(0, validZones.Count);
		creature.Zone = validZones[id];
		creature.transform.position = creature.Zone.RandomPoint;
		creature.MoveTo(creature.Zone.RandomPoint);

		dragon.GameInstance.SetActive(true);
	}

	public static void SetDragonRelative(this Habitat _habitat, Creature _creature)
	{
		if (_habitat == null || _creature == null)
		{
			DebugLogs.D.LogWarning("Common", "Habitat or creature is null");
			return;
		}

		_habitat.AddCreature(_creature);
		var validZones = new List<Zone>();

		foreach (var zone in _habitat.Zones)
		{
			if (_creature.mCurState == zone.Type)
			{
				validZones.Add(zone);
			}
		}

		if (validZones.Count == 0)
		{
			throw new Exception(NO_VALID_ZONE_EXCEPTION_DESCRIPTION);
		}

		var minDistance = -1f;
		var closestZone = validZones[0];

		foreach (var zone in validZones)
		{
			var distance = (_creature.transform.position - zone.transform.position).sqrMagnitude;

			// A negative minDistance means nothing measured yet; squared distances keep the same
			// order as real ones.
			if (minDistance < 0 || minDistance > distance)
			{
				minDistance = distance;
				closestZone = zone;
			}
		}
		_creature.Zone = closestZone;
		_creature.MoveTo(_creature.Zone.RandomPoint);
	}
}
