/*
 * Reads shared game-wide settings from a parsed JSON hash into properties when the object is
 * built. The constructor hands the hash to the base class and then to Parse, which fills every
 * property in one pass. The setters are private and only Parse calls them, so the values stay
 * fixed afterwards. Most keys are optional and fall back to built-in defaults, a few are read
 * without a presence check, and collections stay null when their key is absent.
 */
using System.Collections.Generic;
using System.Linq;

public class DLFCommonDefinition : BaseDefinition
{
	private const string BATTLE_CONFIG_ENABLED = "battle_config_enabled";
	private const string LEAGUE_REWARDS_NAME = "league_rewards";
	private const string LEAGUE_DURATION_NAME = "league_duration";

	/// <summary>
	/// Public because they also serve as the keys inside LeagueRewards; RESOURCE_NAME and
	/// WAR_ESSENCE_NAME hold the same text.
	/// </summary>
	public const string EXP_NAME = "exp";
	public const string ORE_RESOURCE_NAME = "mithril_ore";
	public const string REAL_CURRENCY_NAME = "real_balance";
	public const string GAME_CURRENCE_NAME = "game_balance";
	public const string WAR_ESSENCE_NAME = "war_essence";
	public const string RESOURCE_NAME = "war_essence";
	public const string SHOW_BATTLE_ICON_NAME = "show_battle_icon";
	public const string ARMOR_MERGE_ENABLED = "armor_merge_enabled";
	private const string DRAGON_LEVEL_REQUIRE_NAME = "dragon_level_require";
	private const string DRAGON_TRAINING_LEVEL_REQUIRE_NAME = "dragon_level_for_training_require";
	private const string RARE_DRAGON_LEVEL_ADD_SLOT_REQUIRE_NAME = "up_slot_rare_dragon_level_require";
	private const string UP_SLOT_RARE_DRAGON_REQUIRE = "up_slot_rare_dragon_require";
	private const string MAX_BATTLE_TEAM_SIZE_NAME = "max_battle_team_size";
	private const string BASE_ENERGY_REGEN_NAME = "base_energy_regen";
	private const string ENERGY_REGEN_DURATION_NAME = "energy_regen_duration";
	private const string ENERGY_RECOVERY_COST_NAME = "energy_recovery_cost";
	private const string MAX_SKILL_LEVEL_NAME = "max_skill_level";
	private const string SKILLS_PRIORITY_ORDER_NAME = "skills_priority_order";
	private const string SKILLS_SUBLEVELS_NAME = "skills_sublevels";
	private const string TURN_TIME_BEFORE_TIMER = "turn_timer_before_timer";
	private const string TURN_TIME = "turn_time";
	private const string FAKE_BATTLE_ENERGY_COST = "fake_battle_energy_cost";
	private const string LEAGUE_BATTLE_ENERGY_COST = "league_battle_energy_cost";
	private const string LEAGUE_REWARD_STAGE_COEEF = "league_reward_stage_coeef";
	private const string LEAGUE_REWARD_BASE = "league_reward_base";
	private const string LEAGUE_REWARD_GAME_BALANCE_MAX_STAGE = "league_reward_game_balance_max_stage";
	private const string LEAGUE_REWARD_GAME_BALANCE_MULTIPLIER = "league_reward_game_balance_multiplier";
	private const string LEAGUE_REWARD_GAME_BALANCE_MAX_AMOUNT = "league_reward_game_balance_max_amount";

	public DLFCommonDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
	{
		// Runs after the base constructor has finished, so Parse can use inherited members such as
		// _defGenerator.
		Parse(hash);
	}

	/// <summary>
	/// Null when the hash has no league_rewards; otherwise holds only the reward kinds present in
	/// it.
	/// </summary>
	public Dictionary<string, int> LeagueRewards { get; private set; }
	public int LeagueDuration { get; private set; }
	public int DragonLevelForBattleRequire { get; private set; }
	public int DragonLevelForTrainingRequire { get; private set; }
	public int MaxBattleTeamSize { get; private set; }
	public int MaxSkillLevel { get; private set; }
	public int FakeBattleEnergyCost { get; private set; }
	public int LeagueBattleEnergyCost { get; private set; }
	public int LeagueRewardStageCoeef { get; private set; }
	public CostDefinition LeagueRewardBase { get; private set; }
	public int LeagueRewardGameBalanceMaxStage { get; private set; }
	public int LeagueRewardGameBalanceMultiplier { get; private set; }
	public int LeagueRewardGameBalanceMacAmount { get; private set; }

	public int BaseEnergyRegen { get; private set; }
	public int EnergyRegenDuration { get; private set; }
	/// <summary>
	/// EnergyRecoveryCost, SkillsElementsOrder and SkillsSublevels keep the array order from the
	/// hash and stay null when their key is missing, so callers must check before indexing.
	/// </summary>
	public List<int> EnergyRecoveryCost { get; private set; }
	public bool ShowBattleIcon { get; private set; }
	public bool ArmorMergeEnabled { get; private set; }
	public List<int> SkillsElementsOrder { get; private set; }
	public List<int> SkillsSublevels { get; private set; }
	public Dictionary<Rarity, int> BasePower { get; private set; }
	public int TurnTimeBeforeTimer { get; private set; }
	public int TurnTime { get; private set; }

	private void Parse(AJSValue hash)
	{
		// Each reward kind is added only if present, and the four keys are distinct constants, so
		// Add never meets a duplicate key.
		if (hash.HasProperty(LEAGUE_REWARDS_NAME))
		{
			LeagueRewards = new Dictionary<string, int>();
			AJSValue leagueRewardJSON = hash[LEAGUE_REWARDS_NAME];
			if (leagueRewardJSON.HasProperty(EXP_NAME)) {
				LeagueRewards.Add(EXP_NAME, leagueRewardJSON[EXP_NAME].AsInt);
			}
			if (leagueRewardJSON.HasProperty(REAL_CURRENCY_NAME)) {
				LeagueRewards.Add(REAL_CURRENCY_NAME, leagueRewardJSON[REAL_CURRENCY_NAME].AsInt);
			}
			if (leagueRewardJSON.HasProperty(GAME_CURRENCE_NAME)) {
				LeagueRewards.Add(GAME_CURRENCE_NAME, leagueRewardJSON[GAME_CURRENCE_NAME].AsInt);
			}
			// The war essence amount sits one level deeper, under essences, but is stored flat in
			// LeagueRewards beside the other kinds.
			if (leagueRewardJSON.HasProperty("essences"))
			{
				var essJson = leagueRewardJSON["essences"];
				if (essJson.HasProperty(WAR_ESSENCE_NAME)) {
					LeagueRewards.Add(WAR_ESSENCE_NAME, essJson[WAR_ESSENCE_NAME].AsInt);
				}
			}
		}
		// Read without a HasProperty check, unlike the optional keys below, so the hash must carry
		// it; the same holds for dragon_level_require, the league_reward values and base_power.
		ArmorMergeEnabled = hash[ARMOR_MERGE_ENABLED].AsBool;
		// Optional keys take a default when absent, e.g. with no league_duration the value is 48
		// and with no max_battle_team_size it is 3.
		ShowBattleIcon = hash.HasProperty(SHOW_BATTLE_ICON_NAME)? hash[SHOW_BATTLE_ICON_NAME].AsBool : false;
		FakeBattleEnergyCost = hash.HasProperty(FAKE_BATTLE_ENERGY_COST)? hash[FAKE_BATTLE_ENERGY_COST].AsInt : 0;
		LeagueBattleEnergyCost = hash.HasProperty(LEAGUE_BATTLE_ENERGY_COST)? hash[LEAGUE_BATTLE_ENERGY_COST].AsInt : 1;
		LeagueDuration = hash.HasProperty(LEAGUE_DURATION_NAME)? hash[LEAGUE_DURATION_NAME].AsInt : 48;
		DragonLevelForBattleRequire = hash[DRAGON_LEVEL_REQUIRE_NAME].AsInt;
		DragonLevelForTrainingRequire = hash.HasProperty(DRAGON_TRAINING_LEVEL_REQUIRE_NAME)? hash[DRAGON_TRAINING_LEVEL_REQUIRE_NAME].AsInt : 10;
		MaxBattleTeamSize = hash.HasProperty(MAX_BATTLE_TEAM_SIZE_NAME)? hash[MAX_BATTLE_TEAM_SIZE_NAME].AsInt : 3;
		BaseEnergyRegen = hash.HasProperty(BASE_ENERGY_REGEN_NAME)? hash[BASE_ENERGY_REGEN_NAME].AsInt : 22;
		EnergyRegenDuration = hash.HasProperty(ENERGY_REGEN_DURATION_NAME)? hash[ENERGY_REGEN_DURATION_NAME].AsInt : 2;
		if (hash.HasProperty(ENERGY_RECOVERY_COST_NAME))
		{
			// An array with no items still yields a list, just empty, unlike the null left when
			// the key is missing.
			EnergyRecoveryCost = new List<int>();
			foreach (var item in hash[ENERGY_RECOVERY_COST_NAME].ToList())
				EnergyRecoveryCost.Add(item.AsInt);
		}
		MaxSkillLevel = hash.HasProperty(MAX_SKILL_LEVEL_NAME) ? hash[MAX_SKILL_LEVEL_NAME].AsInt : 3;
		if (hash.HasProperty(SKILLS_PRIORITY_ORDER_NAME))
		{
			SkillsElementsOrder = new List<int>();
			foreach (var item in hash[SKILLS_PRIORITY_ORDER_NAME].ToList())
				SkillsElementsOrder.Add(item.AsInt);
		}
		TurnTimeBeforeTimer = hash.HasProperty(TURN_TIME_BEFORE_TIMER) ? hash[TURN_TIME_BEFORE_TIMER].AsInt : 60;
		TurnTime = hash.HasProperty(TURN_TIME) ? hash[TURN_TIME].AsInt : 31;

		if (hash.HasProperty(SKILLS_SUBLEVELS_NAME))
		{
			SkillsSublevels = new List<int>();
			foreach (var item in hash[SKILLS_SUBLEVELS_NAME].ToList())
				SkillsSublevels.Add(item.AsInt);
		}

		LeagueRewardStageCoeef = hash[LEAGUE_REWARD_STAGE_COEEF].AsInt;
		// The reward base is built directly as a nested definition, with the key name as its type
		// id and the shared generator.
		LeagueRewardBase = new CostDefinition(LEAGUE_REWARD_BASE, hash[LEAGUE_REWARD_BASE], _defGenerator);

		LeagueRewardGameBalanceMaxStage = hash[LEAGUE_REWARD_GAME_BALANCE_MAX_STAGE].AsInt;
		LeagueRewardGameBalanceMultiplier = hash[LEAGUE_REWARD_GAME_BALANCE_MULTIPLIER].AsInt;
		LeagueRewardGameBalanceMacAmount = hash[LEAGUE_REWARD_GAME_BALANCE_MAX_AMOUNT].AsInt;

		// Indexer assignment rather than Add: if two property names map to the same Rarity, the
		// later one overwrites the earlier without throwing.
		BasePower = new Dictionary<Rarity, int>();
		AJSValue powerNames = hash["base_power"];
		foreach (string name in powerNames.GetPropertyNames())
		{
			BasePower[RarityTools.FromString(name)] = powerNames[name].AsInt;
		}
	}
}
