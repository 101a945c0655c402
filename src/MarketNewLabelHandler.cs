/*
 * Tracks which market entries the player has seen and decides whether each gets a "new" label.
 * Seen lists are loaded lazily per category from ISeenItems into _showedElements. MarkElementKnown
 * changes only that cache, and Save writes every cached category back and raises Updated.
 * Unavailable entries are neither labeled nor marked.
 */
using System;
using System.Collections.Generic;

public class MarketNewLabelHandler : ServiceBase, IViewService, IMarketNewLabelHandler
{
	/// <summary>
	/// Raised on level-up and after Save so that listeners can recompute labels.
	/// </summary>
	public event Action Updated;

    /// <summary>
    /// Maps a category to the seen type ids, holding marks that have not been saved yet.
    /// </summary>
    private readonly Dictionary<string, List<string>> _showedElements = new Dictionary<string, List<string>>();

    public void HandleOnLevelUp()
	{
		if (Updated != null)
		{
			Updated();
		}
	}

	/// <summary>
	/// Overwrites every cached category in ISeenItems, including untouched ones.
	/// </summary>
	public void Save()
	{
        foreach (var pair in _showedElements)
        {
            Use<ISeenItems>().OverwriteSeen(pair.Key, pair.Value);
        }

		if (Updated != null)
		{
			Updated();
		}
	}

	public bool ShouldAddNewLable(BaseDefinition def)
	{
		if (TutorialModel.InTutorialOld)
		{
			return false;
		}

		if (!(def is ObjectDefinition))
		{
			return false;
		}

	    // Entries that CheckForAvailable rejects never get the label, whatever their seen state.
	    if (!IsAvailible(def))
	    {
	        return false;
	    }

		string category = GetCategory(def);

		if (!_showedElements.ContainsKey(category))
		{
            _showedElements[category] = Use<ISeenItems>().GetSeenForCategory(category);
		}

        // A configured "new" label wins over the seen list.
        IEnumerable<MarketLabelType> lables = Use<IMarketHelper>().GetLabels(def.TypeId);
        foreach (MarketLabelType lable in lables)
        {
            if (lable == MarketLabelType.New)
            {
                return true;
            }
        }

		// Answers from the cache, so marks made since the last Save already hide the label.
		return !_showedElements[category].Contains(def.TypeId);
	}

	/// <summary>
	/// Null or unavailable definitions are ignored, and nothing is persisted until Save.
	/// </summary>
	public void MarkElementKnown(ObjectDefinition def)
	{
        if (def == null)
        {
            return;
        }

	    if (!IsAvailible(def))
	    {
	        return;
	    }

		string category = GetCategory(def);
        if (category == null)
            return;
		// Lookup failures are logged rather than thrown.
		try
		{
			if (!_showedElements.ContainsKey(category))
			{
                _showedElements[category] = Use<ISeenItems>().GetSeenForCategory(category);
			}
            if (!_showedElements[category].Contains(def.TypeId))
            {
                _showedElements[category].Add(def.TypeId);
            }   
		}
		catch
		{
            DebugLogs.D.LogError("Common", "Wrong key " + category + " - " + def.TypeId);
		}
	}

    private string GetCategory(BaseDefinition def)
    {
        return (def is ObjectDefinition ? (def as ObjectDefinition).Category : "wealth");
    }

    /// <summary>
    /// Non-object definitions always count as available.
    /// </summary>
    private bool IsAvailible(BaseDefinition def)
    {
        IMarketHelper marketHelper = Use<IMarketHelper>();
        string desc;
        if (def is ObjectDefinition && marketHelper.CheckForAvailable((ObjectDefinition)def, out desc) != DisableCode.No)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Dropping all subscribers keeps disposed listeners from being called.
    /// </summary>
    protected override void OnDispose()
    {
        base.OnDispose();

        Updated = null;
    }
}
