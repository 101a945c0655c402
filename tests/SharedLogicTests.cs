/*
 * Tests the shared game rules by building one Context per test over a stub environment, loading
 * the definitions and the server's saved player state, then running actions by name and reading
 * the resulting storage by dotted path. Run stamps each action with the next command id and a
 * clock one second later, so every command follows the saved last command in both id and time.
 * When an action is refused, Run hands its id back. The helpers GrownDragon and Build chain buy,
 * tick, click and hatch steps, reading the new item ids from map.options.last_item_id after each
 * purchase. The client test near the end instead wires the container and reaches the same rules
 * through the controller and the view models.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The shared rules (src/mimevel) as the client drives them: Context.init(defs, group), the server's
/// player state through handle_server_response, then the actions by name.
/// </summary>
public class SharedLogicTests
{
	/// <summary>
	/// Stub host for the rules. It holds a clock that the tests read and move, an "env" value that
	/// decides whether cheats run, and lists of the services used or created, which the tests
	/// inspect. Every other callback does nothing.
	/// </summary>
	internal sealed class Environment : SharedLogic.IEnvironment
	{
		/// <summary>
		/// Starting clock in milliseconds. The constructor overwrites it with the saved last
		/// command time plus 1000 before any action runs.
		/// </summary>
		public double Now = 1765620000000;
		/// <summary>
		/// "development" lets the cheat actions apply.
		/// CheatsGiveResourcesLevelsAndItemsInDevelopmentOnly switches this to "production" to see
		/// them refused.
		/// </summary>
		public string Env = "development";
		/// <summary>
		/// Only the name "env" gets an answer; any other info name returns null.
		/// </summary>
		public object getInfo(string name) { return name == "env" ? Env : null; }
		public double getTime() { return Now; }
		/// <summary>
		/// The rules may move the clock themselves. This writes the same field that Run advances.
		/// </summary>
		public void setTime(double time) { Now = time; }
		public readonly List<string> Used = new List<string>();
		/// <summary>
		/// Service ids are recorded in call order. The gift-result test expects exactly two entries
		/// after two service results.
		/// </summary>
		public void useService(string service_id, object args) { Used.Add(service_id); }
		public readonly List<string> Services = new List<string>();
		public readonly List<object> ServiceArgs = new List<object>();
		/// <summary>
		/// Both lists are appended together, so the same index pairs a service id with its
		/// arguments. The league test relies on this when it finds league_team's arguments through
		/// LastIndexOf.
		/// </summary>
		public void createService(string service_id, object args) { Services.Add(service_id); ServiceArgs.Add(args); }
		public void log(string message) { }
		public void commit() { }
		public void rollback() { }
		public void trackEvent(string st1, string st2, string st3, string name, int value, object level, object data) { }
		public void createServerCommand(string name, string guild_id, object args) { }
	}

	/// <summary>
	/// xUnit constructs the class anew for each fact, so every test starts with a fresh clock,
	/// empty lists and a newly loaded state.
	/// </summary>
	readonly Environment _env = new Environment();
	readonly mimevel.core.Context _context;
	/// <summary>
	/// Id of the last accepted command. Run pre-increments it for each action.
	/// </summary>
	int _commandId;
	/// <summary>
	/// The map's item counter as saved, before the test adds anything. Tests predict new items as
	/// _lastItemId + 1, + 2 and so on, in purchase order.
	/// </summary>
	readonly int _lastItemId;

	public SharedLogicTests()
	{
		_context = new mimevel.core.Context(_env);
		_context.init(File.ReadAllText(Path.Combine(GameRun.Root, "Assets/Bundles/defs.json")), "1");
		// Wraps the saved gamedata in an otherwise empty object under "gamedata", the shape that
		// handle_server_response receives.
		object response = haxe.Json.parse("{}");
		haxe.root.Reflect.setField(response, "gamedata", haxe.Json.parse(File.ReadAllText(Path.Combine(GameRun.Root, "Assets/Server/gamedata.json"))));
		_context.handle_server_response(response);
		// Starts the clock one second after the saved last command. Because Run adds another
		// second, the first action is stamped two seconds after it and never falls behind.
		_env.Now = haxe.lang.Runtime.toDouble(Get("options.last_command_time")) + 1000;
		// Continues the command ids from the saved state: if the last saved id were 40, the first
		// action would carry 41.
		_commandId = haxe.lang.Runtime.toInt(Get("options.last_command_id"));
		_lastItemId = haxe.lang.Runtime.toInt(Get("map.options.last_item_id"));
	}

	/// <summary>
	/// Fails with the action name and the "code: message" text, so a refused step shows why it was
	/// refused.
	/// </summary>
	void Ok(string name, string json)
	{
		string error = Run(name, json);
		Assert.True(error == null, name + ": " + error);
	}

	/// <summary>
	/// Reads storage by dotted path, such as "map.dragons.7.armor_id".
	/// </summary>
	object Get(string path) { return _context.storage.getProperty(path, true); }

	double Number(string path) { return haxe.lang.Runtime.toDouble(Get(path)); }

	/// <summary>Runs an action; returns "error_code: message", or null when it was applied.</summary>
	string Run(string name, string json)
	{
		// Every action lands one second after the previous one. Tests add larger jumps on top of
		// this when timers must run out.
		_env.Now += 1000;
		object p = haxe.Json.parse(json);
		haxe.root.Reflect.setField(p, "command_id", ++_commandId);
		haxe.root.Reflect.setField(p, "time", _env.Now);
		// The execute result carries an error field; null there means the action was applied.
		object error = haxe.root.Reflect.field(_context.execute(name, p, null), "error");
		if (error == null)
			return null;
		// A refused action gives its id back, so the next action reuses it and the ids of applied
		// actions stay consecutive.
		--_commandId;
		return haxe.lang.Runtime.toString(haxe.root.Reflect.field(error, "error_code")) + ": " + haxe.lang.Runtime.toString(haxe.root.Reflect.field(error, "message"));
	}

	/// <summary>
	/// A purchase made after session_start must lower the gold balance.
	/// </summary>
	[Fact]
	public void BuyingABuildingTakesItsPriceAndPlacesIt()
	{
		Ok("session_start", "{\"archipelago_id\":\"archipelago_1\"}");
		double gold = Number("player.game_balance");
		Ok("buy", "{\"type_id\":\"habitat_fire\",\"coords\":{\"x\":0,\"y\":0},\"rotation\":0,\"archipelago_id\":\"archipelago_1\",\"buy_for_real_balance\":false}");
		Assert.True(Number("player.game_balance") < gold);
	}

	/// <summary>
	/// The second purchase on the same coordinates must be refused and leave the gold exactly as it
	/// was after the first.
	/// </summary>
	[Fact]
	public void ABuildingOverAnotherIsRefusedAndChangesNothing()
	{
		Ok("buy", "{\"type_id\":\"habitat_fire\",\"coords\":{\"x\":0,\"y\":0},\"rotation\":0,\"archipelago_id\":\"archipelago_1\",\"buy_for_real_balance\":false}");
		double gold = Number("player.game_balance");
		Assert.NotNull(Run("buy", "{\"type_id\":\"habitat_fire\",\"coords\":{\"x\":0,\"y\":0},\"rotation\":0,\"archipelago_id\":\"archipelago_1\",\"buy_for_real_balance\":false}"));
		Assert.Equal(gold, Number("player.game_balance"));
	}

	/// <summary>
	/// JSON fragment naming the home archipelago, which is spliced into most action parameters.
	/// </summary>
	const string Home = "\"archipelago_id\":\"archipelago_1\"";

	[Fact]
	public void AnEggBoughtHatchesIntoAHabitatAndTheDragonGrowsWhenFed()
	{
		Ok("session_start", "{" + Home + "}");
		Ok("buy", "{\"type_id\":\"habitat_fire\",\"coords\":{\"x\":0,\"y\":0},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}");
		Ok("buy", "{\"type_id\":\"basic_farm\",\"coords\":{\"x\":40,\"y\":0},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}");
		// Ids follow purchase order: the habitat is _lastItemId + 1, the farm + 2 and the egg + 3.
		Ok("buy_egg", "{\"type_id\":\"dragon_fire\"," + Home + ",\"nursery_id\":2}");
		// Moves the clock 61 seconds ahead so the habitat's build can be finished by the tick and
		// click that follow.
		_env.Now += 61000;
		Ok("tick", "{\"item_id\":" + (_lastItemId + 1) + "," + Home + "}");
		Ok("click", "{\"item_id\":" + (_lastItemId + 1) + "," + Home + "}");
		Ok("tick", "{\"item_id\":" + (_lastItemId + 3) + "," + Home + "}");
		// Hatching into the habitat keeps the egg's id, which is why feed addresses _lastItemId +
		// 3.
		Ok("hatch", "{\"item_id\":" + (_lastItemId + 3) + ",\"location_id\":" + (_lastItemId + 1) + ",\"name\":\"Ember\"," + Home + "}");
		double food = Number("player.food");
		Ok("feed", "{\"item_id\":" + (_lastItemId + 3) + "," + Home + "}");
		Assert.True(Number("player.food") < food);
	}

	[Fact]
	public void ACropPlantedOnAFarmIsPickedForFoodWhenGrown()
	{
		Ok("buy", "{\"type_id\":\"basic_farm\",\"coords\":{\"x\":40,\"y\":0},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}");
		// The farm is the first purchase here, so it is _lastItemId + 1. It is ticked before a
		// crop is planted.
		Ok("tick", "{\"item_id\":" + (_lastItemId + 1) + "," + Home + "}");
		Ok("plant_crop", "{\"farm_id\":" + (_lastItemId + 1) + ",\"type_id\":\"mushrooms\"," + Home + "}");
		double food = Number("player.food");
		// Two minutes pass so the mushrooms are grown when the farm is clicked, and the click then
		// adds food.
		_env.Now += 120000;
		Ok("click", "{\"item_id\":" + (_lastItemId + 1) + "," + Home + "}");
		Assert.True(Number("player.food") > food);
	}

	/// <summary>
	/// The newest item id. Read right after a purchase, it is that purchase's id.
	/// </summary>
	int LastItem() { return haxe.lang.Runtime.toInt(Get("map.options.last_item_id")); }

	/// <summary>Builds a habitat at x, hatches a dragon of the type into it and feeds it the given times.</summary>
	int GrownDragon(string habitat, string dragon, int x, int feeds = 12)
	{
		Ok("buy", "{\"type_id\":\"" + habitat + "\",\"coords\":{\"x\":" + x + ",\"y\":0},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}");
		int habitatId = LastItem();
		Ok("buy_egg", "{\"type_id\":\"" + dragon + "\"," + Home + ",\"nursery_id\":2}");
		int eggId = LastItem();
		// Jumps past the habitat's build time before ticking and clicking it, as in
		// AnEggBoughtHatchesIntoAHabitatAndTheDragonGrowsWhenFed.
		_env.Now += 61000;
		Ok("tick", "{\"item_id\":" + habitatId + "," + Home + "}");
		Ok("click", "{\"item_id\":" + habitatId + "," + Home + "}");
		Ok("tick", "{\"item_id\":" + eggId + "," + Home + "}");
		Ok("hatch", "{\"item_id\":" + eggId + ",\"location_id\":" + habitatId + ",\"name\":\"RA==\"," + Home + "}");
		for (int i = 0; i < feeds; i++)
			Ok("feed", "{\"item_id\":" + eggId + "," + Home + "}");
		return eggId;
	}

	[Fact]
	public void TwoGrownDragonsBreedAnEggInTheCave()
	{
		Ok("session_start", "{" + Home + "}");
		int fire = GrownDragon("habitat_fire", "dragon_fire", 0);
		int water = GrownDragon("habitat_water", "dragon_water", 32);
		// Build ticks and clicks the cave at once, without advancing the clock.
		int cave = Build("breeding_cave", 0, 48);
		Ok("breed", "{\"item_id\":" + cave + ",\"id_1\":" + fire + ",\"id_2\":" + water + "," + Home + "}");
		// 200 seconds pass before finish_breed.
		_env.Now += 200000;
		Ok("finish_breed", "{\"item_id\":" + cave + "," + Home + "}");
		// The bred egg is the item created right after the cave, so it takes id cave + 1 and
		// appears under map.dragons.
		Assert.Equal(cave + 1, LastItem());
		Assert.NotNull(Get("map.dragons." + LastItem()));
	}

	[Fact]
	public void YoungDragonsAreNotLetBreed()
	{
		// Both dragons are hatched with zero feeds.
		int fire = GrownDragon("habitat_fire", "dragon_fire", 0, 0);
		int water = GrownDragon("habitat_water", "dragon_water", 32, 0);
		int cave = Build("breeding_cave", 0, 48);
		// The refusal message must contain "too young". The fire dragon must also be left with no
		// activity set.
		Assert.Contains("too young", Run("breed", "{\"item_id\":" + cave + ",\"id_1\":" + fire + ",\"id_2\":" + water + "," + Home + "}"));
		Assert.False(_context.storage.has_property("map.dragons." + fire + ".activity"));
	}

	[Fact]
	public void AQuestIsAcceptedDoneByBuildingAndItsRewardCollected()
	{
		Ok("session_start", "{" + Home + "}");
		// session_start accepts the first-habitat quest, and buying a fire habitat completes it.
		Assert.NotNull(Get("quests.accepted.quest_first_habitat"));
		Ok("buy", "{\"type_id\":\"habitat_fire\",\"coords\":{\"x\":0,\"y\":0},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}");
		Assert.NotNull(Get("quests.completed.quest_first_habitat"));
		double gold = Number("player.game_balance");
		Ok("collect_quest_reward", "{\"quest_id\":\"quest_first_habitat\"," + Home + "}");
		// The reward is 50 gold. Collecting it a second time is refused.
		Assert.Equal(gold + 50, Number("player.game_balance"));
		Assert.NotNull(Run("collect_quest_reward", "{\"quest_id\":\"quest_first_habitat\"," + Home + "}"));
	}

	/// <summary>
	/// Buys a building at (x, y), then ticks and clicks it straight away. Returns its id, read from
	/// the item counter right after the purchase.
	/// </summary>
	int Build(string type, int x, int y)
	{
		Ok("buy", "{\"type_id\":\"" + type + "\",\"coords\":{\"x\":" + x + ",\"y\":" + y + "},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}");
		int id = LastItem();
		Ok("tick", "{\"item_id\":" + id + "," + Home + "}");
		Ok("click", "{\"item_id\":" + id + "," + Home + "}");
		return id;
	}

	[Fact]
	public void AnArmorCraftedInTheForgeIsWornAndTakenOff()
	{
		Ok("session_start", "{" + Home + "}");
		int dragon = GrownDragon("habitat_fire", "dragon_fire", 0);
		int forge = Build("forge", 0, 48);
		double gold = Number("player.game_balance");
		Ok("start_craft", "{\"forge_id\":" + forge + ",\"item_type\":\"armor\",\"type_id\":\"armor_fire_1\",\"buy_for_real_balance\":false," + Home + "}");
		// Starting the craft of armor_fire_1 costs 100 gold at once.
		Assert.Equal(gold - 100, Number("player.game_balance"));
		_env.Now += 61000;
		Ok("tick", "{\"item_id\":" + forge + "," + Home + "}");
		Ok("click", "{\"item_id\":" + forge + "," + Home + "}");
		// The crafted armor's id comes from the forge storage's own counter, not from the map's
		// item counter.
		int armor = haxe.lang.Runtime.toInt(Get("forge_storage.last_item_id"));
		Ok("wear_armor", "{\"dragon_id\":" + dragon + ",\"armor_id\":" + armor + "," + Home + "}");
		Assert.Equal(armor, haxe.lang.Runtime.toInt(Get("map.dragons." + dragon + ".armor_id")));
		Ok("unwear_armor", "{\"dragon_id\":" + dragon + "," + Home + "}");
		// Taking the armor off removes armor_id from the dragon entirely; it is not left set to
		// some value.
		Assert.False(_context.storage.has_property("map.dragons." + dragon + ".armor_id"));
		Ok("cheat_craft_item", "{\"item_type\":\"armor\",\"type_id\":\"armor_water_1\"," + Home + "}");
		// The cheat-crafted armor_water_1 is the next forge item, armor + 1. Wearing it on this
		// fire dragon must be refused.
		Assert.NotNull(Run("wear_armor", "{\"dragon_id\":" + dragon + ",\"armor_id\":" + (armor + 1) + "," + Home + "}"));
	}

	[Fact]
	public void ADragonEvolvesInTheTempleOnceItsCostIsPaid()
	{
		Ok("session_start", "{" + Home + "}");
		int dragon = GrownDragon("habitat_fire", "dragon_fire", 0, 0);
		int temple = Build("evolution_temple", 0, 48);
		string evolve = "{\"item_id\":" + temple + ",\"dragon_id\":" + dragon + "," + Home + "}";
		// Without the resources, the evolution is refused. The cheats below then supply 1000 gold
		// and 10 fire essence.
		Assert.NotNull(Run("start_dragon_evolution", evolve));
		Ok("cheat_give_resource", "{\"name\":\"gold\",\"amount\":1000," + Home + "}");
		Ok("cheat_give_resource", "{\"name\":\"fire_essence\",\"amount\":10," + Home + "}");
		double gold = Number("player.game_balance");
		Ok("start_dragon_evolution", evolve);
		// The evolution costs 1000 gold. Once 61 seconds pass, a tick and click complete it: the
		// counter becomes 1 and the activity is cleared.
		Assert.Equal(gold - 1000, Number("player.game_balance"));
		_env.Now += 61000;
		Ok("tick", "{\"item_id\":" + temple + "," + Home + "}");
		Ok("click", "{\"item_id\":" + temple + "," + Home + "}");
		Assert.Equal(1, haxe.lang.Runtime.toInt(Get("map.dragons." + dragon + ".evolution_counter")));
		Assert.False(_context.storage.has_property("map.dragons." + dragon + ".activity"));
	}

	[Fact]
	public void TheDailyRewardIsGivenOnceADay()
	{
		Ok("session_start", "{" + Home + "}");
		// The month's rewards must be initialized before one can be taken. A second claim on the
		// same clock day is refused.
		Ok("InitMonthDailyRewardsCommand", "{" + Home + "}");
		double gold = Number("player.game_balance");
		Ok("GetMonthDailyRewardCommand", "{" + Home + "}");
		Assert.True(Number("player.game_balance") > gold);
		Assert.NotNull(Run("GetMonthDailyRewardCommand", "{" + Home + "}"));
	}

	[Fact]
	public void AFreeGiftGoesToAFriendOnceADayAndAnotherIsPaidFor()
	{
		Ok("session_start", "{" + Home + "}");
		// The gift JSON is left open so each call can append its for_real value.
		string gift = "{\"user_id\":\"friend_1\",\"gift_id\":\"gift_gold\",\"for_wish\":false," + Home + ",\"for_real\":";
		Ok("send_gift", gift + "false}");
		// A free gift creates a "gift" service. A second free gift to the same friend is refused.
		Assert.Contains("gift", _env.Services);
		Assert.NotNull(Run("send_gift", gift + "false}"));
		double real = Number("player.real_balance");
		Ok("send_gift", gift + "true}");
		// A gift paid with real balance costs 5.
		Assert.Equal(real - 5, Number("player.real_balance"));
	}

	[Fact]
	public void ALeagueBattleIsFoughtToItsEnd()
	{
		Ok("session_start", "{" + Home + "}");
		int dragon = GrownDragon("habitat_fire", "dragon_fire", 0);
		// With no team picked yet, a session start proposes its fighters highest level first: the level-6 one before the two of level 4.
		Ok("cheat_give_resource", "{\"name\":\"food\",\"amount\":1000," + Home + "}");
		// A second fire dragon fed 20 times raises the top feed counter above the first dragon's
		// 12.
		GrownDragon("habitat_fire", "dragon_fire", 32, 20);
		Ok("session_start", "{" + Home + "}");
		// Reads the team argument from the last league_team service created, which is the one from
		// the second session_start.
		var team = (haxe.root.Array<object>)haxe.root.Reflect.field(_env.ServiceArgs[_env.Services.LastIndexOf("league_team")], "team");
		Assert.Equal(new[] { 20.0, 12.0, 12.0 }, new[] { team[0], team[1], team[2] }.Select(d => haxe.lang.Runtime.toDouble(haxe.root.Reflect.field(d, "feed_counter"))));
		// The team chosen for the battle is only the first dragon.
		Ok("DLFUpdateDragonTeam", "{\"selectedDragons\":[" + dragon + "]," + Home + "}");
		double energy = Number("player.energy");
		// Starting the battle spends energy.
		Ok("DLFStartBattle", "{\"field_type\":\"air\",\"battle_type\":\"custom_battle\",\"enemy_ids\":[\"enemy_1\"]," + Home + "}");
		Assert.True(Number("player.energy") < energy);
		// Plays skill 1 for up to 50 turns while the league battle's status is 1. The test then
		// expects status 3.
		for (int turn = 0; turn < 50 && Number("player.battles.battleLeague.status") == 1; turn++)
			Ok("DLFTurnAction", "{\"battle_type\":\"custom_battle\",\"command_state\":2,\"skill_id\":\"1\",\"new_dragonId\":\"\"," + Home + "}");
		Assert.Equal(3, Number("player.battles.battleLeague.status"));
		Ok("DLFEndBattle", "{\"battle_type\":\"custom_battle\"," + Home + "}");
		// After the battle ends, the enemy's status becomes 2.
		Assert.Equal(2, Number("player.league.enemies.enemy_1.status"));
	}

	[Fact]
	public void AFinishedLeagueStageIsSharedOnceEvenWithNoSharingSettings()
	{
		// The defs hold no sharing settings for the league: the post is made all the same, without a reward.
		string share = "{\"stream_type\":\"complete_league\",\"action_id\":\"1\",\"network_id\":1,\"target_id\":\"me\",\"user_hybrid_id\":\"me\"}";
		Ok("share", share);
		Ok("share", share);
		// Both share calls succeed, but only one "sharing" service is created. The share is
		// recorded under the stream type and action id.
		Assert.Single(_env.Services, "sharing");
		Assert.Equal(1, Number("options.sharing.complete_league.1"));
	}

	[Fact]
	public void CheatsGiveResourcesLevelsAndItemsInDevelopmentOnly()
	{
		Ok("cheat_give_resource", "{\"name\":\"food\",\"amount\":100," + Home + "}");
		// 600 is the saved food plus the 100 given.
		Assert.Equal(600, Number("player.food"));
		Ok("cheat_set_level", "{\"level\":3," + Home + "}");
		Assert.Equal(3, Number("player.level"));
		Ok("cheat_give_item", "{\"type_id\":\"habitat_water\"," + Home + "}");
		Ok("cheat_remove_obstacles", "{\"items_type\":\"all\"," + Home + "}");
		// Removing all obstacles deletes map item 3.
		Assert.False(_context.storage.has_property("map.items.3"));
		Ok("buy", "{\"type_id\":\"forge\",\"coords\":{\"x\":0,\"y\":0},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}");
		Ok("cheat_craft_item", "{\"item_type\":\"armor\",\"type_id\":\"armor_water_1\"," + Home + "}");
		// The first item in the forge storage is the cheat-crafted armor, stored under key 1.
		Assert.Equal("armor_water_1", haxe.lang.Runtime.toString(Get("forge_storage.items.1.type_id")));
		// cheat_inject calls fail_quest on the quest module, which moves the quest into
		// quests.failed.
		Ok("cheat_inject", "{\"path\":\"quest\",\"method\":\"fail_quest\",\"params\":[\"quest_clean_tree\"]," + Home + "}");
		Assert.NotNull(Get("quests.failed.quest_clean_tree"));
		// Once env reads "production", the same cheat is refused and food stays at 600.
		_env.Env = "production";
		Assert.NotNull(Run("cheat_give_resource", "{\"name\":\"food\",\"amount\":100," + Home + "}"));
		Assert.Equal(600, Number("player.food"));
	}

	[Fact]
	public void AGiftFromAFriendArrivesAsAServiceResultUnlessExpired()
	{
		// The gift result JSON is left open so the second call can add an expires_date.
		string result = "{\"operation_id\":1,\"error\":false,\"client_params\":\"{}\",\"service_id\":\"gift\"," + Home + ",\"result\":{\"type_id\":\"gift_gold\",\"user_id\":\"friend_1\"";
		double gold = Number("player.game_balance");
		Ok("use_service_result", result + "}}");
		// A friend's gold gift adds 100.
		Assert.Equal(gold + 100, Number("player.game_balance"));
		// An expires_date far behind the test clock adds nothing. The service is still recorded as
		// used, as the two "gift" entries show.
		Ok("use_service_result", result + ",\"expires_date\":1000}}");
		Assert.Equal(gold + 100, Number("player.game_balance"));
		Assert.Equal(new[] { "gift", "gift" }, _env.Used);
	}

	[Fact]
	public void ClientActionsRunThroughTheLoaderIntoTheModelsAndTheBatch()
	{
		// The container's configuration reads the project root from this variable.
		System.Environment.SetEnvironmentVariable("UNITY_PROJECT_ROOT", GameRun.Root);
		var container = new Container();
		Assets.Scripts.Infrastracture.ContainerConfiguration.Configure(container);
		var loader = container.Use<ISharedLogicLoader>();
		loader.Load();
		var controller = container.Use<ISharedController>();
		controller.CreateContextAndEnv();
		loader.GetDefinitions();
		var data = container.Use<IDataCenter>();
		container.Use<ISocialManager>();
		var statuses = new List<string>();
		// Collects every status text the game data loader reports. The test later checks that the
		// last one names batch 2.
		container.Use<IGameDataLoader>().StatusChanged += statuses.Add;
		object response = haxe.Json.parse("{}");
		haxe.root.Reflect.setField(response, "gamedata", haxe.Json.parse(File.ReadAllText(Path.Combine(GameRun.Root, "Assets/Server/gamedata.json"))));
		// This month's daily rewards (from 1 December), taken up to the 26th; the next is due today.
		string dailyReward = "{\"type\":\"SimpleResource\",\"def_name\":\"game_balance\",\"def_type\":\"SimpleResource\",\"count\":100}";
		// Replaces the saved daily-reward state with 31 identical 100-gold rewards and
		// current_step 25.
		haxe.root.Reflect.setField(haxe.root.Reflect.field(haxe.root.Reflect.field(response, "gamedata"), "player"), "month_daily_reward", haxe.Json.parse(
			"{\"init_time\":1764547200000,\"last_reward_day\":12,\"current_step\":25,\"rewards\":[" + string.Join(",", Enumerable.Repeat(dailyReward, 31)) + "]}"));
		// Both the client clock and the loader's environment start from the test clock, so the
		// first action is not stamped behind the state.
		container.Use<ITimeProvider>().SyncTime(_env.Now);
		loader.GetEnvironment().SyncTime(_env.Now);
		((SharedController)controller).UnconditionalDataSetToState(new HaxeFactory().CreateValue(response));

		Assert.True(controller.OnAction("buy", new Dictionary<string, object> { { "type_id", "habitat_fire" },
			{ "coords", new Dictionary<string, object> { { "x", 0 }, { "y", 0 } } }, { "rotation", 0 }, { "buy_for_real_balance", false } }));
		// The fire habitat leaves the client's player model at 900 gold.
		Assert.Equal(900, data.PlayerModel.GameBalance);
		// The clock read right after a sync to the last command's time is not behind it (else OnAction reloads: time hack).
		var clock = container.Use<ITimeProvider>();
		// The clock is resynced 100 times to the last command's time and must report a valid time
		// on every pass.
		for (int i = 0; i < 100; i++)
		{
			clock.SyncTime(controller.LastCommandTime);
			Assert.True(clock.IsValidTime);
		}
		Assert.True(controller.OnAction("send_gift", new Dictionary<string, object> { { "user_id", new Guilds.Models.UserId("friend_1") },
			{ "gift_id", "gift_gold" }, { "for_real", false }, { "for_wish", false } }));
		// The gift action must have gone out in the second batch.
		Assert.StartsWith("Batch 2/", statuses[statuses.Count - 1]);
		// The achievements dialog's rewards tab is open while the 26th reward is taken: the list grows to the next day's cell.
		var dialog = container.Use<IViewModelFactory>().CreateViewModel<DialogAchievementsViewModel>();
		dialog.CreateDailyRewards();
		// With 25 rewards taken, the list shows 26 cells. Taking one more makes step 26, grows the
		// list to 27, and makes the new last cell the current reward.
		Assert.Equal(26, dialog.Rewards.Count);
		clock.SyncTime(controller.LastCommandTime);
		Assert.True(controller.OnAction("GetMonthDailyRewardCommand", new Dictionary<string, object>()));
		Assert.Equal(26, data.PlayerModel.MonthDailyRewardModel.CurrentStep);
		Assert.Equal(27, dialog.Rewards.Count);
		Assert.Same(dialog.Rewards[26], dialog.CurrentRewardViewModel);
	}

	[Fact]
	public void ATournamentBattleAgainstAnEnemyTheServerSentCountsAVictory()
	{
		Ok("session_start", "{" + Home + "}");
		int dragon = GrownDragon("habitat_fire", "dragon_fire", 0);
		Ok("DLFUpdateDragonTeam", "{\"selectedDragons\":[" + dragon + "]," + Home + "}");
		Ok("DLFUpdateTournamentCommand", "{" + Home + "}");
		// Updating the tournament makes its state ACTIVE.
		Assert.Equal("ACTIVE", haxe.lang.Runtime.toString(Get("player.tournament.model.tournament_state")));
		// The server's tournament result supplies the rival's team, one water dragon, which the
		// battle then fights.
		Ok("use_service_result", "{\"operation_id\":1,\"error\":false,\"client_params\":\"{}\",\"service_id\":\"tournament\"," + Home + ",\"result\":{\"rank\":5,\"users\":{\"rival\":" +
			"{\"filter\":\"rival\",\"level\":2,\"battle_points\":0,\"team_power\":10,\"team\":[{\"type_id\":\"dragon_water\",\"name\":\"V2F2ZQ==\",\"feed_counter\":1,\"victory_count\":0,\"selected_skill_ids\":[2]}]}}}}");
		Ok("DLFStartBattle", "{\"field_type\":\"air\",\"battle_type\":\"tournament_battle_simple\",\"enemy_ids\":[\"rival\"]," + Home + "}");
		// Same turn loop as the league test, but reading the tournament battle's status.
		for (int turn = 0; turn < 50 && Number("player.battles.battleTournament.status") == 1; turn++)
			Ok("DLFTurnAction", "{\"battle_type\":\"tournament_battle_simple\",\"command_state\":2,\"skill_id\":\"1\",\"new_dragonId\":\"\"," + Home + "}");
		Assert.Equal(3, Number("player.battles.battleTournament.status"));
		Ok("DLFEndBattle", "{\"battle_type\":\"tournament_battle_simple\"," + Home + "}");
		// The victory counts once, and the rival's status becomes 2.
		Assert.Equal(1, Number("player.tournament.model.accumulated_victories"));
		Assert.Equal(2, Number("player.tournament.model.enemies.rival.status"));
	}

	[Fact]
	public void ADragonLearnsASkillInTheTrainingCenter()
	{
		Ok("session_start", "{" + Home + "}");
		int dragon = GrownDragon("habitat_fire", "dragon_fire", 0);
		int center = Build("dlf_training_center", 0, 48);
		double gold = Number("player.game_balance");
		// Training costs 100 gold when it starts.
		Ok("DLFInitiateDragonTraining", "{\"training_center_id\":" + center + ",\"learn_item_id\":3,\"replace_item_id\":1,\"dragon_id\":" + dragon + ",\"slot_id\":0,\"buy_for_real_cost\":false," + Home + "}");
		Assert.Equal(gold - 100, Number("player.game_balance"));
		// Finishing before the training time has passed is refused. An hour later, a tick lets it
		// finish.
		Assert.NotNull(Run("DLFFinishDragonTraining", "{\"training_center_id\":" + center + "," + Home + "}"));
		_env.Now += 3600000;
		Ok("tick", "{\"item_id\":" + center + "," + Home + "}");
		Ok("DLFFinishDragonTraining", "{\"training_center_id\":" + center + "," + Home + "}");
		// Slot 0, the slot_id chosen, now holds skill 3. The dragon's activity is cleared.
		object slot = ((haxe.root.Array)Get("map.dragons." + dragon + ".skill_slots"))[0];
		Assert.Equal(3, haxe.lang.Runtime.toInt(haxe.root.Reflect.field(slot, "skill_id")));
		Assert.False(_context.storage.has_property("map.dragons." + dragon + ".activity"));
	}
}
