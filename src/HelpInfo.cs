/*
 * Holds a friend's help state: the last helped item, habitat ids and the time of the last habitat
 * selection. GetSunAvailable counts the habitat ids, optionally only those indexed under one
 * archipelago, and a new selection is due once a fixed interval has passed since the last.
 */
using System.Collections.Generic;
using System.Linq;

public class HelpInfo
{
	public HelpInfo(int lastHelpItemId = 0, long lastSelectionHabitatTime = 0, List<int> habitatIds = null)
	{
		LastHelpItemId = lastHelpItemId;
		HabitatIds = habitatIds ?? new List<int>();
		LastSelectionHabitatTime = lastSelectionHabitatTime;
	}

	public int LastHelpItemId { get; private set; }
	public long LastSelectionHabitatTime { get; private set; }
	public List<int> HabitatIds { get; private set; }

	public int GetSunAvailable(ArchipelagosIndexModel indexModel = null, string archipelagoTypeId = null)
	{
		var ids = HabitatIds;
		if (!string.IsNullOrEmpty(archipelagoTypeId) && indexModel != null)
		{
			// The filter applies only when both an archipelago id and an index are given.
			ids = HabitatIds.Where((id) => indexModel.HasItem(archipelagoTypeId, id)).ToList();
		}
		return ids.Count;
	}

	public long TimeRemainingForNextSelection { get { return LastSelectionHabitatTime + 86400000L - (long)TimeProvider.Instance.GetTime(); } }
	public bool IsNeedNewSelection { get { return LastSelectionHabitatTime + 86400000L <= (long)TimeProvider.Instance.GetTime(); } }
}
