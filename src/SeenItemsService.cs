/*
 * Keeps seen item ids per category in memory, loaded lazily from player preferences and written
 * back as a single ';'-joined string per category.
 */
using System.Collections.Generic;
using System.Text;

public class SeenItemsService : ServiceBase, ISeenItems
{
    /// <summary>
    /// Maps a category to its seen ids; a category is loaded on first access and then served from
    /// memory.
    /// </summary>
    private readonly Dictionary<string, List<string>> _itemsByCategory = new Dictionary<string, List<string>>();
    
    public bool IsSeen(string category, string element)
    {
        // A null category counts as seen, so nothing is labeled new.
        if (category == null)
            return true;

        if (!_itemsByCategory.ContainsKey(category))
        {
            TryFillCategory(category);
        }
        return _itemsByCategory[category].Contains(element);
    }

    public List<string> GetSeenForCategory(string category)
    {
        if (!_itemsByCategory.ContainsKey(category))
        {
            TryFillCategory(category);
        }
        return _itemsByCategory[category];        
    }

    /// <summary>
    /// A missing or empty stored value gives an empty list.
    /// </summary>
    private void TryFillCategory(string category)
    {
        string storedItems = PlayerPreferences.GetPreferenceStringValue(category);

        _itemsByCategory[category] = new List<string>();
        if (string.IsNullOrEmpty(storedItems))
        {
            return;
        }

        _itemsByCategory[category].AddRange(storedItems.Split(';'));
    }

	/// <summary>
	/// Stores a copy, so later changes to the caller's list do not affect it, and saves at once.
	/// </summary>
	public void OverwriteSeen(string category, List<string> elements)
	{
		_itemsByCategory[category] = new List<string>(elements);
        SaveCategory(category);
	}

	public void SetSeenElement(string category, string element)
	{
		if (!_itemsByCategory.ContainsKey(category))
		{
			TryFillCategory(category);
		}

		// Saves only when the element is not already present.
		if (!_itemsByCategory[category].Contains(element))
		{
			_itemsByCategory[category].Add(element);
            SaveCategory(category);
		}
	}

    /// <summary>
    /// Example: the list a, b is saved as "a;b", and an empty list as an empty string.
    /// </summary>
    private void SaveCategory(string category)
    {
        StringBuilder builder = new StringBuilder();
        foreach (string item in _itemsByCategory[category])
        {
            builder.Append(item + ";");
        }
        if (builder.Length > 0)
        {
            // Removes the trailing separator.
            builder.Remove(builder.Length - ";".Length, ";".Length);
        }
        PlayerPreferences.SetPreference(category, builder.ToString());
    }
}
