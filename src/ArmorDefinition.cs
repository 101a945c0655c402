/*
 * Parses an armor item's attack and defense, their increases, crafting data, set url, rarity,
 * elements and unlock level, plus an optional list of slots and an optional plus block. The plus
 * block carries a level and type ids. Two armor definitions count as equal when their TypeIds
 * match, and the hash code follows TypeId to stay consistent with that.
 */
using System.Collections.Generic;
using Assets.Scripts.Gui.Dialog;

public class ArmorDefinition : ForgeItemObjectDefinition
{
    public ArmorDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        Parse(hash);
    }

	public double Attack { get; private set; }
	public double Defense{ get; private set; }
    public int UnlockLevel { get; private set;}

    public double AttackIncrease { get; private set; }
    public double DefenseIncrease { get; private set; }
    public bool Craftable{get; private set;}
    public CostDefinition CraftCost{ get; private set; }
    public int Duration{ get; private set; }
    public string SetUrl { get; private set; }
	
	public List<SlotDefenition> Slots { get; private set; }
	
	public int PlusLevel { get; private set; }
	
	public List<string> PlusTypeIds{ get; private set; }

    public override InfoType InfoType
    {
        get { return InfoType.ArmorCraftProcess; }
    }

    protected void Parse(AJSValue hash)
    {
        // These keys are read without presence checks, so the hash must contain them.
        Attack = hash["attack"].AsNumber;
        Defense = hash["defense"].AsNumber;
        Craftable = hash["craftable"].AsBool;
        CraftCost = new CostDefinition(null, hash["craft_cost"], _defGenerator);
        Elements = hash["element_types"].AsInt;
        Duration = hash["craft_duration"].AsInt;
        SetUrl = hash["set_url"].AsString;
        Rarity = RarityTools.FromString(hash["rarity"].AsString);
        AttackIncrease = hash["attack_increase"].AsNumber;
        DefenseIncrease = hash["defense_increase"].AsNumber;
        // A missing unlock_level is stored as -1.
        UnlockLevel = hash.HasProperty("unlock_level") ? hash["unlock_level"].AsInt : -1;

        // Slots and PlusTypeIds are always created, so callers get an empty list when the hash has
        // no such section.
        Slots = new List<SlotDefenition>();
		if (hash.HasProperty("slots"))
		{
			var slots = hash["slots"].ToList();
			for (var i = 0; i < slots.Count; i++)
			{
				var item = slots[i];
				// Entries that are not objects are skipped, so the list can be shorter than the
				// source array.
				if (!item.IsObject)
				{
					continue;
				}
                Slots.Add(new SlotDefenition(item["level"].AsInt, item["amount"].AsInt));
			}
		}
		
		PlusTypeIds = new List<string>();
		if(hash.HasProperty("plus"))
		{
			var plus = hash["plus"];
			// PlusLevel is assigned only when a plus block exists; otherwise it stays 0.
			PlusLevel = plus["level"].AsInt;
			
			if(plus.HasProperty("type_ids"))
			{
				var plusTypeIds = plus["type_ids"].ToList();
				for( var j = 0; j < plusTypeIds.Count; ++j )
				{
					var item = plusTypeIds[j];
					PlusTypeIds.Add(item.AsString);
				}
			}
		}
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (!(obj is ArmorDefinition))
        {
            return false;
        }

        // Compares only TypeId, so two instances parsed from different hashes with the same id are
        // equal in sets and dictionary keys.
        return this.TypeId == ((ArmorDefinition)obj).TypeId;
    }

    public override int GetHashCode()
    {
        return TypeId.GetHashCode();
    }
}

/// <summary>
/// Pairs a slot level with the number of slots for that level.
/// </summary>
public class SlotDefenition
{
    public SlotDefenition(int level, int amount)
    {
        Level = level;
        Amount = amount;
    }

    public int Level { get; private set; }
    public int Amount { get; private set; }
}
