/*
 * Sorts dragon list entries for each game screen by comparing two IDragonElementData items key by
 * key. The static constructor fills one ordered array of key extractors per screen; each public
 * sort method passes its array to CompareInernal. CompareInernal returns the first non-zero key
 * comparison, or 0 if every key ties. Each key picks its comparer from the runtime type of the
 * value extracted from the first item, and descending keys negate the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Scripts.Gui.Dialog.Wrappers;

public class DragonElementSortingHelper
{
	/// <summary>
	/// One sort key: a function that pulls a value from a dragon, plus a direction, with ascending
	/// as the default.
	/// </summary>
	private class PropertySortInfo
	{
		/// <summary>
		/// The extracted value is returned as object, so int and bool keys are boxed and later
		/// compared through a non-generic IComparer.
		/// </summary>
		public Func<IDragonElementData, object> Prpoperty { get; set; }

		public bool Ascending { get; set; }

		public PropertySortInfo(Func<IDragonElementData, object> property, bool ascending = true)
		{
			Prpoperty = property;
			Ascending = ascending;
		}
	}

	/// <summary>
	/// These level constants are plain public static fields assigned in the static constructor, so
	/// any code can overwrite them at runtime.
	/// </summary>
	public static int MIN_BREED_LEVEL;

	public static int MIN_SPRAY_LEVEL;

	public static int MIN_TRAINING_LEVEL;

	public static int MIN_EVOLUTION_LEVEL;

	public static int MIN_BATTLE_LEVEL;

	/// <summary>
	/// Each array lists keys from most to least significant; a later key is only consulted when
	/// every earlier key ties.
	/// </summary>
	private static readonly PropertySortInfo[] BreedingSortOrder;

	private static readonly PropertySortInfo[] MagiclabSortOrder;

	private static readonly PropertySortInfo[] TrainingCenterSortOrder;

	private static readonly PropertySortInfo[] EvolutionTempleSortOrder;

	private static readonly PropertySortInfo[] QuestChestSortOrder;

	private static readonly PropertySortInfo[] BattleSortOrder;

	private static readonly PropertySortInfo[] CleanObstacleSortOrder;

	private static readonly PropertySortInfo[] WearArmorSortOrder;

	private static readonly PropertySortInfo[] DragonPopulationSortOrder;

	static DragonElementSortingHelper()
	{
		MIN_BREED_LEVEL = 4;
		MIN_SPRAY_LEVEL = 10;
		MIN_TRAINING_LEVEL = 10;
		MIN_EVOLUTION_LEVEL = 10;
		MIN_BATTLE_LEVEL = 4;
		// Each array length must equal the number of slots assigned below, because an unfilled
		// slot stays null and throws once a comparison reaches it after all earlier keys tie.
		BreedingSortOrder = new PropertySortInfo[9];
		MagiclabSortOrder = new PropertySortInfo[10];
		TrainingCenterSortOrder = new PropertySortInfo[8];
		EvolutionTempleSortOrder = new PropertySortInfo[8];
		QuestChestSortOrder = new PropertySortInfo[5];
		BattleSortOrder = new PropertySortInfo[9];
		CleanObstacleSortOrder = new PropertySortInfo[6];
		WearArmorSortOrder = new PropertySortInfo[6];
		DragonPopulationSortOrder = new PropertySortInfo[3];
		// Breeding order: level match, busy state, essence, rarity, two perks, level, name, then
		// weight, all ascending. For a bool key the ascending order puts false before true, and
		// for perks fewer points come first.
		BreedingSortOrder[0] = new PropertySortInfo((IDragonElementData data) => data.LevelMatchForBreed());
		BreedingSortOrder[1] = new PropertySortInfo((IDragonElementData data) => data.Busy());
		BreedingSortOrder[2] = new PropertySortInfo((IDragonElementData data) => GetDefaultEssence(data));
		BreedingSortOrder[3] = new PropertySortInfo((IDragonElementData data) => data.Rarity);
		BreedingSortOrder[4] = new PropertySortInfo((IDragonElementData data) => GetPerkPoints(data, "rare_selection"));
		BreedingSortOrder[5] = new PropertySortInfo((IDragonElementData data) => GetPerkPoints(data, "breed_time"));
		BreedingSortOrder[6] = new PropertySortInfo((IDragonElementData data) => data.Level);
		BreedingSortOrder[7] = new PropertySortInfo((IDragonElementData data) => data.Name);
		BreedingSortOrder[8] = new PropertySortInfo((IDragonElementData data) => data.Weight);
		MagiclabSortOrder[0] = new PropertySortInfo((IDragonElementData data) => data.LevelMatchForSpray());
		MagiclabSortOrder[1] = new PropertySortInfo((IDragonElementData data) => data.Busy());
		MagiclabSortOrder[2] = new PropertySortInfo((IDragonElementData data) => data.Rarity);
		MagiclabSortOrder[3] = new PropertySortInfo((IDragonElementData data) => GetPerkPoints(data, "double_essence_chance"));
		MagiclabSortOrder[4] = new PropertySortInfo((IDragonElementData data) => GetPerkPoints(data, "rare_essence"));
		MagiclabSortOrder[5] = new PropertySortInfo((IDragonElementData data) => GetPerkPoints(data, "essence_bonus"));
		MagiclabSortOrder[6] = new PropertySortInfo((IDragonElementData data) => GetDefaultEssence(data));
		MagiclabSortOrder[7] = new PropertySortInfo((IDragonElementData data) => data.Level);
		MagiclabSortOrder[8] = new PropertySortInfo((IDragonElementData data) => data.Name);
		MagiclabSortOrder[9] = new PropertySortInfo((IDragonElementData data) => data.Weight);
		// Battle order starts with Selected descending, so true items sort ahead of false ones,
		// and later sorts rank, level and rarity descending so higher values lead.
		BattleSortOrder[0] = new PropertySortInfo((IDragonElementData data) => data.Selected, false);
		BattleSortOrder[1] = new PropertySortInfo((IDragonElementData data) => data.Busy());
		BattleSortOrder[2] = new PropertySortInfo((IDragonElementData data) => data.LevelMatchForBattle());
		BattleSortOrder[3] = new PropertySortInfo((IDragonElementData data) => data.Rank, false);
		BattleSortOrder[4] = new PropertySortInfo((IDragonElementData data) => data.Level, false);
		BattleSortOrder[5] = new PropertySortInfo((IDragonElementData data) => data.Rarity, false);
		BattleSortOrder[6] = new PropertySortInfo((IDragonElementData data) => GetDefaultEssence(data));
		BattleSortOrder[7] = new PropertySortInfo((IDragonElementData data) => data.Name);
		BattleSortOrder[8] = new PropertySortInfo((IDragonElementData data) => data.Weight);
		// Training and evolution use the same keys, except that evolution compares level before
		// rank.
		TrainingCenterSortOrder[0] = new PropertySortInfo((IDragonElementData data) => data.Busy());
		TrainingCenterSortOrder[1] = new PropertySortInfo((IDragonElementData data) => data.LevelMatchForTrayning());
		TrainingCenterSortOrder[2] = new PropertySortInfo((IDragonElementData data) => data.Rank, false);
		TrainingCenterSortOrder[3] = new PropertySortInfo((IDragonElementData data) => data.Level, false);
		TrainingCenterSortOrder[4] = new PropertySortInfo((IDragonElementData data) => data.Rarity, false);
		TrainingCenterSortOrder[5] = new PropertySortInfo((IDragonElementData data) => GetDefaultEssence(data));
		TrainingCenterSortOrder[6] = new PropertySortInfo((IDragonElementData data) => data.Name);
		TrainingCenterSortOrder[7] = new PropertySortInfo((IDragonElementData data) => data.Weight);
		EvolutionTempleSortOrder[0] = new PropertySortInfo((IDragonElementData data) => data.Busy());
		EvolutionTempleSortOrder[1] = new PropertySortInfo((IDragonElementData data) => data.LevelMatchForEvolution());
		EvolutionTempleSortOrder[2] = new PropertySortInfo((IDragonElementData data) => data.Level, false);
		EvolutionTempleSortOrder[3] = new PropertySortInfo((IDragonElementData data) => data.Rank, false);
		EvolutionTempleSortOrder[4] = new PropertySortInfo((IDragonElementData data) => data.Rarity, false);
		EvolutionTempleSortOrder[5] = new PropertySortInfo((IDragonElementData data) => GetDefaultEssence(data));
		EvolutionTempleSortOrder[6] = new PropertySortInfo((IDragonElementData data) => data.Name);
		EvolutionTempleSortOrder[7] = new PropertySortInfo((IDragonElementData data) => data.Weight);
		QuestChestSortOrder[0] = new PropertySortInfo((IDragonElementData data) => data.Busy());
		QuestChestSortOrder[1] = new PropertySortInfo((IDragonElementData data) => data.Level);
		QuestChestSortOrder[2] = new PropertySortInfo((IDragonElementData data) => data.Rarity);
		QuestChestSortOrder[3] = new PropertySortInfo((IDragonElementData data) => data.Name);
		QuestChestSortOrder[4] = new PropertySortInfo((IDragonElementData data) => data.Weight);
		CleanObstacleSortOrder[0] = new PropertySortInfo((IDragonElementData data) => data.Busy());
		CleanObstacleSortOrder[1] = new PropertySortInfo((IDragonElementData data) => GetPerkPoints(data, "obstacle_speed"));
		CleanObstacleSortOrder[2] = new PropertySortInfo((IDragonElementData data) => data.Level);
		CleanObstacleSortOrder[3] = new PropertySortInfo((IDragonElementData data) => data.Rarity);
		CleanObstacleSortOrder[4] = new PropertySortInfo((IDragonElementData data) => data.Name);
		CleanObstacleSortOrder[5] = new PropertySortInfo((IDragonElementData data) => data.Weight);
		WearArmorSortOrder[0] = new PropertySortInfo((IDragonElementData data) => data.Busy());
		WearArmorSortOrder[1] = new PropertySortInfo((IDragonElementData data) => data.Rank, false);
		WearArmorSortOrder[2] = new PropertySortInfo((IDragonElementData data) => data.Level, false);
		WearArmorSortOrder[3] = new PropertySortInfo((IDragonElementData data) => data.Rarity, false);
		WearArmorSortOrder[4] = new PropertySortInfo((IDragonElementData data) => data.Name);
		WearArmorSortOrder[5] = new PropertySortInfo((IDragonElementData data) => data.Weight);
		// This order has only three keys, so two dragons with equal level, rank and name compare
		// as 0 and their relative order is left to the sorting algorithm.
		DragonPopulationSortOrder[0] = new PropertySortInfo((IDragonElementData data) => data.Level, false);
		DragonPopulationSortOrder[1] = new PropertySortInfo((IDragonElementData data) => data.Rank, false);
		DragonPopulationSortOrder[2] = new PropertySortInfo((IDragonElementData data) => data.Name);
	}

	/// <summary>
	/// Select is lazy, so FirstOrDefault stops at the first non-zero comparison and later keys are
	/// never evaluated; when all keys tie it returns the int default, 0.
	/// </summary>
	private static int CompareInernal(IDragonElementData dataA, IDragonElementData dataB, IEnumerable<PropertySortInfo> sortedProps)
	{
		return (from a in sortedProps
			select CompareProperty(a, dataA, dataB)).FirstOrDefault((int b) => b != 0);
	}

	private static int CompareProperty(PropertySortInfo property, IDragonElementData dataA, IDragonElementData dataB)
	{
		// The key function runs once per item per comparison, so perk lookups and essence searches
		// repeat on every comparison a sort makes.
		object valueA = property.Prpoperty(dataA);
		object valueB = property.Prpoperty(dataB);
		// The comparer is chosen only from the first item's value type, so both items must produce
		// the same type for a key.
		Type type = valueA.GetType();
		IComparer comparer = GetComparer(type);
		// Multiplying by -1 flips the order for descending keys. For example, ranks 3 and 5 give
		// -1 ascending, which becomes 1, so rank 5 sorts first.
		return comparer.Compare(valueA, valueB) * ((!property.Ascending) ? (-1) : 1);
	}

	/// <summary>
	/// int, string and bool get dedicated comparers; any other type falls back to Comparer.Default,
	/// which relies on the value implementing IComparable.
	/// </summary>
	private static IComparer GetComparer(Type type)
	{
		if (type == typeof(int))
		{
			return Comparer<int>.Default;
		}
		if (type == typeof(string))
		{
			// Names are compared with the current culture, so the alphabetical order can change
			// with the thread's culture setting.
			return StringComparer.CurrentCulture;
		}
		if (type == typeof(bool))
		{
			return Comparer<bool>.Default;
		}
		return Comparer.Default;
	}

	/// <summary>
	/// Each public method has the (T, T) → int shape, so it can be passed directly as a Comparison
	/// delegate, for example to List.Sort.
	/// </summary>
	public static int BreedingDragonSort(IDragonElementData dataA, IDragonElementData dataB)
	{
		return CompareInernal(dataA, dataB, BreedingSortOrder);
	}

	public static int MagicLabDragonSort(IDragonElementData dmdA, IDragonElementData dmdB)
	{
		return CompareInernal(dmdA, dmdB, MagiclabSortOrder);
	}

	public static int TrainingCenterDragonSort(IDragonElementData dmdA, IDragonElementData dmdB)
	{
		return CompareInernal(dmdA, dmdB, TrainingCenterSortOrder);
	}

	public static int EvolutionTempleDragonSort(IDragonElementData dmdA, IDragonElementData dmdB)
	{
		return CompareInernal(dmdA, dmdB, EvolutionTempleSortOrder);
	}

	public static int QuestChestDragonSort(IDragonElementData dmdA, IDragonElementData dmdB)
	{
		return CompareInernal(dmdA, dmdB, QuestChestSortOrder);
	}

	public static int BattleDragonSort(IDragonElementData dmdA, IDragonElementData dmdB)
	{
		return CompareInernal(dmdA, dmdB, BattleSortOrder);
	}

	public static int CleanObstacleDragonSort(IDragonElementData dmdA, IDragonElementData dmdB)
	{
		return CompareInernal(dmdA, dmdB, CleanObstacleSortOrder);
	}

	public static int WearArmorDragonSort(IDragonElementData dmdA, IDragonElementData dmdB)
	{
		return CompareInernal(dmdA, dmdB, WearArmorSortOrder);
	}

	public static int DragonPopulationSort(IDragonElementData dmdA, IDragonElementData dmdB)
	{
		return CompareInernal(dmdA, dmdB, DragonPopulationSortOrder);
	}

	/// <summary>
	/// The essence key is a position in ElementsHelper.Elements, so essences sort in that list's
	/// order rather than by bitmask value.
	/// </summary>
	private static int GetDefaultEssence(IDragonElementData data)
	{
		// Only the first set bit of the dragon's element mask is matched against each definition's
		// BitMask, so a multi-element dragon is keyed by that one element.
		return ElementsHelper.Elements.IndexOf(ElementsHelper.Elements.Find((ElementsDefinition _elem) => _elem.BitMask == ToolHelper.GetFirstBit(data.Elements)));
	}

	/// <summary>
	/// The key is the perk's Value when the dragon has a perk with this exact Id, otherwise 0.
	/// </summary>
	private static int GetPerkPoints(IDragonElementData data, string perkName)
	{
		PerkDefinition perkDefinition = data.Perks.Find((PerkDefinition x) => x.Id == perkName);
		// A dragon without the perk therefore ties with one whose perk value is 0, and an
		// ascending key places both before a dragon with, say, 5 points.
		return (perkDefinition != null) ? perkDefinition.Value : 0;
	}
}
