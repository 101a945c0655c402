using System.IO;
using Xunit;

/// <summary>The world's jobs (eggs, dragons, crops, obstacles, quests), from the start through the program's own path.</summary>
public class DragonTests
{
	const string Market = "GuiManager/Dialogs/DialogMarket(Clone)/";

	/// <summary>Runs the game for that many seconds, in steps the screen's reader waits for.</summary>
	static void Wait(GameRun game, int seconds)
	{
		for (; seconds > 0; seconds -= 10)
		{
			game.Send("wait " + System.Math.Min(seconds, 10));
			game.Screen();
		}
	}

	/// <summary>Runs the start until the main screen is up, the daily rewards and the loading dialog closed.</summary>
	static void Start(GameRun game)
	{
		game.CloseDailyRewards();
		for (int i = 0; i < 90 && !(game.Screen() is string s && s.Contains("ScreenMain") && !s.Contains("DialogLoading")); i++)
			game.Send("wait 1");
	}

	[Fact]
	public void AnEggBoughtInTheMarketHatchesAndTheDragonIsPlacedInAHabitat()
	{
		using (var game = new GameRun())
		{
			Start(game);
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mMarketButton");
			game.WaitForScreen("MarketCategoryCell");
			game.Send("click " + Market + "mCategoryGrid/MarketCategoryCell(Clone)[1]/mButton");
			Assert.Contains("\"Fire dragon\"", game.WaitForScreen("Fire dragon", 10));
			game.Send("click " + Market + "mScrollerGrid/MarketElement_0/mBuyButton");
			string screen = game.WaitForScreen("\"900\"", 10);
			Assert.Contains("ScreenNursery(Clone)", screen);
			Assert.Contains("\"name\":\"buy_egg\",\"params\":{\"type_id\":\"dragon_fire\",\"nursery_id\":2", game.WaitForAction("buy_egg"));

			// The egg hatches after its 30 s; the hatch dialog's place button picks a habitat on the map.
			Wait(game, 31);
			game.Send("click GuiManager/Screens/ScreenNursery(Clone)/mLayout/mEggButtonPrefab(Clone)/mButton");
			game.WaitForScreen("DialogHatchAction", 10);
			// The new dragon is free: its sell button asks to sell it for its 50 gold; "no" keeps it.
			game.Send("click GuiManager/Dialogs/DialogHatchAction(Clone)/mSellButton");
			string sell = game.WaitForScreen("DialogYesNo", 10);
			Assert.Contains("sell_map_object_title", sell);
			Assert.Contains("mCostValueLabel: \"50\"", sell);
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mNoButton");
			game.Send("click GuiManager/Dialogs/DialogHatchAction(Clone)/mPlaceButton");
			Assert.Contains("ScreenPlaceMapObject", game.WaitForScreen("ScreenPlaceMapObject", 10));
			Wait(game, 2);
			game.Send("tap 4");
			Assert.Contains("\"name\":\"hatch\",\"params\":{\"item_id\":12,", game.WaitForAction("\"hatch\""));
			Assert.Contains("\"location_id\":4,\"dragon_type\":\"dragon_fire\"", game.Get("_debug/actions"));
			Assert.Contains("ScreenMain", game.WaitForScreen("ScreenMain", 10));
		}
	}

	[Fact]
	public void AnObstacleIsCleanedForItsCostAndTakenAwayWhenDone()
	{
		using (var game = new GameRun())
		{
			Start(game);
			game.Send("tap 3");
			string obstacle = game.WaitForScreen("ScreenObstacle", 10);
			Assert.Contains("\"Small tree\"", obstacle);
			Assert.DoesNotContain("mSellButton", obstacle);
			game.Send("click GuiManager/Screens/ScreenObstacle(Clone)/mRemoveButton/mButton");
			Assert.Contains("mCostValueLabel: \"10\"", game.WaitForScreen("DialogYesNo", 10));
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			Assert.Contains("\"990\"", game.WaitForScreen("\"990\"", 10));
			Assert.Contains("\"name\":\"clean_obstacle\",\"params\":{\"item_id\":3,\"type_id\":\"tree_small\"", game.WaitForAction("clean_obstacle"));

			// Cleaning takes 10 s; a tap then finishes it.
			Wait(game, 11);
			game.Send("tap 3");
			Assert.Contains("\"name\":\"click\",\"params\":{\"item_id\":3,", game.WaitForAction("\"click\",\"params\":{\"item_id\":3"));
		}
	}

	[Fact]
	public void ACropPlantedOnAnEmptyFarmIsPickedForFoodWhenGrown()
	{
		using (var game = new GameRun())
		{
			Start(game);
			// The player state's farm (5) holds ripe mushrooms: the first tap picks them, the second opens the farm.
			game.Send("tap 5");
			game.WaitForScreen("\"520\"", 10);
			game.Send("tap 5");
			game.WaitForScreen("ScreenFarm", 10);
			game.Send("click GuiManager/Screens/ScreenFarm(Clone)/mPlantButton/mButton");
			Assert.Contains("mCropFoodAmount: \"20\"", game.WaitForScreen("DialogCropSelection", 10));
			game.Send("click GuiManager/Dialogs/DialogCropSelection(Clone)/mCropsList/mGrid/CropSelectionElement(Clone)<CropsSelectionElementViewModel>");
			Assert.Contains("\"995\"", game.WaitForScreen("\"995\"", 10));
			Assert.Contains("\"name\":\"plant_crop\",\"params\":{\"farm_id\":5,\"type_id\":\"mushrooms\"", game.WaitForAction("plant_crop"));

			// Mushrooms grow in 30 s; a tap then picks 20 food.
			Wait(game, 31);
			game.Send("tap 5");
			Assert.Contains("\"540\"", game.WaitForScreen("\"540\"", 10));
		}
	}

	[Fact]
	public void AnEggHasAPlaceOnlyWhereABuiltHabitatSharesItsElement()
	{
		var clock = new SharedLogicTests.Environment { Now = 1765620001000 };
		var context = new mimevel.core.Context(clock);
		context.init(File.ReadAllText(Path.Combine(GameRun.Root, "Assets/Bundles/defs.json")), "1");
		object response = haxe.Json.parse("{}");
		haxe.root.Reflect.setField(response, "gamedata", haxe.Json.parse(File.ReadAllText(Path.Combine(GameRun.Root, "Assets/Server/gamedata.json"))));
		context.handle_server_response(response);
		int id = 0;
		foreach (string type in new[] { "dragon_water", "dragon_fire" })
		{
			object p = haxe.Json.parse("{\"type_id\":\"" + type + "\",\"nursery_id\":2,\"archipelago_id\":\"archipelago_1\"}");
			haxe.root.Reflect.setField(p, "command_id", ++id);
			haxe.root.Reflect.setField(p, "time", clock.Now += 1000);
			Assert.Null(haxe.root.Reflect.field(context.execute("buy_egg", p, null), "error"));
		}
		// The player state's one habitat is a fire habitat: the water egg (12) has no place, the fire egg (13) has.
		Assert.False(context.map.canTransferToArchipelago(12, "archipelago_1"));
		Assert.True(context.map.canTransferToArchipelago(13, "archipelago_1"));
	}

	[Fact]
	public void ADragonHatchedIntoAWaterHabitatIsFedFromTheHabitatsScreen()
	{
		using (var game = new GameRun())
		{
			Start(game);
			// A water habitat, built at once for crystals; a water egg hatched into it.
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mMarketButton");
			game.Send("wait 1");
			game.Send("click " + Market + "mCategoryGrid/MarketCategoryCell(Clone)[2]/mButton");
			game.Send("wait 1");
			game.Send("click " + Market + "mScrollerGrid/MarketElement_1/mBuyButton");
			game.Send("wait 1");
			game.Send("click GuiManager/Screens/ScreenPlaceMapObject(Clone)/mConfirmButton/mButton");
			game.Send("wait 1");
			game.Send("tap habitat_water(Clone)");
			game.Send("wait 1");
			game.Send("click GuiManager/Screens/ScreenHabitat(Clone)/mSpeedUpButton/mButton");
			game.WaitForScreen("DialogYesNo(Clone)", 10);
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			game.Send("wait 1");
			game.Send("tap habitat_water(Clone)");
			game.Send("wait 1");
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mMarketButton");
			game.WaitForScreen("MarketCategoryCell");
			game.Send("click " + Market + "mCategoryGrid/MarketCategoryCell(Clone)[1]/mButton");
			game.WaitForScreen("Water dragon", 10);
			game.Send("click " + Market + "mScrollerGrid/MarketElement_1/mBuyButton");
			game.WaitForScreen("ScreenNursery(Clone)", 10);
			Wait(game, 31);
			game.Send("click GuiManager/Screens/ScreenNursery(Clone)/mLayout/mEggButtonPrefab(Clone)/mButton");
			game.WaitForScreen("DialogHatchAction", 10);
			game.Send("click GuiManager/Dialogs/DialogHatchAction(Clone)/mPlaceButton");
			game.WaitForScreen("ScreenPlaceMapObject", 10);
			Wait(game, 2);
			game.Send("tap 12");
			Assert.Contains("\"location_id\":12,\"dragon_type\":\"dragon_water\"", game.WaitForAction("\"hatch\""));
			game.WaitForScreen("ScreenMain", 10);
			game.Send("tap habitat_water(Clone)");
			game.Send("wait 1");
			// The habitat's screen lists the dragon; its screen's feed button feeds it for food.
			game.WaitForScreen("DragonButton(Clone)", 10);
			game.Send("click GuiManager/Screens/ScreenHabitat(Clone)/mLayout/DragonButton(Clone)/mButton");
			game.Send("wait 1");
			game.WaitForScreen("mFeedButton", 10);
			game.Send("click GuiManager/Screens/ScreenDragon(Clone)/mFeed/mFeedButton");
			Assert.Contains("\"490\"", game.WaitForScreen("\"490\"", 10));
			Assert.Contains("\"name\":\"feed\"", game.WaitForAction("\"name\":\"feed\""));
		}
	}
}
