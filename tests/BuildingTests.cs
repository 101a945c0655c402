using System.Linq;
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
		game.CloseDailyRewards();
		game.Send("wait 3");
		return game;
	}

	/// <summary>Market → Habitats → the fire habitat's buy button → confirm where the placing tool put it.</summary>
	static void BuyFireHabitat(GameRun game)
	{
		BuyHabitat(game, 0, "Fire habitat");
	}

	static void BuyHabitat(GameRun game, int element, string name)
	{
		Buy(game, 2, element, name);
	}

	/// <summary>Market → the category → the element's buy button → confirm where the placing tool put it.</summary>
	static void Buy(GameRun game, int category, int element, string name)
	{
		game.Send("click GuiManager/Screens/ScreenMain(Clone)/mMarketButton");
		game.Send("wait 1");
		game.Send("click " + Market + "mCategoryGrid/MarketCategoryCell(Clone)[" + category + "]/mButton");
		game.Send("wait 1");
		Assert.Contains("\"" + name + "\"", game.Screen());
		game.Send("click " + Market + "mScrollerGrid/MarketElement_" + element + "/mBuyButton");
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
			string buy = "\"name\":\"buy\",\"params\":{\"type_id\":\"habitat_fire\",\"coords\":{\"x\":22,\"y\":22}";
			Assert.Contains(buy, game.WaitForAction(buy));

			// The buildings: the forge opens at level 3; the market shows the level it needs, and its buy button does nothing.
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mMarketButton");
			game.Send("wait 1");
			game.Send("click " + Market + "mCategoryGrid/MarketCategoryCell(Clone)[3]/mButton");
			game.Send("wait 1");
			var forge = System.Text.RegularExpressions.Regex.Match(game.Screen(), "(MarketElement_\\d+)\\s+mNameLabel: \"Forge\"\\s+mBuyButton\\s+mInfoButton\\s+mLockLabel: \"Level 3\"");
			Assert.True(forge.Success);
			game.Send("click " + Market + "mScrollerGrid/" + forge.Groups[1].Value + "/mBuyButton");
			game.Send("wait 1");
			Assert.DoesNotContain("ScreenPlaceMapObject", game.Screen());
			game.Send("click " + Market + "mCloseButton");
			game.Send("wait 1");

			// The fire amplifier opens at level 1 and is sold; a tap opens its screen.
			Buy(game, 3, 2, "Fire amplifier");
			Assert.Contains("\"800\"", game.Screen());
			game.Send("tap fire_amplifier(Clone)");
			Assert.Contains("mNameLabel: \"Fire amplifier\"", game.WaitForScreen("ScreenAmplifier", 10));
			// Its hour of work is sped up; a tap then collects its fire essences.
			game.Send("click GuiManager/Screens/ScreenAmplifier(Clone)/mSpeedUpButton/mButton");
			game.Send("wait 1");
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			game.Send("tap fire_amplifier(Clone)");
			Assert.Contains("Label: \"5\"", game.WaitForScreen("DialogEssences", 10));
			game.Send("click GuiManager/Dialogs/DialogEssences(Clone)/_collectButton");
			Assert.Contains("\"name\":\"click\",\"params\":{\"item_id\":13", game.WaitForAction("\"name\":\"click\""));
		}
	}

	/// <summary>Buys a water habitat, speeds its building up, taps it to finish and taps it again: its screen.</summary>
	static void BuildWaterHabitat(GameRun game)
	{
		BuyHabitat(game, 1, "Water habitat");
		game.Send("tap habitat_water(Clone)");
		game.Send("wait 1");
		game.Send("click " + Habitat + "mSpeedUpButton/mButton");
		game.Send("wait 1");
		game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
		game.Send("tap habitat_water(Clone)");
		game.Send("wait 1");
		game.Send("tap habitat_water(Clone)");
		game.Send("wait 1");
	}

	const string Habitat = "GuiManager/Screens/ScreenHabitat(Clone)/";

	/// <summary>The object's point on the screen, from the host's world listing.</summary>
	static string ScreenPoint(GameRun game, string name)
	{
		string[] parts = game.Ask("world").Split('\n').First(l => l.StartsWith(name + " ")).Split(' ');
		int at = System.Array.IndexOf(parts, "screen");
		return parts[at + 1] + " " + parts[at + 2];
	}

	[Fact]
	public void MovingAHabitatDragsItWithTheFingerAndSendsItsNewPlace()
	{
		using (var game = Start())
		{
			BuyHabitat(game, 1, "Water habitat");
			game.Send("tap habitat_water(Clone)");
			game.Send("wait 1");
			game.Send("click " + Habitat + "mMoveButton/mButton");
			game.Send("wait 1");
			string[] from = ScreenPoint(game, "habitat_water(Clone)").Split(' ');
			// 200 pixels to the right on the screen: 9 squares to the east.
			game.Send("drag " + from[0] + " " + from[1] + " " + (float.Parse(from[0], System.Globalization.CultureInfo.InvariantCulture) + 200)
				.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + from[1]);
			game.Send("click " + Place + "mConfirmButton/mButton");
			game.Send("wait 1");
			Assert.DoesNotContain("ScreenPlaceMapObject", game.Screen());
			string move = "\"name\":\"move\",\"params\":{\"item_id\":12,\"coords\":{\"x\":31,\"y\":22}";
			Assert.Contains(move, game.WaitForAction(move));
		}
	}

	[Fact]
	public void SellingABuiltHabitatAsksFirstThenPaysItsSellCostAndTakesItOffTheMap()
	{
		using (var game = Start())
		{
			BuildWaterHabitat(game);
			game.Send("click " + Habitat + "mSellButton/mButton");
			game.Send("wait 1");
			string dialog = game.Screen();
			Assert.Contains("\"sell_map_object_title\"", dialog);
			Assert.Contains("mCostValueLabel: \"50\"", dialog);
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			game.Send("wait 1");
			// 1000 - 100 for the habitat + 50 back.
			Assert.Contains("\"950\"", game.Screen());
			Assert.DoesNotContain("habitat_water(Clone)", game.Ask("world"));
			string sell = "\"name\":\"sell\",\"params\":{\"item_id\":12";
			Assert.Contains(sell, game.WaitForAction(sell));
		}
	}

	[Fact]
	public void UpgradingAHabitatPaysTheDifferenceAndItsSpeedUpFinishesTheUpgradeTimer()
	{
		using (var game = Start())
		{
			BuildWaterHabitat(game);
			game.Send("click " + Habitat + "mUpgradeButton/mButton");
			game.Send("wait 1");
			// The second level costs 200, the first sells for 50.
			Assert.Contains("mCostValueLabel: \"150\"", game.Screen());
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			game.Send("wait 1");
			string screen = game.Screen();
			Assert.Contains("\"750\"", screen);
			Assert.Contains("mSpeedUpButton", screen);
			game.Send("click " + Habitat + "mSpeedUpButton/mButton");
			game.Send("wait 1");
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			string speedUp = "\"name\":\"buy_next_state\",\"params\":{\"item_id\":12,\"state_id\":2";
			string actions = game.WaitForAction(speedUp);
			Assert.Contains("\"name\":\"upgrade\",\"params\":{\"item_id\":12", actions);
			Assert.Contains(speedUp, actions);
			// The upgrade is done: a tap opens the screen of the habitat's second level.
			game.Send("tap habitat_water(Clone)");
			Assert.Contains("mNameLabel: \"Water habitat 2\"", game.WaitForScreen("ScreenHabitat", 10));
		}
	}

	static void BuyEastIsland(GameRun game)
	{
		game.Send("click GuiManager/Screens/ScreenMain(Clone)/mMarketButton");
		game.Send("wait 1");
		game.Send("click " + Market + "mCategoryGrid/MarketCategoryCell(Clone)[5]/mButton");
		game.Send("wait 1");
		Assert.Contains("\"East island\"", game.Screen());
		game.Send("click " + Market + "mScrollerGrid/MarketElement_0/mBuyButton");
		game.Send("wait 1");
	}

	[Fact]
	public void AnIslandBoughtInTheMarketIsSummonedForCrystalsBeforeItsLandingTime()
	{
		using (var game = Start())
		{
			BuyEastIsland(game);
			Assert.Contains("\"800\"", game.Screen());
			// The second buy of an island that is still landing offers to summon it: 2 hours, 2 crystals.
			BuyEastIsland(game);
			string dialog = game.Screen();
			Assert.Contains("\"speed_up_title\"", dialog);
			Assert.Contains("mCostValueLabel: \"2\"", dialog);
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			game.Send("wait 1");
			string summon = "\"name\":\"summon_island\",\"params\":{\"type_id\":\"island_east\",\"item_id\":12";
			string actions = game.WaitForAction(summon);
			Assert.Contains("\"name\":\"buy_island\",\"params\":{\"type_id\":\"island_east\"", actions);
			Assert.Contains("\"name\":\"buy_next_state\",\"params\":{\"item_id\":12", actions);
			Assert.Contains(summon, actions);
		}
	}

	/// <summary>The screen distance between the farm and the nursery of the player state.</summary>
	static float Spread(GameRun game)
	{
		var culture = System.Globalization.CultureInfo.InvariantCulture;
		return float.Parse(ScreenPoint(game, "nursery(Clone)").Split(' ')[0], culture)
			- float.Parse(ScreenPoint(game, "basic_farm(Clone)").Split(' ')[0], culture);
	}

	[Fact]
	public void TheMouseWheelZoomsTheCameraInAndOut()
	{
		using (var game = Start())
		{
			float start = Spread(game);
			game.Send("scroll 1");
			float zoomedIn = Spread(game);
			game.Send("scroll -1");
			float zoomedOut = Spread(game);
			Assert.True(zoomedIn > start * 1.5f, start + " -> " + zoomedIn);
			Assert.True(zoomedOut < zoomedIn / 2, zoomedIn + " -> " + zoomedOut);
		}
	}

	[Fact]
	public void AThirdHabitatAtLevelOneIsRefusedByTheLevelsCountLimit()
	{
		using (var game = Start())
		{
			// The player state holds one habitat; level 1 allows two.
			BuyHabitat(game, 1, "Water habitat");
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mMarketButton");
			game.Send("wait 1");
			game.Send("click " + Market + "mCategoryGrid/MarketCategoryCell(Clone)[2]/mButton");
			game.Send("wait 1");
			game.Send("click " + Market + "mScrollerGrid/MarketElement_0/mBuyButton");
			game.Send("wait 1");
			string screen = game.Screen();
			Assert.Contains("\"max_map_item_type_count_reached\"", screen);
			Assert.DoesNotContain("ScreenPlaceMapObject", screen);
			Assert.Contains("\"900\"", screen);
			game.WaitForAction("\"type_id\":\"habitat_water\"");
			Assert.DoesNotContain("\"type_id\":\"habitat_fire\",\"coords\"", game.Get("_debug/actions"));
		}
	}
}
