/*
 * Builds the perk dictionary keyed by each top-level property name. For each perk it reads
 * icon_id, info, description and value with no presence check, plus an optional types list and an
 * optional short description.
 */
using System.Collections.Generic;

public class PerksTableDefinition : BaseDefinition
{
	public Dictionary<string, PerkDefinition> PerkDefinitions { get; private set; }

	public PerksTableDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
	{
		PerkDefinitions = new Dictionary<string, PerkDefinition>();
		List<string> propertyNames = hash.GetPropertyNames();
		foreach (string perkId in propertyNames)
		{
			List<string> types = new List<string>();
			AJSValue perkHash = hash[perkId];
			if (perkHash.HasProperty("types"))
			{
				foreach (AJSValue item in perkHash["types"].ToList())
				{
					types.Add(item.AsString);
				}
			}
			// When the key is absent, the short description is just a composite-format
			// placeholder.
			string shortDescription = "{0}";
			if (perkHash.HasProperty("short_left_panel_description"))
			{
				shortDescription = perkHash["short_left_panel_description"].AsString;
			}
			// The value is narrowed from double to float here and then truncated to int by
			// PerkDefinition; Add throws on a duplicate perk id.
			PerkDefinitions.Add(perkId, new PerkDefinition(perkId, perkHash["icon_id"].AsString, perkHash["info"].AsString, perkHash["description"].AsString, (float)perkHash["value"].AsNumber, types.ToArray(), shortDescription));
		}
	}
}
