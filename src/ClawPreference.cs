/*
 * Keeps a per-claw click counter that is stored as JSON in PlayerPrefs. Click makes a counter on a
 * claw's first click, with a random target, and reports true once the target is reached. When the
 * target is reached, the counter is dropped. CleanClawPreference drops counters for claws no
 * longer eligible. Every change is followed by Save, which writes under the key given to SetKey,
 * so SetKey must be called before the first click or cleanup.
 */
using System;
using System.Linq;
using DebugLogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Utils;
using Random = System.Random;

public class ClawPreference
{
	public ClawPreferenceItem[] Claws;

	private string _key;

	/// <summary>
	/// Starts empty so the lookups and Length arithmetic below work before any claw is clicked.
	/// </summary>
	public ClawPreference()
	{
		Claws = new ClawPreferenceItem[0];
	}

	public bool Click(string clawName, IActiveEventsHolder holder)
	{
		var claw = Claws.FirstOrDefault(x => x.ClawTypeId == clawName);
		if (claw == null)
		{
			var random = new Random();
			// First throws if no ClawEventDefinition is active, even when only the fallback range
			// would be used.
			var definition = holder.ActiveHiddenEvents.OfType<ClawEventDefinition>().First();
			// Fallback target is 1 to 4, since Next excludes its upper bound.
			var clicksCount = random.Next(1, 5);
			if (definition.MinClicks != null 
				&& definition.MaxClicks != null 
				&& definition.MinClicks.Value > 0 
				&& definition.MaxClicks.Value > 0 
				&& definition.MinClicks.Value <= definition.MaxClicks.Value)
			{
				// The int overload excludes the max, so Min 2 and Max 5 gives 2, 3 or 4, and Min
				// equal to Max gives Min.
				clicksCount = UnityEngine.Random.Range(definition.MinClicks.Value, definition.MaxClicks.Value);
			}

			claw = new ClawPreferenceItem();
			claw.NeedClicks = clicksCount;
			claw.CurrentClicks = 0;
			claw.ClawTypeId = clawName;
			Array.Resize(ref Claws, Claws.Length + 1);
			Claws[Claws.Length - 1] = claw;


			D.Log("Preferences", "Create preference item for claw: " + clawName + " key:" + _key);
		}
		claw.CurrentClicks++;

		Save();
		D.Log("Preferences", string.Format("Click for claw '{0}': {1}/{2}", clawName, claw.CurrentClicks, claw.NeedClicks));

		// With NeedClicks 3, the third click returns true and clears the entry, so a later click
		// starts a fresh counter with a new target.
		if (claw.CurrentClicks >= claw.NeedClicks)
		{
			RemoveClawPref(claw);

			Save();
			return true;
		}

		return false;
	}

	private void RemoveClawPref(ClawPreferenceItem item)
	{
		// Copies the other entries, matched by reference, into an array one shorter, keeping their
		// order.
		var newArray = new ClawPreferenceItem[Claws.Length - 1];
		int counter = 0;
		foreach (var claw in Claws)
		{
			if (claw != item)
			{
				newArray[counter++] = claw;
			}
		}
		Claws = newArray;
	}

	public void CleanClawPreference(IActiveEventsHolder holder)
	{
		var currentClaws = Locator.Player.HiddenEvents.Values;
		// Type ids of active claw definitions that no player hidden event currently references.
		var dic = holder.ActiveHiddenEvents
			.OfType<ClawEventDefinition>()
			.Where(x => currentClaws.All(y => y.Definition != x))
			.Select(x => x.TypeId)
			.ToList();
		var currentNames = Claws.Select(x => x.ClawTypeId).ToList();
		// Stored {A, B} against eligible {A} deletes B.
		var clawsForDelete = currentNames.Except(dic).ToArray();

		if (clawsForDelete.Length > 0)
		{
			D.Log("Preferences", String.Format("Remove preference for hidden event claws: {0}", string.Join(", ", clawsForDelete)));

			foreach (var claw in clawsForDelete)
			{
				var key = claw;
				var item = Claws.FirstOrDefault(x => x.ClawTypeId == key);
				if (item != null)
				{
					RemoveClawPref(item);
				}
			}
			Save();
		}
	}

	public void Save()
	{
		var json = JsonUtils.Serialize(this, Formatting.None);
		// PlayerPrefs holds this in memory until it is flushed by PlayerPrefs.Save or on
		// application quit.
		PlayerPrefs.SetString(_key, json);
		D.Log("Preferences", "Saved claw preference: " + json + " key:" + _key);
	}

	public void SetKey(string key)
	{
		_key = key;
	}
}
