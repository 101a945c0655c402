using System.Collections.Generic;

/// <summary>
/// CraftGUI calculates result items, by the chests ids
/// Interface allows to find the chests with specified ids
/// </summary>
public interface IStackable
{
    int Amount { get; }
    bool ContainsId(int id);
    /// <summary>
    /// ContainsId checks a single id, while RemoveIds takes several at once.
    /// </summary>
    void RemoveIds(IEnumerable<int> ids);
}
