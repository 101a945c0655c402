using Xunit;

/// <summary>The world's jobs (eggs, dragons, crops, obstacles, quests), from the start through the program's own path.</summary>
public class DragonTests
{
	const string Market = "GuiManager/Dialogs/DialogMarket(Clone)/";

	static string WaitForAction(GameRun game, string name)
	{
		string actions = "";
		for (int i = 0; i < 20 && !(actions = game.Get("_debug/actions") ?? "").Contains(name); i++)
		{
			game.Send("wait 1");
			game.Screen();
		}
		return actions;
	}

	/// <summary>Runs the start until the main screen is up and the loading dialog has closed.</summary>
	static void Start(GameRun game)
	{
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
			Assert.Contains("\"name\":\"buy_egg\",\"params\":{\"type_id\":\"dragon_fire\",\"nursery_id\":2", WaitForAction(game, "buy_egg"));

			// The egg hatches after its 30 s; the hatch dialog's place button picks a habitat on the map.
			game.Send("wait 31");
			game.Send("click GuiManager/Screens/ScreenNursery(Clone)/mLayout/mEggButtonPrefab(Clone)/mButton");
			game.WaitForScreen("DialogHatchAction", 10);
			game.Send("click GuiManager/Dialogs/DialogHatchAction(Clone)/mPlaceButton");
			Assert.Contains("ScreenPlaceMapObject", game.WaitForScreen("ScreenPlaceMapObject", 10));
			game.Send("tap habitat_fire(Clone)");
			Assert.Contains("\"name\":\"hatch\",\"params\":{\"item_id\":11,", WaitForAction(game, "\"hatch\""));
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
			Assert.Contains("\"Small tree\"", game.WaitForScreen("ScreenObstacle", 10));
			game.Send("click GuiManager/Screens/ScreenObstacle(Clone)/mRemoveButton/mButton");
			Assert.Contains("mCostValueLabel: \"10\"", game.WaitForScreen("DialogYesNo", 10));
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			Assert.Contains("\"990\"", game.WaitForScreen("\"990\"", 10));
			Assert.Contains("\"name\":\"clean_obstacle\",\"params\":{\"item_id\":3,\"type_id\":\"tree_small\"", WaitForAction(game, "clean_obstacle"));

			// Cleaning takes 10 s; a tap then finishes it.
			game.Send("wait 11");
			game.Send("tap 3");
			Assert.Contains("\"name\":\"click\",\"params\":{\"item_id\":3,", WaitForAction(game, "\"click\",\"params\":{\"item_id\":3"));
		}
	}
}
