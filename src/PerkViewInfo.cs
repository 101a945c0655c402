/*
 * Wraps either a token bonus or a perk in one display record, built only through its two static
 * factories because the constructor is private. Both factories multiply the stored value by the
 * count they are given. Each records an identifier that GetSortIndex looks up in a fixed order
 * list to rank entries.
 */
using Tools;

public class PerkViewInfo
{
    private PerkViewInfo()
    {
    }

    /// <summary>
    /// Token entries use the bonus type and perk entries use the perk id; GetSortIndex looks this
    /// value up.
    /// </summary>
    public string BonusSortValue { get; private set; }
    public string BonusType { get; private set; }
    public string PerkType { get; private set; }
    public string FullDescription { get; private set; }
    public string Description { get; private set; }
    public string ShortDescription { get; private set; }
    public string Info { get; private set; }
    public string IconId { get; private set; }
    /// <summary>
    /// Value and TokenCount keep public setters, so callers can change them after creation.
    /// </summary>
    public int Value { get; set; }
    public int PerkCount { get; private set; }
    public int TokenCount { get; set; }
    public bool IsToken { get; private set; }

    public static PerkViewInfo FromTokenBonusDefinition(
        TokenBonusDefinition tokenBonusDefinition,
        string perkType,
        string info,
        int tokenCount)
    {
        // Value is force times tokenCount: force 5 with 3 tokens gives 15. BonusType and
        // BonusSortValue both take the bonus type, and PerkCount stays 0.
        return new PerkViewInfo
        {
            BonusSortValue = tokenBonusDefinition.type,
            BonusType = tokenBonusDefinition.type,
            PerkType = perkType,
            FullDescription = tokenBonusDefinition.description,
            Description = tokenBonusDefinition.short_description,
            ShortDescription = tokenBonusDefinition.short_left_panel_description,
            Info = info,
            IconId = tokenBonusDefinition.icon,
            Value = tokenBonusDefinition.force * tokenCount,
            TokenCount = tokenCount,
            IsToken = true
        };
    }

    public static PerkViewInfo FromPerkDefinition(
        PerkDefinition perkDefinition,
        int perkCount)
    {
        // BonusType stays null and TokenCount stays 0. Value is the perk's value times perkCount:
        // 10 times 2 gives 20.
        return new PerkViewInfo
        {
            BonusSortValue = perkDefinition.Id,
            BonusType = null,
            PerkType = perkDefinition.Id,
            FullDescription = perkDefinition.Description,
            Description = perkDefinition.Description,
            ShortDescription = perkDefinition.ShortDescription,
            Info = perkDefinition.Info,
            IconId = perkDefinition.IconId,
            Value = perkDefinition.Value*perkCount,
            PerkCount = perkCount,
            IsToken = false
        };
    }

    /// <summary>
    /// The sort rank is the position of BonusSortValue in this list; feed_cost, for example, is the
    /// third entry.
    /// </summary>
    private static readonly string[] SortOrderValues =
    {
        "bonus_hp_percent",
        "bonus_damage_percent",
        "feed_cost",
        "less_food_percent",
        "breed_time",
        "less_selection_time",
        "rare_selection",
        "rare_dragon_better_chance",
        "rate_bonus",
        "other_rate_bonus",
        "ignore_amplifier_debuff",
        "max_cash_bonus",
        "evolution_speed",
        "obstacle_speed",
        "essence_bonus",
        "chance_to_get_additional_essence",
        "double_essence_chance",
        "level_up"
    };

    public int GetSortIndex()
    {
        return SortOrderValues.FirstIndexOf(BonusSortValue);
    }
}
