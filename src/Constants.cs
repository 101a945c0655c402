using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fixed values shared by the client: which map objects may move, market categories, GUI colours
/// and label effects, and the patterns that error reports strip.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Alpha change per frame of fading icons.
    /// </summary>
    public const float FadeSpeed = 0.05f;

    public const string DEFAULT_TIME_RANGED_BUTTON_LAYOUT = "button_timer_layout";
    public const string DEFAULT_TIME_RANGED_BUTTON_BACKGROUND = "button_timer_background";

    /// <summary>
    /// Map objects of these categories or filters are never moved.
    /// </summary>
    public static readonly string[] IMMOVABLE_CATEGORIES = { global::MarketCategories.Islands };
    public static readonly string[] IMMOVABLE_FILTERS = { MarketCategoriesFilters.Obstacles };

    /// <summary>
    /// Buildings (by definition type) that stay on their archipelago: they move only in place.
    /// </summary>
    public static readonly HashSet<Type> IMMOVABLE_BUILDING_TYPES = new HashSet<Type>
    {
        typeof(NurseryDefinition),
        typeof(BreedingPlaceDefinition),
        typeof(EvolutionTempleDefinition),
        typeof(MagicLabDefinition),
        typeof(ForgeDefinition),
        typeof(SmelteryDefinition),
        typeof(StorageDefinition),
        typeof(GuildHouseDefinition),
        typeof(DLFTrainingCenterDefinition)
    };

    public static readonly string[] NurseryTypes = { "nursery" };

    /// <summary>
    /// Market categories whose new items count toward the market button's badge.
    /// </summary>
    public static readonly string[] MarketCategories =
    {
        global::MarketCategories.Dragons,
        global::MarketCategories.Habitats,
        global::MarketCategories.Buildings,
        global::MarketCategories.Decor,
        global::MarketCategories.Islands
    };

    /// <summary>
    /// Parts of error texts that differ between occurrences (addresses, numbers); each match is
    /// replaced so equal errors group together.
    /// </summary>
    public static readonly string[] REGEXES =
    {
        @"0x[0-9a-fA-F]+",
        @"\d+"
    };

    public static readonly Color PreviewBattleBackgroundColor = new Color(0.12f, 0.14f, 0.2f, 1f);
    public static readonly Color UniqueTypeNameColor = new Color(1f, 0.6f, 0.1f, 1f);
    public static readonly Color RareTypeNameColor = new Color(0.4f, 0.7f, 1f, 1f);

    public static class Styles
    {
        public static class Colors
        {
            public static readonly Color PositiveMessageColor = new Color(0.2f, 0.75f, 0.2f, 1f);
            public static readonly Color NegativeMessageColor = new Color(0.85f, 0.2f, 0.2f, 1f);
            public static readonly Color DefaultTimeRangedTimerTextColor = Color.white;
            public static readonly Color CrossPromoTimerTextColor = new Color(1f, 0.9f, 0.4f, 1f);
            public static readonly Color ScrollDefaultColor = Color.white;
        }

        public static class LabelEffects
        {
            public static readonly UILabel.Effect DefaultTimeRangedTimerTextEffect = UILabel.Effect.Outline;
            public static readonly UILabel.Effect CrossPromoTimerTextEffect = UILabel.Effect.Shadow;
        }
    }
}
