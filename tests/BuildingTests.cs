using Xunit;

/// <summary>Buildings and islands on the map, from the start through the GUI and the map input.</summary>
public class BuildingTests
{
	const string Market = "GuiManager/Dialogs/DialogMarket(Clone)/";
	const string Place = "GuiManager/Screens/ScreenPlaceMapObject(Clone)/";

	static GameRun Start()
	{
		var game = new GameRun();
		Assert.Contains("mMarketButton", game.WaitForScreen("mMarketButton"));
		game.Send("wait 3");
		return game;
	}

	/// <summary>Runs the game until the server holds an action of that name; returns the actions.</summary>
	static string WaitForAction(GameRun game, string name)
	{
		string actions = "";
		for (int i = 0; i < 30 && !actions.Contains("\"name\":\"" + name + "\""); i++)
		{
			game.Send("wait 1");
			game.Screen();
			actions = game.Get("_debug/actions") ?? "";
		}
		return actions;
	}

	/// <summary>Market → Habitats → the fire habitat's buy button → confirm where the placing tool put it.</summary>
	static void BuyFireHabitat(GameRun game)
	{
		game.Send("click GuiManager/Screens/ScreenMain(Clone)/mMarketButton");
		game.Send("wait 1");
		game.Send("click " + Market + "mCategoryGrid/MarketCategoryCell(Clone)[2]/mButton");
		game.Send("wait 1");
		Assert.Contains("\"Fire habitat\"", game.Screen());
		game.Send("click " + Market + "mScrollerGrid/MarketElement_0/mBuyButton");
		game.Send("wait 1");
		Assert.Contains("mConfirmButton", game.Screen());
		game.Send("click " + Place + "mConfirmButton/mButton");
		game.Send("wait 1");
	}

	[Fact]
	public void BuyingAHabitatInTheMarketPlacesItOnTheMapAndPaysForIt()
	{
		using (var game = Start())
		{
			BuyFireHabitat(game);
			string screen = game.Screen();
			Assert.DoesNotContain("ScreenPlaceMapObject", screen);
			Assert.Contains("\"900\"", screen);
			Assert.Contains("\"type_id\":\"habitat_fire\",\"coords\":{\"x\":19,\"y\":4}", WaitForAction(game, "buy"));
		}
	}
}
