/*
 * Placement of one item on an island, read from a hash: the item's type id, its grid coordinates
 * and its rotation. Every key is optional, and a missing one leaves its property at the default.
 * Definition is assigned from outside and is not filled by the parser.
 */
using UnityEngine;

public class IslandItemDefinition : BaseDefinition
{

    public IslandItemDefinition(string typeId,
                              AJSValue hash,
                              IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        // Parse is called without a null check, so the hash must be non-null.
        Parse(hash);
    }

    public MapObjectDefinition Definition { get; set; }

    public string ItemType { get; private set; }

    public Vector2 Coords { get; private set; }

    public int Rotation { get; private set; }

    #region methods

    protected void Parse(AJSValue hash)
    {
        if (hash.HasProperty("type_id"))
        {
            ItemType = hash["type_id"].AsString;            
        }

        if (hash.HasProperty("coords"))
        {
            Vector2 tempCoords = Vector2.zero;
            AJSValue loc = hash["coords"];

            if (loc.HasProperty("x"))
            {
                // Coordinates are read as integers and stored in a float vector; a missing axis
                // stays 0.
                tempCoords.x = loc["x"].AsInt;
            }
            if (loc.HasProperty("y"))
            {
                tempCoords.y = loc["y"].AsInt;
            }

            Coords = tempCoords;
        }

        if (hash.HasProperty("rotation"))
        {
            Rotation = hash["rotation"].AsInt;
        }
    }
    #endregion
}
