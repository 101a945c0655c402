using System.Collections.Generic;

/// <summary>
/// One perk per top-level key; the key becomes the perk Id.
/// </summary>
public class PerksTableDefinition : BaseDefinition
{
	public Dictionary<string, PerkDefinition> PerkDefinitions { get; private set; }

	public PerksTableDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
	{
		PerkDefinitions = new Dictionary<string, PerkDefinition>();
		List<string> propertyNames = hash.GetPropertyNames();
		foreach (string text in propertyNames)
		{
			List<string> list = new List<string>();
			AJSValue aJSValue = hash[text];
			if (aJSValue.HasProperty("types"))
			{
				foreach (AJSValue item in aJSValue["types"].ToList())
				{
					list.Add(item.AsString);
				}
			}
			// Without a short description, the "{0}" format shows only the inserted value.
			string shortDescription = "{0}";
			if (aJSValue.HasProperty("short_left_panel_description"))
			{
				shortDescription = aJSValue["short_left_panel_description"].AsString;
			}
			// "icon_id", "info", "description" and "value" are required for each perk.
			PerkDefinitions.Add(text, new PerkDefinition(text, aJSValue["icon_id"].AsString, aJSValue["info"].AsString, aJSValue["description"].AsString, (float)aJSValue["value"].AsNumber, list.ToArray(), shortDescription));
		}
	}
}
