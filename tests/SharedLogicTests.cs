using System.IO;
using Xunit;

/// <summary>
/// The shared rules (src/mimevel) as the client drives them: Context.init(defs, group), the server's
/// player state through handle_server_response, then the actions by name.
/// </summary>
public class SharedLogicTests
{
	sealed class Environment : SharedLogic.IEnvironment
	{
		public double Now = 1765620000000;
		public object getInfo(string name) { return name == "env" ? "development" : null; }
		public double getTime() { return Now; }
		public void setTime(double time) { Now = time; }
		public void useService(string service_id, object args) { }
		public void createService(string service_id, object args) { }
		public void log(string message) { }
		public void commit() { }
		public void rollback() { }
		public void trackEvent(string st1, string st2, string st3, string name, int value, object level, object data) { }
		public void createServerCommand(string name, string guild_id, object args) { }
	}

	readonly Environment _env = new Environment();
	readonly mimevel.core.Context _context;
	int _commandId;
	readonly int _lastItemId;

	public SharedLogicTests()
	{
		_context = new mimevel.core.Context(_env);
		_context.init(File.ReadAllText(Path.Combine(GameRun.Root, "Assets/Bundles/defs.json")), "1");
		object response = haxe.Json.parse("{}");
		haxe.root.Reflect.setField(response, "gamedata", haxe.Json.parse(File.ReadAllText(Path.Combine(GameRun.Root, "Assets/Server/gamedata.json"))));
		_context.handle_server_response(response);
		_env.Now = haxe.lang.Runtime.toDouble(Get("options.last_command_time")) + 1000;
		_commandId = haxe.lang.Runtime.toInt(Get("options.last_command_id"));
		_lastItemId = haxe.lang.Runtime.toInt(Get("map.options.last_item_id"));
	}

	object Get(string path) { return _context.storage.getProperty(path, true); }

	double Number(string path) { return haxe.lang.Runtime.toDouble(Get(path)); }

	/// <summary>Runs an action; returns "error_code: message", or null when it was applied.</summary>
	string Run(string name, string json)
	{
		_env.Now += 1000;
		object p = haxe.Json.parse(json);
		haxe.root.Reflect.setField(p, "command_id", ++_commandId);
		haxe.root.Reflect.setField(p, "time", _env.Now);
		object error = haxe.root.Reflect.field(_context.execute(name, p, null), "error");
		if (error == null)
			return null;
		--_commandId;
		return haxe.lang.Runtime.toString(haxe.root.Reflect.field(error, "error_code")) + ": " + haxe.lang.Runtime.toString(haxe.root.Reflect.field(error, "message"));
	}

	[Fact]
	public void BuyingABuildingTakesItsPriceAndPlacesIt()
	{
		Assert.Null(Run("session_start", "{\"archipelago_id\":\"archipelago_1\"}"));
		double gold = Number("player.game_balance");
		Assert.Null(Run("buy", "{\"type_id\":\"habitat_fire\",\"coords\":{\"x\":0,\"y\":0},\"rotation\":0,\"archipelago_id\":\"archipelago_1\",\"buy_for_real_balance\":false}"));
		Assert.True(Number("player.game_balance") < gold);
	}

	[Fact]
	public void ABuildingOverAnotherIsRefusedAndChangesNothing()
	{
		Assert.Null(Run("buy", "{\"type_id\":\"habitat_fire\",\"coords\":{\"x\":0,\"y\":0},\"rotation\":0,\"archipelago_id\":\"archipelago_1\",\"buy_for_real_balance\":false}"));
		double gold = Number("player.game_balance");
		Assert.NotNull(Run("buy", "{\"type_id\":\"habitat_fire\",\"coords\":{\"x\":0,\"y\":0},\"rotation\":0,\"archipelago_id\":\"archipelago_1\",\"buy_for_real_balance\":false}"));
		Assert.Equal(gold, Number("player.game_balance"));
	}

	const string Home = "\"archipelago_id\":\"archipelago_1\"";

	[Fact]
	public void AnEggBoughtHatchesIntoAHabitatAndTheDragonGrowsWhenFed()
	{
		Assert.Null(Run("session_start", "{" + Home + "}"));
		Assert.Null(Run("buy", "{\"type_id\":\"habitat_fire\",\"coords\":{\"x\":0,\"y\":0},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}"));
		Assert.Null(Run("buy", "{\"type_id\":\"basic_farm\",\"coords\":{\"x\":40,\"y\":0},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}"));
		Assert.Null(Run("buy_egg", "{\"type_id\":\"dragon_fire\"," + Home + ",\"nursery_id\":2}"));
		_env.Now += 61000;
		Assert.Null(Run("tick", "{\"item_id\":" + (_lastItemId + 1) + "," + Home + "}"));
		Assert.Null(Run("click", "{\"item_id\":" + (_lastItemId + 1) + "," + Home + "}"));
		Assert.Null(Run("tick", "{\"item_id\":" + (_lastItemId + 3) + "," + Home + "}"));
		Assert.Null(Run("hatch", "{\"item_id\":" + (_lastItemId + 3) + ",\"location_id\":" + (_lastItemId + 1) + ",\"name\":\"Ember\"," + Home + "}"));
		double food = Number("player.food");
		Assert.Null(Run("feed", "{\"item_id\":" + (_lastItemId + 3) + "," + Home + "}"));
		Assert.True(Number("player.food") < food);
	}

	[Fact]
	public void ACropPlantedOnAFarmIsPickedForFoodWhenGrown()
	{
		Assert.Null(Run("buy", "{\"type_id\":\"basic_farm\",\"coords\":{\"x\":40,\"y\":0},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}"));
		Assert.Null(Run("tick", "{\"item_id\":" + (_lastItemId + 1) + "," + Home + "}"));
		Assert.Null(Run("plant_crop", "{\"farm_id\":" + (_lastItemId + 1) + ",\"type_id\":\"mushrooms\"," + Home + "}"));
		double food = Number("player.food");
		_env.Now += 120000;
		Assert.Null(Run("click", "{\"item_id\":" + (_lastItemId + 1) + "," + Home + "}"));
		Assert.True(Number("player.food") > food);
	}

	int LastItem() { return haxe.lang.Runtime.toInt(Get("map.options.last_item_id")); }

	/// <summary>Builds a habitat at x, hatches a dragon of the type into it and feeds it the given times.</summary>
	int GrownDragon(string habitat, string dragon, int x, int feeds = 3)
	{
		Assert.Null(Run("buy", "{\"type_id\":\"" + habitat + "\",\"coords\":{\"x\":" + x + ",\"y\":0},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}"));
		int habitatId = LastItem();
		Assert.Null(Run("buy_egg", "{\"type_id\":\"" + dragon + "\"," + Home + ",\"nursery_id\":2}"));
		int eggId = LastItem();
		_env.Now += 61000;
		Assert.Null(Run("tick", "{\"item_id\":" + habitatId + "," + Home + "}"));
		Assert.Null(Run("click", "{\"item_id\":" + habitatId + "," + Home + "}"));
		Assert.Null(Run("tick", "{\"item_id\":" + eggId + "," + Home + "}"));
		Assert.Null(Run("hatch", "{\"item_id\":" + eggId + ",\"location_id\":" + habitatId + ",\"name\":\"RA==\"," + Home + "}"));
		for (int i = 0; i < feeds; i++)
			Assert.Null(Run("feed", "{\"item_id\":" + eggId + "," + Home + "}"));
		return eggId;
	}

	[Fact]
	public void TwoGrownDragonsBreedAnEggInTheCave()
	{
		Assert.Null(Run("session_start", "{" + Home + "}"));
		int fire = GrownDragon("habitat_fire", "dragon_fire", 0);
		int water = GrownDragon("habitat_water", "dragon_water", 32);
		Assert.Null(Run("buy", "{\"type_id\":\"breeding_cave\",\"coords\":{\"x\":0,\"y\":48},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}"));
		int cave = LastItem();
		Assert.Null(Run("tick", "{\"item_id\":" + cave + "," + Home + "}"));
		Assert.Null(Run("click", "{\"item_id\":" + cave + "," + Home + "}"));
		Assert.Null(Run("breed", "{\"item_id\":" + cave + ",\"id_1\":" + fire + ",\"id_2\":" + water + "," + Home + "}"));
		_env.Now += 200000;
		Assert.Null(Run("finish_breed", "{\"item_id\":" + cave + "," + Home + "}"));
		Assert.Equal(cave + 1, LastItem());
		Assert.NotNull(Get("map.dragons." + LastItem()));
	}

	[Fact]
	public void AQuestIsAcceptedDoneByBuildingAndItsRewardCollected()
	{
		Assert.Null(Run("session_start", "{" + Home + "}"));
		Assert.NotNull(Get("quests.accepted.quest_first_habitat"));
		Assert.Null(Run("buy", "{\"type_id\":\"habitat_fire\",\"coords\":{\"x\":0,\"y\":0},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}"));
		Assert.NotNull(Get("quests.completed.quest_first_habitat"));
		double gold = Number("player.game_balance");
		Assert.Null(Run("collect_quest_reward", "{\"quest_id\":\"quest_first_habitat\"," + Home + "}"));
		Assert.Equal(gold + 50, Number("player.game_balance"));
		Assert.NotNull(Run("collect_quest_reward", "{\"quest_id\":\"quest_first_habitat\"," + Home + "}"));
	}

	int Build(string type, int x, int y)
	{
		Assert.Null(Run("buy", "{\"type_id\":\"" + type + "\",\"coords\":{\"x\":" + x + ",\"y\":" + y + "},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}"));
		int id = LastItem();
		Assert.Null(Run("tick", "{\"item_id\":" + id + "," + Home + "}"));
		Assert.Null(Run("click", "{\"item_id\":" + id + "," + Home + "}"));
		return id;
	}

	[Fact]
	public void AnArmorCraftedInTheForgeIsWornAndTakenOff()
	{
		Assert.Null(Run("session_start", "{" + Home + "}"));
		int dragon = GrownDragon("habitat_fire", "dragon_fire", 0);
		int forge = Build("forge", 0, 48);
		double gold = Number("player.game_balance");
		Assert.Null(Run("start_craft", "{\"forge_id\":" + forge + ",\"item_type\":\"armor\",\"type_id\":\"armor_fire_1\",\"buy_for_real_balance\":false," + Home + "}"));
		Assert.Equal(gold - 100, Number("player.game_balance"));
		_env.Now += 61000;
		Assert.Null(Run("tick", "{\"item_id\":" + forge + "," + Home + "}"));
		Assert.Null(Run("click", "{\"item_id\":" + forge + "," + Home + "}"));
		int armor = haxe.lang.Runtime.toInt(Get("forge_storage.last_item_id"));
		Assert.Null(Run("wear_armor", "{\"dragon_id\":" + dragon + ",\"armor_id\":" + armor + "," + Home + "}"));
		Assert.Equal(armor, haxe.lang.Runtime.toInt(Get("map.dragons." + dragon + ".armor_id")));
		Assert.Null(Run("unwear_armor", "{\"dragon_id\":" + dragon + "," + Home + "}"));
		Assert.False(_context.storage.has_property("map.dragons." + dragon + ".armor_id"));
	}

	[Fact]
	public void ADragonEvolvesInTheTempleOnceItsCostIsPaid()
	{
		Assert.Null(Run("session_start", "{" + Home + "}"));
		int dragon = GrownDragon("habitat_fire", "dragon_fire", 0, 0);
		int temple = Build("evolution_temple", 0, 48);
		string evolve = "{\"item_id\":" + temple + ",\"dragon_id\":" + dragon + "," + Home + "}";
		Assert.NotNull(Run("start_dragon_evolution", evolve));
		Assert.Null(Run("cheat_give_resource", "{\"name\":\"gold\",\"amount\":1000," + Home + "}"));
		double gold = Number("player.game_balance");
		Assert.Null(Run("start_dragon_evolution", evolve));
		Assert.Equal(gold - 1000, Number("player.game_balance"));
		_env.Now += 61000;
		Assert.Null(Run("tick", "{\"item_id\":" + temple + "," + Home + "}"));
		Assert.Null(Run("click", "{\"item_id\":" + temple + "," + Home + "}"));
		Assert.Equal(1, haxe.lang.Runtime.toInt(Get("map.dragons." + dragon + ".evolution_counter")));
		Assert.False(_context.storage.has_property("map.dragons." + dragon + ".activity"));
	}

	[Fact]
	public void TheDailyRewardIsGivenOnceADay()
	{
		Assert.Null(Run("session_start", "{" + Home + "}"));
		Assert.Null(Run("InitMonthDailyRewardsCommand", "{" + Home + "}"));
		double gold = Number("player.game_balance");
		Assert.Null(Run("GetMonthDailyRewardCommand", "{" + Home + "}"));
		Assert.True(Number("player.game_balance") > gold);
		Assert.NotNull(Run("GetMonthDailyRewardCommand", "{" + Home + "}"));
	}
}
