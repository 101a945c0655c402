/*
 * Turns a tournament reward hash into energy, a battle points bonus, a resource cost definition
 * and lists of map items, forge items and buffed dragon ids. Parse treats every key as optional
 * and builds each list anew on every call, so earlier results are replaced.
 */
using System.Collections.Generic;

public class DLFTournamentRewardValue
{
	private const string RESOURCE_KEY = "resources";
	private const string MAP_ITEMS_KEY = "map_items";
	private const string FORGE_ITEMS_KEY = "forge_items";
	private const string ENERGY_KEY = "energy";
	private const string BATTLE_POINTS_BONUS_KEY = "battle_points_bonus";
	private const string BUFFED_DRAGONS = "buffed_dragons";

	public CostDefinition RewardsList { get; private set; }
	public int Energy { get; private set; }
	public int BattlePointsBonus { get; private set; }
	public List<string> MapItems { get; private set; }
	public List<ForgeItemData> ForgeItems { get; private set; }
	public List<int> BuffedDragons { get; private set; }

	public void Parse(AJSValue hash)
	{
		// An absent energy or bonus key yields 0.
		Energy = hash.HasProperty(ENERGY_KEY) ? hash[ENERGY_KEY].AsInt : 0;
		BattlePointsBonus = hash.HasProperty(BATTLE_POINTS_BONUS_KEY) ? hash[BATTLE_POINTS_BONUS_KEY].AsInt : 0;

		// Without a resources key a CostDefinition is still built from three nulls, so RewardsList
		// is never left null after Parse.
		RewardsList = hash.HasProperty(RESOURCE_KEY) ? new CostDefinition(null, hash[RESOURCE_KEY], null) : new CostDefinition(null, null, null);

		MapItems = new List<string>();
		if (hash.HasProperty(MAP_ITEMS_KEY))
		{
			foreach (AJSValue item in hash[MAP_ITEMS_KEY].ToList())
				MapItems.Add(item.AsString);
		}

		ForgeItems = new List<ForgeItemData>();
		if (hash.HasProperty(FORGE_ITEMS_KEY))
		{
			foreach (AJSValue FORGE_ITEMS_KEY_item in hash[FORGE_ITEMS_KEY].ToList())
				ForgeItems.Add(new ForgeItemData
				{
					ItemType = FORGE_ITEMS_KEY_item["item_type"].AsString,
					TypeId = FORGE_ITEMS_KEY_item["type_id"].AsString,
				});
		}
		BuffedDragons = new List<int>();
		if(hash.HasProperty(BUFFED_DRAGONS))
		{
			foreach (AJSValue buffedDragonId in hash[BUFFED_DRAGONS].ToList())
				BuffedDragons.Add(buffedDragonId.AsInt);
		}
	}

	/// <summary>
	/// One forge reward entry, holding the item_type and type_id strings copied from a forge_items
	/// element.
	/// </summary>
	public class ForgeItemData
	{
		public string ItemType;
		public string TypeId;
	}
}
