/*
 * Keeps a dragon obstacle's purchased dragons as a slot-indexed list read from server data and
 * refreshed by context events. Parse and HandleContextEvent both feed ParseBoughtDragons, which
 * rebuilds the whole list. Only the context-event path raises OnBoughtDragonsChange. Readers can
 * ask whether one slot is empty, or take the filled entries without their slot positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class DragonObstacleMapObjectModel : DragonLocationModel
{
    public DragonObstacleMapObjectModel(MapObjectDefinition _definition, IServiceContainer container, AJSValue _hash) :
        base(_definition, container, _hash)
    {
    }

    /// <summary>
    /// Position in the list is the slot index taken from the data; null marks a slot with no
    /// dragon.
    /// </summary>
    List<string> mBoughtDragons = new List<string>();

    /// <summary>
    /// Returns a new list of only the non-null entries, so slot positions are lost: slots "a",
    /// null, "b" yield "a", "b".
    /// </summary>
    public IEnumerable<string> BoughtDragons
    {
        get
        {
            List<string> forResult = new List<string>();
            for (int i = 0; i < mBoughtDragons.Count; i++)
            {
                if (mBoughtDragons[i] != null)
                {
                    forResult.Add(mBoughtDragons[i]);
                }
            }
            return forResult;
        }
    }

    public override void Parse(AJSValue _hash)
    {
        base.Parse(_hash);
        // Without the key, the previous list is kept rather than cleared.
        if (_hash.HasProperty("bought_dragon"))
        {
            ParseBoughtDragons(_hash["bought_dragon"]);
        }
    }

    void ParseBoughtDragons(AJSValue _json)
    {
        mBoughtDragons.Clear();
        foreach (var item in _json.ToList())
        {
            int itemId = int.Parse(item["index"].AsString);
            // Pads with nulls up to the index so the slot can be assigned directly: items with
            // index 2 and then 0 give three entries with slot 1 null. The index must parse as a
            // non-negative int.
            if (itemId > mBoughtDragons.Count - 1)
            {
                for (int i = mBoughtDragons.Count; i < itemId + 1; i++)
                {
                    mBoughtDragons.Add(null);
                }
            }

            var jsonValue = item["prefab_id"];
            mBoughtDragons[itemId] = jsonValue == null || jsonValue.IsNull ? null : jsonValue.AsString;
        }
    }

    public override bool IsProcessing()
    {
        return StateId == 1 || StateId == 2;
    }

    public event Action<DragonObstacleMapObjectModel> OnBoughtDragonsChange;

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        base.HandleContextEvent(splitPropertyName, propertyValue);

        // Only a four-part property path ending in bought_dragon causes a full reparse and the
        // change event.
        if (splitPropertyName.Length == 4 && splitPropertyName[3] == "bought_dragon")
        {
            ParseBoughtDragons(propertyValue);
            if (OnBoughtDragonsChange != null)
            {
                OnBoughtDragonsChange.Invoke(this);
            }
        }
    }

    public bool IsDragonSlotEmpty(int _index)
    {
        // Indices past the end count as empty, so callers need no bounds check.
        return (_index >= mBoughtDragons.Count) || (mBoughtDragons[_index] == null);
    }
}
