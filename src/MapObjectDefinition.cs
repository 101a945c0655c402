/*
 * Extends an object definition with the map placement and upgrade data shared by buildings and
 * obstacles. This covers footprint size, obstacle type, clone and upgrade flags, build result,
 * upgrade target and prefab, item type and bonus descriptions. Parse runs once from the
 * constructor, and subclasses parse their own keys afterward. DefCenterOffset derives the
 * footprint centre, and IsRuin checks for a build result.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using Assets.Scripts.Gui.Dialog;

public class MapObjectDefinition : ObjectDefinition, IObjectDefinitionDescription
{
    public MapObjectDefinition(String typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public int? Width { get; private set; }
    public int? Height { get; private set; }
    public int? ObstacleType { get; private set; }
    public bool Cloneable { get; private set; }
    public bool Upgradable { get; private set; }

    public string BuildResult { get; private set; }

    public String UpgradeTypeId { get; private set; }
    /// <summary>
    /// The only property here with a public setter; Parse sets UpgradeTypeId but not this
    /// reference.
    /// </summary>
    public MapObjectDefinition UpgradeTypeDef { get; set; }
    public string UpgradePrefab { get; private set; }
    public string MapItemType { get; private set; }
	public List<String> UpgradeBonusDescriptions { get; private set; }



    public override InfoType InfoType
    {
        get { return InfoType.MapObject; }
    }

    public Vector3 DefCenterOffset
    {
        get
        {
            // Half the footprint on X and Z, with a missing size taken as 0; for example, width 3
            // and height 4 give (1.5, 0, 2).
            return new Vector3((Width.GetValueOrDefault()/2f), 0, (Height.GetValueOrDefault()/2f));
        }
    }

    private void Parse(AJSValue hash)
    {
		UpgradeBonusDescriptions = new List<String>();
        Width = ConvertToNullable<int>(hash["width"]);
        Height = ConvertToNullable<int>(hash["height"]);
        ObstacleType = ConvertToNullable<int>(hash["obstacle_type"]);
        // Both flags are false unless the key exists and its value is true.
        Upgradable = hash.HasProperty("upgradable") && hash["upgradable"].AsBool;
        // A missing build_result becomes an empty string, which IsRuin reads as not a ruin.
        BuildResult = hash.HasProperty("build_result") ? hash["build_result"].AsString : string.Empty;
        Cloneable = hash.HasProperty("cloneable") && hash["cloneable"].AsBool;

        if (hash.HasProperty("upgrade_type"))
        {
            UpgradeTypeId = hash["upgrade_type"].AsString;
        }

        if (hash.HasProperty("upgrade_prefab"))
        {
            UpgradePrefab = hash["upgrade_prefab"].AsString;
        }

        if (hash.HasProperty("map_item_type"))
        {
            MapItemType = hash["map_item_type"].AsString;
        }
		

		// The key is read as spelled, updrade_bonus_desc, and each list entry is added as a
		// string. Without the key, the list stays empty.
		if (hash.HasProperty("updrade_bonus_desc"))
		{
            AJSValue descsHash = hash["updrade_bonus_desc"];
			foreach (AJSValue descInfo in descsHash.ToList())
			{
				UpgradeBonusDescriptions.Add(descInfo.AsString);
			}
		}
    }

    public bool IsRuin
    {
        // Any non-empty build_result makes the object a ruin.
        get { return BuildResult != string.Empty; }
    }
}
