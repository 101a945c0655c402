using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The world's jobs from the start: the camera, the zeppelin, dragon quests, obstacles, the fire dragon.</summary>
public class WorldJobsTests
{
	// The screen point's x of a map object in the host's world listing.
	static float ScreenX(string world, string name)
	{
		var m = Regex.Match(world, Regex.Escape(name) + @"(?: item \d+)? screen (-?[\d.]+) ");
		Assert.True(m.Success, name + " not in the world:\n" + world);
		return float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
	}

	[Fact]
	public void DraggingOnTheIslandsGroundPansTheCamera()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("ScreenMain");
			float before = ScreenX(game.Ask("world"), "basic_farm(Clone)");
			// A finger on the ground in front of the buildings, moved to the left: the map follows it.
			game.Send("drag 640 200 400 200");
			game.Send("wait 2");
			float after = ScreenX(game.Ask("world"), "basic_farm(Clone)");
			Assert.True(after < before - 100, before + " -> " + after);
		}
	}

	const string Market = "GuiManager/Dialogs/DialogMarket(Clone)/";

	/// <summary>Runs the start until the main screen is up and the loading dialog has closed.</summary>
	static void Start(GameRun game)
	{
		for (int i = 0; i < 90 && !(game.Screen() is string s && s.Contains("ScreenMain") && !s.Contains("DialogLoading")); i++)
			game.Send("wait 1");
	}

	/// <summary>A fire egg bought in the market, hatched after its 30 s and placed in the fire habitat (4).</summary>
	static void HatchAFireDragon(GameRun game)
	{
		game.Send("click GuiManager/Screens/ScreenMain(Clone)/mMarketButton");
		game.WaitForScreen("MarketCategoryCell");
		game.Send("click " + Market + "mCategoryGrid/MarketCategoryCell(Clone)[1]/mButton");
		game.WaitForScreen("Fire dragon", 10);
		game.Send("click " + Market + "mScrollerGrid/MarketElement_0/mBuyButton");
		game.WaitForScreen("ScreenNursery(Clone)", 10);
		for (int i = 0; i < 4; i++)
		{
			game.Send("wait 8");
			game.Screen();
		}
		game.Send("click GuiManager/Screens/ScreenNursery(Clone)/mLayout/mEggButtonPrefab(Clone)/mButton");
		game.WaitForScreen("DialogHatchAction", 10);
		game.Send("click GuiManager/Dialogs/DialogHatchAction(Clone)/mPlaceButton");
		game.WaitForScreen("ScreenPlaceMapObject", 10);
		game.Send("wait 2");
		game.Send("tap 4");
		game.WaitForScreen("ScreenMain", 10);
	}

	[Fact]
	public void AHatchedFireDragonShowsInItsHabitatAndItsScreenShowsItsNameAndKind()
	{
		using (var game = new GameRun())
		{
			Start(game);
			HatchAFireDragon(game);
			// The habitat's first tap collects its coins; the next opens its screen, which lists the dragon.
			game.Send("wait 2");
			game.Send("tap 4");
			game.WaitForScreen("\"950\"", 10);
			game.Send("wait 2");
			game.Send("tap 4");
			string habitat = game.WaitForScreen("DragonButton(Clone)", 10);
			Assert.Matches("mDragonNameLabel: \"\\w+\"\\s+mDragonImage[\\s\\S]*mLevelLabel: \"1\"", habitat);
			game.Send("click GuiManager/Screens/ScreenHabitat(Clone)/mLayout/DragonButton(Clone)/mButton");
			string screen = game.WaitForScreen("ScreenDragon(Clone)", 10);
			Assert.Contains("mDragonTypeLabel: \"Fire dragon\"", screen);
			Assert.Matches("mDragonNameLabel: \"\\w+\"", screen);
			// The habitat's camera points, the dragon's model and the screen's panels are all there.
			Assert.DoesNotContain("NullReferenceException", game.Log.ToString());
		}
	}

	[Fact]
	public void TheZeppelinFliesInAndLandsAtTheAirportInTheMiddleOfTheWorld()
	{
		using (var game = new GameRun())
		{
			Start(game);
			// It waits off the map; its first flight starts within 90 s and ends over the centre of the
			// home island's squares (64, 64) at its flying height.
			Assert.Contains("Zeppelin(Clone) screen", game.Ask("world"));
			string world = "";
			for (int i = 0; i < 130 && !(world = game.Ask("world")).Contains("world 64 30 64"); i++)
				game.Send("wait 1");
			Assert.Contains("Zeppelin(Clone) screen", world);
			Assert.Matches("Zeppelin\\(Clone\\) screen [-\\d.]+ [-\\d.]+ world 64 30 64", world);
		}
	}
}
