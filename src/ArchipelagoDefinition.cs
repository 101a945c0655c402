/*
 * Parses an archipelago definition: a required name, an optional icon, ground texture and tile
 * size, and a required list of islands, each needing an island id and cloud and island texture
 * names. A missing required property throws right away, so a partly built definition is never
 * returned. The island list is then searched by island id to test membership and to fetch one
 * island's info.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class IslandInfo
{
    public IslandInfo(AJSValue hash)
    {
        // All three properties are checked before any is read, so an incomplete entry fails with a
        // message naming the missing key.
        if (!hash.HasProperty("island_id"))
        {
            throw new Exception("no island_id property");
        }
        if (!hash.HasProperty("clouds_texture"))
        {
            throw new Exception("no clouds_texture property");
        }
        if (!hash.HasProperty("island_texture"))
        {
            throw new Exception("no island_texture property");
        }

        IslandId = hash["island_id"].AsString;
        CloudsTexture = hash["clouds_texture"].AsString;
        IslandTexture = hash["island_texture"].AsString;
    }

    public string IslandId { get; private set; }
    public string CloudsTexture { get; private set; }
    public string IslandTexture { get; private set; }
}

public class ArchipelagoDefinition : BaseDefinition, IArchipelagoDefinition
{
    public ArchipelagoDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public string Name { get; private set; }
    public string Icon { get; private set; }

    /// <summary>
    /// Unlike the other properties, these two are publicly settable, so other code can override the
    /// parsed values.
    /// </summary>
    public string GroundTextureName { get; set; }
    public float TileSize { get; set; }

    public IEnumerable<IslandInfo> Islands { get; private set; }

    public bool Contains(IslandDefinition definition)
    {
        // Matches an island definition's TypeId against each island's IslandId.
        return Islands.Any(a => a.IslandId == definition.TypeId);
    }

    protected void Parse(AJSValue hash)
    {
        if (!hash.HasProperty("name"))
        {
            throw new Exception("no name property");
        }
        Name = hash["name"].AsString;

        // Icon, ground texture and tile size are optional; when absent they keep their defaults
        // (null, null, 0).
        if (hash.HasProperty("icon"))
        {
            Icon = hash["icon"].AsString;
        }

  	    if (hash.HasProperty("ground_texture"))
        {
            GroundTextureName = hash["ground_texture"].AsString;
        }

        if (hash.HasProperty("tile_size"))
        {
            TileSize = (float)hash["tile_size"].AsNumber;
        }

        if (!hash.HasProperty("islands"))
        {
            throw new Exception("no islands property");
        }
        
        var islands = new List<IslandInfo>();
        var islandsHash = hash["islands"].ToList();
        if (islandsHash == null)
        {
            throw new Exception("islandsHash is null");
        }

        foreach (var pair in islandsHash)
        {
            islands.Add(new IslandInfo(pair));
        }

        // Stored as a read-only wrapper so callers cannot add or remove islands through the
        // enumerable.
        Islands = islands.AsReadOnly();
    }

    public IslandInfo GetIslandInfo(string islandTypeId)
    {
        // Returns null when no island has the given id.
        return Islands.FirstOrDefault(i => i.IslandId == islandTypeId);
    }
}
