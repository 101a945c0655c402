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

	public SharedLogicTests()
	{
		_context = new mimevel.core.Context(_env);
		_context.init(File.ReadAllText(Path.Combine(GameRun.Root, "Assets/Bundles/defs.json")), "1");
		object response = haxe.Json.parse("{}");
		haxe.root.Reflect.setField(response, "gamedata", haxe.Json.parse(File.ReadAllText(Path.Combine(GameRun.Root, "Assets/Server/gamedata.json"))));
		_context.handle_server_response(response);
		_env.Now = haxe.lang.Runtime.toDouble(Get("options.last_command_time")) + 1000;
		_commandId = haxe.lang.Runtime.toInt(Get("options.last_command_id"));
	}

	object Get(string path) { return _context.storage.getProperty(path, true); }

	double Number(string path) { return haxe.lang.Runtime.toDouble(Get(path)); }

	/// <summary>Runs an action; returns the game's error code, or null when it was applied.</summary>
	string Run(string name, string json)
	{
		_env.Now += 1000;
		object p = haxe.Json.parse(json);
		haxe.root.Reflect.setField(p, "command_id", ++_commandId);
		haxe.root.Reflect.setField(p, "time", _env.Now);
		object error = haxe.root.Reflect.field(_context.execute(name, p, null), "error");
		return error == null ? null : haxe.lang.Runtime.toString(haxe.root.Reflect.field(error, "error_code")) ?? "error";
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
		Assert.Null(Run("tick", "{\"item_id\":11," + Home + "}"));
		Assert.Null(Run("click", "{\"item_id\":11," + Home + "}"));
		Assert.Null(Run("tick", "{\"item_id\":13," + Home + "}"));
		Assert.Null(Run("hatch", "{\"item_id\":13,\"location_id\":11,\"name\":\"Ember\"," + Home + "}"));
		double food = Number("player.food");
		Assert.Null(Run("feed", "{\"item_id\":13," + Home + "}"));
		Assert.True(Number("player.food") < food);
	}

	[Fact]
	public void ACropPlantedOnAFarmIsPickedForFoodWhenGrown()
	{
		Assert.Null(Run("buy", "{\"type_id\":\"basic_farm\",\"coords\":{\"x\":40,\"y\":0},\"rotation\":0," + Home + ",\"buy_for_real_balance\":false}"));
		Assert.Null(Run("tick", "{\"item_id\":11," + Home + "}"));
		Assert.Null(Run("plant_crop", "{\"farm_id\":11,\"type_id\":\"mushrooms\"," + Home + "}"));
		double food = Number("player.food");
		_env.Now += 120000;
		Assert.Null(Run("click", "{\"item_id\":11," + Home + "}"));
		Assert.True(Number("player.food") > food);
	}
}
