/*
 * Converts rarity names between lowercase strings and the Rarity enum in both directions. Both
 * switches cover the same eight names, so each of those values converts back unchanged.
 */
using System;

public class RarityTools
{
	public static Rarity FromString(string _s)
	{
		switch (_s)
		{
		case "common":
			return Rarity.Common;
		case "uncommon":
			return Rarity.Uncommon;
		case "rare":
			return Rarity.Rare;
		case "magnificent":
			return Rarity.Magnificent;
		case "unique":
			return Rarity.Unique;
		case "epic":
			return Rarity.Epic;
		case "legendary":
			return Rarity.Legendary;
		case "mythical":
			return Rarity.Mythical;
		default:
			// Matching is exact and case-sensitive, so "Rare", an unknown word or null lands here
			// and throws.
			throw new Exception("Unknown rarity string: " + _s);
		}
	}

	public static string ToString(Rarity _r)
	{
		switch (_r)
		{
		case Rarity.Common:
			return "common";
		case Rarity.Uncommon:
			return "uncommon";
		case Rarity.Rare:
			return "rare";
		case Rarity.Magnificent:
			return "magnificent";
		case Rarity.Unique:
			return "unique";
		case Rarity.Epic:
			return "epic";
		case Rarity.Legendary:
			return "legendary";
		case Rarity.Mythical:
			return "mythical";
		default:
			throw new Exception("Unknown rarity: " + _r);
		}
	}
}
