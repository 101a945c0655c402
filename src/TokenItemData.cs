/*
 * Holds display values for one token row, built from plain target and result text, a description
 * with an optional progress suffix, or an icon-based counter with a target id. FormatResultText
 * builds the clamped progress string used by the last two constructors.
 */
using UnityEngine;

public class TokenItemData
{
    public TokenItemData(string targetText, string resultText, bool gotIt, bool haveBuilding, TokenInfoElementState state, bool haveDragon = false)
    {
        TokenTargetText = targetText;
        TokenResultText = resultText;
        IsGotIt = gotIt;
        HaveBuilding = haveBuilding;
        HaveDragon = haveDragon;
    }

    public TokenItemData(string description, int progress, int maxItems, string bonusText, bool gotIt, bool haveBuilding, TokenInfoElementState state, bool haveDragon = false)
    {
        var dscr = description;
        // Progress is appended only when maxItems exceeds 1: ("Collect", 7, 5) gives "Collect
        // (5/5)", while maxItems 1 leaves the description as is.
        if (maxItems > 1)
            dscr = string.Format("{0} ({1})", dscr, FormatResultText(progress, maxItems));
        TokenTargetText = dscr;
        TokenResultText = bonusText;
        IsGotIt = gotIt;
        HaveBuilding = haveBuilding;
        HaveDragon = haveDragon;
    }

    public TokenItemData(int countCurrent, int countMax, string icon, string targetId, bool gotIt, TokenInfoElementState state, bool haveDragon = false)
    {
        TokenResultText = FormatResultText(countCurrent, countMax);
        MaxCount = countMax;
        TokenIcon = icon;
        IsGotIt = gotIt;
        TokenState = state;
        TargetId = targetId;
        // True only when the counts match exactly, so 3 of 3 is true but 4 of 3 is false.
        HaveBuilding = (countCurrent == countMax);
        HaveDragon = haveDragon;
    }

    public string TokenTargetText { get; set; }
    public string TokenResultText { get; set; }
    public string TokenIcon { get; set; }
    public TokenInfoElementState TokenState { get; set; }
    public bool IsGotIt { get; set; }
    public bool HaveBuilding { get; set; }
    public string TargetId { get; set; }
    public bool HaveDragon { get; set; }
    public int MaxCount { get; set; }

    /// <summary>
    /// Clamps progress into 0..maxItems, so (-2, 4) gives "0/4"; maxItems of 1 or less yields an
    /// empty string.
    /// </summary>
    private string FormatResultText(int progress, int maxItems)
    {
        if (maxItems > 1)
            return Mathf.Clamp(progress, 0, maxItems) + "/" + maxItems;

        return string.Empty;
    }
}
