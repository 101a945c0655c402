/*
 * Each test turns JSON text into the AJSValue that battle, tournament, energy and league models
 * read, and gives each model its own container. Whole objects go in through Parse, and later
 * changes come through HandleContextEvent as a path of segments plus a value. The tests then check
 * the model's properties, queues and events. The last battle check instead sends its change
 * through the container's dispatcher as a storage event, so the routing by dotted name is tested
 * too.
 */
using System.Collections.Generic;
using Xunit;

public class BattleModelsTests
{
	/// <summary>
	/// haxe.Json.parse builds the Haxe value, and HaxeFactory wraps it as the AJSValue that Parse
	/// and the context handlers read.
	/// </summary>
	private static AJSValue Json(string text)
	{
		return new HaxeFactory().CreateValue(haxe.Json.parse(text));
	}

	/// <summary>
	/// Only the context event dispatcher is registered. The Battles check below sends its storage
	/// event through this same registration.
	/// </summary>
	private static Container NewContainer()
	{
		var container = new Container();
		container.RegisterType<IContextEventDispatcher, ContextEventDispatcher>();
		return container;
	}

	[Fact]
	public void BattleLogRecordsQueueUntilThePlayerListensThenGoToIt()
	{
		var battle = new DLFBattleModel(NewContainer());
		// The battle starts with one log entry and no OnBattleLogChanged subscriber, so that entry
		// stays in the queue. Status 1 must map to BattleStatus.Active.
		battle.Parse(Json("{\"battle_type\":\"custom_battle\",\"cur_player_dragon_id\":\"me$1\",\"cur_enemy_dragon_id\":\"en$2\",\"status\":1," +
			"\"log\":[{\"type\":\"LOGINFO_INIT_BATTLE\",\"turn\":0,\"data\":{\"a\":1}}]}"));

		Assert.Equal("custom_battle", battle.BattleType);
		Assert.Equal("me$1", battle.mCurPlayerDragon);
		Assert.Equal(BattleStatus.Active, battle.BattleStatus);
		Assert.Single(battle.GetBattleLogQueue());

		string[] logPath = { "player", "battles", "battleLeague", "log" };
		// The full log array is sent again with one new entry, and the queue goes from 1 to 2. The
		// turn-0 entry it already holds is not queued a second time.
		battle.HandleContextEvent(logPath, Json("[{\"type\":\"LOGINFO_INIT_BATTLE\",\"turn\":0},{\"type\":\"ACTION\",\"turn\":1,\"data\":{}}]"));
		Assert.Equal(2, battle.GetBattleLogQueue().Count);

		var heard = new List<string>();
		// With a subscriber attached, the next full log (three entries) hands only the new
		// END_BATTLE record to the handler. The queue stays at 2, so nothing new is queued.
		battle.OnBattleLogChanged += record => heard.Add(record.Key);
		battle.HandleContextEvent(logPath, Json("[{\"type\":\"LOGINFO_INIT_BATTLE\",\"turn\":0},{\"type\":\"ACTION\",\"turn\":1},{\"type\":\"END_BATTLE\",\"turn\":2,\"data\":{\"battle_status\":3}}]"));
		Assert.Equal(new[] { "END_BATTLE" }, heard);
		Assert.Equal(2, battle.GetBattleLogQueue().Count);

		// Single fields change through their own paths. Status 3 must read as Victory, and the
		// last segment "7" becomes the key into super_skills_cooldown.
		battle.HandleContextEvent(new[] { "player", "battles", "battleLeague", "status" }, Json("3"));
		battle.HandleContextEvent(new[] { "player", "battles", "battleLeague", "cur_player_dragon_id" }, Json("\"me$4\""));
		battle.HandleContextEvent(new[] { "player", "battles", "battleLeague", "super_skills_cooldown", "7" }, Json("2"));
		Assert.Equal(BattleStatus.Victory, battle.BattleStatus);
		Assert.Equal("me$4", battle.mCurPlayerDragon);
		Assert.Equal(2, battle.super_skills_cooldown["7"].coolDown);

		// The league battle, then the tournament one: the league model still hears its log.
		var container = NewContainer();
		var battles = new Battles(container);
		// Each battle is parsed under its own path. The tournament battle, parsed second, must not
		// take the league log away from the league model.
		battles.Parse(new[] { "player", "battles", "battleLeague" }, Json("{\"battle_type\":\"custom_battle\",\"log\":[]}"));
		battles.Parse(new[] { "player", "battles", "battleTournament" }, Json("{\"battle_type\":\"tournament_battle_simple\",\"log\":[]}"));
		// The event is named by the dotted path of the league log, and exactly one entry must
		// reach the league model's queue.
		container.Use<IContextEventDispatcher>().DispatchStorageEvents(Json("[{\"name\":\"player.battles.battleLeague.log\",\"newValue\":[{\"type\":\"ACTION\",\"turn\":1}]}]"));
		Assert.Single(battles.BattleLeague.GetBattleLogQueue());
	}

	[Fact]
	public void TournamentRewardsAreFoundByThreshold()
	{
		var config = new DLFTournamentConfig();
		config.Parse(Json("{\"tournament_start_date_ms\":1000,\"tournament_duration_ms\":500,\"normal_attack_energy_cost\":2,\"rewards\":[" +
			"{\"id\":1,\"type\":\"BATTLE_POINTS\",\"required_count\":100},{\"id\":2,\"type\":\"BATTLE_POINTS\",\"required_count\":300}," +
			"{\"id\":3,\"type\":\"RATING_POINTS\",\"required_count\":3},{\"id\":4,\"type\":\"RATING_POINTS\",\"required_count\":10}]}"));

		// End date is start plus duration: 1000 + 500 = 1500.
		Assert.Equal(1500, config.EndDateMS);
		Assert.Equal(2, config.NormalAttackEnergyCost);
		// The next reward is the first with a required count above the given one. For 150 that is
		// id 2 (300), and at 300 none is left, so the result is null.
		Assert.Equal(2, config.GetNextReward(EDLFTournamentRewardType.BATTLE_POINTS, 150).Id);
		Assert.Null(config.GetNextReward(EDLFTournamentRewardType.BATTLE_POINTS, 300));
		// The maximum BATTLE_POINTS reward is id 2 (300), and the one before it is id 1.
		Assert.Equal(1, config.GetPreviousReward(config.GetMaxReward(EDLFTournamentRewardType.BATTLE_POINTS)).Id);
		Assert.Equal(3, config.GetRewardByMinCounter(EDLFTournamentRewardType.RATING_POINTS).Id);
		// A range runs from one above the previous threshold up to the reward's own threshold. So
		// 3 gives "1-3" (nothing below it) and 4 gives "4-10".
		Assert.Equal("1-3", config.GetRaitingPointsRange(3));
		Assert.Equal("4-10", config.GetRaitingPointsRange(4));
	}

	[Fact]
	public void TournamentTicksToTheEndOfItsState()
	{
		var tournament = new DLFTournament(NewContainer());
		tournament.Parse(Json("{\"config\":{\"tournament_start_date_ms\":1000,\"tournament_duration_ms\":500,\"rewards_recalc_duration_on_finish_ms\":100,\"rewards\":[]}," +
			"\"model\":{\"tournament_state\":\"WAITING\",\"battle_points\":0,\"deferredRewards\":[],\"delayedRewards\":[],\"enemies\":{}}}"));
		// In the WAITING state the tournament ticks toward its start date, 1000.
		Assert.True(tournament.IsTicking);
		Assert.Equal(1000, tournament.ExpiresDate);

		var started = 0;
		// The counter is hooked after Parse, so only starts caused by later events are counted.
		tournament.OnTickableStateStarted += t => started++;
		// ACTIVE moves the expiry to start plus duration (1500) and raises OnTickableStateStarted
		// once.
		tournament.HandleContextEvent(new[] { "player", "tournament", "model", "tournament_state" }, Json("\"ACTIVE\""));
		Assert.True(tournament.IsActive);
		Assert.Equal(1500, tournament.ExpiresDate);
		Assert.Equal(1, started);

		tournament.HandleContextEvent(new[] { "player", "tournament", "model", "battle_points" }, Json("40"));
		Assert.Equal(40, tournament.Model.BattlePoints);
	}

	[Fact]
	public void EnergyBelowItsMaximumStartsTicking()
	{
		var energy = new DLFEnergyModel(NewContainer());
		var values = new List<int>();
		var started = 0;
		energy.EnergyValueUpdated += values.Add;
		energy.OnTickableStateStarted += t => started++;

		// HandleContext takes the value first and the field name second. All three calls raise
		// EnergyValueUpdated, which gives 10, 10, 7.
		energy.HandleContext(Json("10"), "energy");
		energy.HandleContext(Json("10"), "max_energy");
		Assert.False(energy.IsTicking);
		// Energy 7 against a maximum of 10 starts ticking once, with 10 − 7 = 3 left to recover.
		// At 10 of 10 nothing ticked.
		energy.HandleContext(Json("7"), "energy");

		Assert.True(energy.IsTicking);
		Assert.Equal(1, started);
		Assert.Equal(3, energy.EnergyLeftToRecover);
		Assert.Equal(new[] { 10, 10, 7 }, values);
	}

	[Fact]
	public void LeagueStageChangeAndUpdateAreReported()
	{
		var league = new DLFLeagueModel(NewContainer());
		league.Parse(Json("{\"stage\":1,\"status\":1,\"start_time\":5}"));
		var stages = new List<int>();
		var updates = 0;
		// Only the new stage is recorded.
		league.StageChanged += (oldStage, newStage) => stages.Add(newStage);
		league.OnLeagueUpdated += () => updates++;

		league.HandleContextEvent(new[] { "player", "league", "stage" }, Json("2"));
		// Across the stage change and the time_stamp change, OnLeagueUpdated must fire exactly
		// once.
		league.HandleContextEvent(new[] { "player", "league", "time_stamp" }, Json("10"));

		Assert.Equal(2, league.Stage);
		Assert.Equal(new[] { 2 }, stages);
		Assert.Equal(1, updates);
		Assert.Empty(league.GetDefeated());
	}
}
