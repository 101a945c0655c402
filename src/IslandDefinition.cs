/*
 * Reads an island's layout from its data hash: the squares it occupies, its position and center,
 * and its contained item definitions. The constructor runs the private Parse once, and each
 * optional section leaves its property null or zero when missing. LockedByLevel compares a player
 * level with the minimum level in Restrictions. LockedByIsland hands building requirements to the
 * market helper. IsSummoning inspects the live model of the first placed island of this type.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class IslandDefinition : ObjectDefinition, IIslandDefinition
{
    public IslandDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public List<string> Squares { get; private set; }
    public Vector2 Position { get; private set; }
    public Vector2 Center { get; private set; }

    public List<IslandItemDefinition> Items { get; private set; }



    public override bool RecursivelyLookingRestriction
    {
        get { return true; }
    }

    public override bool TryingKeepingSelectedTab
    {
        get { return true; }
    }

    public override bool LookingDescendingSelectedTab
    {
        get { return true; }
    }

    /// <summary>
    /// Locked only when a minimum level is set and exceeds the given level: with a minimum of 5,
    /// level 4 is locked and level 5 is not.
    /// </summary>
    public bool LockedByLevel(int level)
    {
        return (Restrictions != null && Restrictions.MinAvailableLevel.HasValue) && Restrictions.MinAvailableLevel.Value > level;
    }

    public bool LockedByIsland(IMarketHelper marketHelper, IGameObjectsPool gameObjectsProxy, Definitions definitions)
    {
        string buildItem;
        string neededItem;
        // Locked when the market helper reports the required buildings are not in place; the item
        // names it returns are discarded.
        return !marketHelper.CheckForNeedBuildings(this, out buildItem, out neededItem);
    }

    private void Parse(AJSValue hash)
    {
        if (hash.HasProperty("squares"))
        {
            Squares = new List<string>();
            var squares = hash["squares"];

            // Only keys whose value is the boolean true count as occupied; false or non-boolean
            // entries are skipped.
            foreach (string key in squares.GetPropertyNames())
            {
                if (squares[key].IsBool && squares[key].AsBool)
                    Squares.Add(key);
            }
        }

        if (hash.HasProperty("position"))
        {
            Vector2 position = Vector2.zero;
            var positionVar = hash["position"];
            // A missing axis becomes 0, and values are read as integers before going into the
            // float vector.
            position.x = positionVar.HasProperty("x") ? positionVar["x"].AsInt : 0;
            position.y = positionVar.HasProperty("y") ? positionVar["y"].AsInt : 0;
            Position = position;
        }

        if (hash.HasProperty("center"))
        {
            Vector2 center = Vector2.zero;
            var centerVar = hash["center"];
            center.x = centerVar.HasProperty("x") ? centerVar["x"].AsInt : 0;
            center.y = centerVar.HasProperty("y") ? centerVar["y"].AsInt : 0;
            Center = center;
        }

        if (hash.HasProperty("items"))
        {
            Items = new List<IslandItemDefinition>();
            var items = hash["items"].ToList();
            foreach (var itemVar in items)
            {
                // Island items get an empty type id and share this definition's generator.
                Items.Add(new IslandItemDefinition(string.Empty, itemVar, _defGenerator));
            }
        }
    }

    public bool IsSummoning(IGameObjectsPool gameObjectProxy)
    {
        var itemsId = gameObjectProxy.GetItemsIdByType(TypeId);
        if (itemsId.Count <= 0)
            return false;

        // Only the first placed object of this type is checked. It counts as summoning while
        // growing or ready; any other state or a null model gives false.
        var islandModel = (IslandObjectModel) gameObjectProxy.GetObjectModel(itemsId.First());
        if (islandModel == null || (islandModel.StateId != IslandState.GROWING && islandModel.StateId != IslandState.READY)) return false;
        Debug.Log("Summoning Item StateId=" + islandModel.StateId + ", ItemId=" + islandModel.ItemId + ", Def=" + islandModel.DefType);
        return true;
    }
}
