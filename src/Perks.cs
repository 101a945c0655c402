/// <summary>
/// String keys matched against perk ids in PerksTableDefinition.PerkDefinitions. For example,
/// EvolutionCost looks up EVOLUTION_COST there and passes the same key to the dragon's
/// GetPerkCount.
/// </summary>
public class Perks
{
	public const string ESSENCE_BONUS = "essence_bonus";

	public const string RARE_ESSENCE = "rare_essence";

	public const string DOUBLE_ESSENCE_CHANCE = "double_essence_chance";

	public const string MAX_CASH_BONUS = "max_cash_bonus";

	public const string EVOLUTION_COST = "evolution_cost";

	public const string EVOLUTION_SPEED = "evolution_speed";

	public const string IGNORE_AMPLIFIER_DEBUFF = "ignore_amplifier_debuff";

	public const string LEVEL_UP = "level_up";

	public const string RATE_BONUS = "rate_bonus";

	public const string OTHER_RATE_BONUS = "other_rate_bonus";

	public const string FEED_COST = "feed_cost";

	public const string BREED_TIME = "breed_time";

	public const string OBSTACLE_SPEED = "obstacle_speed";

	public const string RARE_SELECTION = "rare_selection";
}
