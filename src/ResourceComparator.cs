/*
 * Substring tests on each name pick its group, and essences are ordered by the Elements value of
 * their definitions fetched from Locator.Def.Resources, so that registry must hold every essence
 * name that gets compared.
 */
using System.Collections.Generic;

/// <summary>
/// Orders resource names: balances first, then essences by their elements, then the rest by name.
/// </summary>
public class ResourceComparator : IComparer<string>
{
    private const string Essence = "essence";
    private const string Balance = "balance";

    public ResourceComparator()
    {
    }

    private int Elements(string name)
    {
        // The cast assumes the definition registered under an essence name is an
        // EssenceDefinition.
        return ((EssenceDefinition)Locator.Def.Resources[name]).Elements;
    }

    public int Compare(string x, string y)
    {
        // Substring match: "game_balance" and "real_balance" both count as balances, and two
        // balances fall through to the plain string comparison at the end.
        bool xIsBalance = x.Contains(Balance);
        bool yIsBalance = y.Contains(Balance);

        if (xIsBalance && !yIsBalance)
        {
            return -1;
        }

        if (!xIsBalance && yIsBalance)
        {
            return 1;
        }

        bool xIsEssence = x.Contains(Essence);
        bool yIsEssence = y.Contains(Essence);

        if (xIsEssence && yIsEssence)
        {
            // Essences with equal Elements compare as 0, which a SortedDictionary such as the one
            // in GetSorted treats as the same key.
            return Elements(x).CompareTo(Elements(y));
        }

        if (xIsEssence && !yIsEssence)
        {
            return -1;
        }

        if (!xIsEssence && yIsEssence)
        {
            return 1;
        }

        // Names in neither special group are ordered by string.CompareTo.
        return x.CompareTo(y);
    }
}
