using System;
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
			game.CloseDailyRewards();
			float before = ScreenX(game.Ask("world"), "basic_farm(Clone)");
			// A finger on the ground in front of the buildings, moved to the left: the map follows it.
			game.Send("drag 640 200 400 200");
			game.Send("wait 2");
			float after = ScreenX(game.Ask("world"), "basic_farm(Clone)");
			Assert.True(after < before - 100, before + " -> " + after);
		}
	}

	const string Market = "GuiManager/Dialogs/DialogMarket(Clone)/";

	/// <summary>Runs the start until the main screen is up and the loading dialog has closed; closes the daily rewards.</summary>
	static void Start(GameRun game)
	{
		for (int i = 0; i < 90 && !(game.Screen() is string s && s.Contains("ScreenMain") && !s.Contains("DialogLoading")); i++)
			game.Send("wait 1");
		game.CloseDailyRewards();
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
			Assert.Matches("mDragonNameLabel: \"\\w+\"\\s+mDragonImage[\\s\\S]*mLevelLabel: \"\\d+\"", habitat);
			game.Send("click GuiManager/Screens/ScreenHabitat(Clone)/mLayout/DragonButton(Clone)/mButton");
			string screen = game.WaitForScreen("ScreenDragon(Clone)", 10);
			Assert.Contains("mDragonTypeLabel: \"Fire dragon\"", screen);
			Assert.Matches("mDragonNameLabel: \"\\w+\"", screen);
			// The habitat's camera points, the dragon's model and the screen's panels are all there.
			Assert.DoesNotContain("NullReferenceException", game.Log);
		}
	}

	[Fact]
	public void TheZeppelinFliesInAndLandsAtTheAirportInTheMiddleOfTheWorldThenLeavesHidden()
	{
		using (var game = new GameRun())
		{
			Start(game);
			// It waits off the map; its first flight starts within 90 s and ends over the centre of the
			// home island's squares (64, 64) at its flying height.
			Assert.Contains("Zeppelin(Clone) screen", game.Ask("world"));
			string world = "";
			// Up to six minutes: on a loaded machine the mover's frames come slower. It stops within a tenth of the centre.
			Func<string, bool> landed = w => Regex.Match(w, @"Zeppelin\(Clone\) screen \S+ \S+ world (\S+) 30 (\S+)") is var m && m.Success
				&& Math.Abs(float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) - 64) < 0.5 && Math.Abs(float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) - 64) < 0.5;
			for (int i = 0; i < 180 && !landed(world = game.Ask("world")); i++)
				game.Send("wait 2");
			Assert.True(landed(world), world);
			// After a pause of up to 90 s it flies away; gone over the edge, it is hidden.
			for (int i = 0; i < 90 && (world = game.Ask("world")).Contains("Zeppelin(Clone)"); i++)
				game.Send("wait 2");
			Assert.DoesNotContain("Zeppelin(Clone)", world);
		}
	}

	[Fact]
	public void AFireDragonSentToTheRockClearsItAndTheRockGivesItsReward()
	{
		using (var game = new GameRun())
		{
			Start(game);
			string dialog = "GuiManager/Dialogs/DialogObstacleCleanDragonSelection(Clone)/";
			string select = "GuiManager/Dialogs/DialogDragonSelection(Clone)/";
			// The rock (10) wants one fire dragon: its slot opens the selection, which lists the player's Ember (7).
			game.Send("tap 10");
			game.WaitForScreen("ScreenObstacle", 10);
			game.Send("click GuiManager/Screens/ScreenObstacle(Clone)/mRemoveButton/mButton");
			Assert.Contains("mAmountLabel: \"30\"", game.WaitForScreen("DialogObstacleCleanDragonSelection", 10));
			game.Send("click " + dialog + "mListContainer/mListPrefab(Clone)/mGrid/mElementPrefab(Clone)/mSelectButton");
			Assert.Contains("mName: \"Ember\"", game.WaitForScreen("mElementPrefab_0", 10));
			game.Send("click " + select + "mListContainer/mListPrefab(Clone)/mGrid/mElementPrefab_0_0/mDragonInfo");
			Assert.Contains("mTypeLabel: \"Fire dragon\"", game.WaitForScreen("\"Fire dragon\"", 10));
			game.Send("click " + dialog + "mStartButton");
			Assert.Contains("mProgressLabel", game.WaitForScreen("mProgressLabel", 10));
			string actions = "";
			for (int i = 0; i < 20 && !(actions = game.Get("_debug/actions") ?? "").Contains("clean_obstacle_dragon"); i++)
			{
				game.Send("wait 1");
				game.Screen();
			}
			Assert.Contains("\"name\":\"clean_obstacle_dragon\",\"params\":{\"item_id\":10,\"type_id\":\"rock_dragon\",\"clean_for_real\":false,\"id_1\":7", actions);

			// Cleaning takes 10 s; a tap then takes the rock away for its 30 gold.
			game.Send("wait 11");
			game.Send("tap 10");
			Assert.Contains("\"1,030\"", game.WaitForScreen("\"1,030\"", 15));
		}
	}

	[Fact]
	public void AFireDragonIsSentOnTheCavesDragonQuest()
	{
		using (var game = new GameRun())
		{
			Start(game);
			string task = "GuiManager/Dialogs/DialogDragonTask(Clone)/";
			string select = "GuiManager/Dialogs/DialogDragonSelection(Clone)/";
			// The cave (9) opens its task: one slot for a fire dragon, its rewards shown.
			game.Send("tap 9");
			Assert.Contains("mLabel: \"open_button\"", game.WaitForScreen("ScreenObstacle", 10));
			game.Send("click GuiManager/Screens/ScreenObstacle(Clone)/mRemoveButton/mButton");
			string dialog = game.WaitForScreen("RandomRewardElement(Clone)chest", 10);
			Assert.Contains("mHeaderLabel: \"Dragon cave\"", dialog);
			Assert.Contains("RewardElement(Clone)", dialog);
			game.Send("click " + task + "mSelectDragonElements/DialogDragonTaskElement(Clone)/mSelectButton/mButton");
			game.WaitForScreen("mElementPrefab_0", 10);
			game.Send("click " + select + "mListContainer/mListPrefab(Clone)/mGrid/mElementPrefab_0_0/mDragonInfo");
			Assert.Contains("mDragonTypeLabel: \"Ember\"", game.WaitForScreen("\"Ember\"", 10));
			game.Send("click " + task + "mStartButton");
			// The quest runs: the cave's screen shows its timer, the server gets the dragon sent.
			Assert.Contains("mProgressLabel", game.WaitForScreen("mProgressLabel", 10));
			string actions = "";
			for (int i = 0; i < 20 && !(actions = game.Get("_debug/actions") ?? "").Contains("clean_dragon_quest"); i++)
			{
				game.Send("wait 1");
				game.Screen();
			}
			Assert.Contains("\"name\":\"clean_dragon_quest\",\"params\":{\"item_id\":9,\"type_id\":\"quest_cave\",\"id_1\":7", actions);
			Assert.Contains("\"name\":\"set_quest_known\",\"params\":{\"quest_id\":\"quest_cave_task\"", actions);
		}
	}

	/// <summary>Ember (7) sent on the cave's (9) dragon quest from the cave's task dialog; the cave's screen then shows the quest's timer.</summary>
	static void SendEmberOnTheCavesQuest(GameRun game, Action<GameRun> inTheTask = null)
	{
		string task = "GuiManager/Dialogs/DialogDragonTask(Clone)/";
		game.Send("tap 9");
		game.WaitForScreen("ScreenObstacle", 10);
		game.Send("click GuiManager/Screens/ScreenObstacle(Clone)/mRemoveButton/mButton");
		game.WaitForScreen("RandomRewardElement(Clone)chest", 10);
		inTheTask?.Invoke(game);
		game.Send("click " + task + "mSelectDragonElements/DialogDragonTaskElement(Clone)/mSelectButton/mButton");
		game.WaitForScreen("mElementPrefab_0", 10);
		game.Send("click GuiManager/Dialogs/DialogDragonSelection(Clone)/mListContainer/mListPrefab(Clone)/mGrid/mElementPrefab_0_0/mDragonInfo");
		game.WaitForScreen("\"Ember\"", 10);
		game.Send("click " + task + "mStartButton");
		game.WaitForScreen("mProgressLabel", 10);
	}

	[Fact]
	public void WhenTheCavesQuestIsOverATapShowsItsRewardsTheirCollectionPaysThemAndFreesTheDragon()
	{
		using (var game = new GameRun())
		{
			Start(game);
			SendEmberOnTheCavesQuest(game);
			// The quest takes 10 s; then a tap on the cave brings Ember back and opens the complete
			// dialog with the cave's rewards: its chest's 20 gold and the quest's 5 xp.
			game.Send("wait 11");
			game.Send("tap 9");
			string dialog = game.WaitForScreen("DialogQuestComplete(Clone)", 10);
			Assert.Contains("mCountLabel: \"20\"", dialog);
			Assert.Contains("mCountLabel: \"5\"", dialog);
			Assert.Contains("mText: \"Your dragon is back from the cave with its find!\"", dialog);
			game.Send("click GuiManager/Dialogs/DialogQuestComplete(Clone)/mReceiveButton");
			string main = game.WaitForScreen("\"1,020\"", 15);
			Assert.Contains("mExpirienceProgressbar [0.05]", main);
			Assert.DoesNotContain("DialogQuestComplete", main);
			Assert.Contains("\"name\":\"collect_reward_dragon_quest\",\"params\":{\"item_id\":9", game.WaitForAction("collect_reward_dragon_quest"));

			// Ember is free again: it can be sent to the rock (10) at once.
			string dialog2 = "GuiManager/Dialogs/DialogObstacleCleanDragonSelection(Clone)/";
			game.Send("tap 10");
			game.WaitForScreen("ScreenObstacle", 10);
			game.Send("click GuiManager/Screens/ScreenObstacle(Clone)/mRemoveButton/mButton");
			game.WaitForScreen("DialogObstacleCleanDragonSelection", 10);
			game.Send("click " + dialog2 + "mListContainer/mListPrefab(Clone)/mGrid/mElementPrefab(Clone)/mSelectButton");
			game.WaitForScreen("mElementPrefab_0", 10);
			game.Send("click GuiManager/Dialogs/DialogDragonSelection(Clone)/mListContainer/mListPrefab(Clone)/mGrid/mElementPrefab_0_0/mDragonInfo");
			game.WaitForScreen("\"Fire dragon\"", 10);
			game.Send("click " + dialog2 + "mStartButton");
			Assert.Contains("\"name\":\"clean_obstacle_dragon\",\"params\":{\"item_id\":10,\"type_id\":\"rock_dragon\",\"clean_for_real\":false,\"id_1\":7", game.WaitForAction("clean_obstacle_dragon"));
		}
	}

	static int Crystals(string screen)
	{
		return int.Parse(Regex.Match(screen, "mRealBalanceLable\\s+mLabel: \"(\\d+)\"").Groups[1].Value);
	}

	[Fact]
	public void TheCavesQuestSpedUpForACrystalHasItsRewardReadyAtOnce()
	{
		using (var game = new GameRun())
		{
			Start(game);
			SendEmberOnTheCavesQuest(game);
			int crystals = Crystals(game.Screen());
			// The cave's screen offers the speed-up while the quest runs: the quest's state is bought.
			game.Send("click GuiManager/Screens/ScreenObstacle(Clone)/mSpeedUpButton/mButton");
			game.WaitForScreen("DialogYesNo(Clone)", 5);
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			string actions = game.WaitForAction("buy_next_state");
			Assert.Contains("\"name\":\"buy_next_state\",\"params\":{\"item_id\":9,\"state_id\":1,\"type_id\":\"quest_cave\"", actions);
			Assert.Equal(crystals - 1, Crystals(game.Screen()));
			// The cave's reward waits for its tap before the quest's 10 s are over.
			game.Send("tap 9");
			Assert.Contains("mCountLabel: \"20\"", game.WaitForScreen("DialogQuestComplete(Clone)", 5));
			Assert.DoesNotContain("\"name\":\"tick\",\"params\":{\"item_id\":9", game.Get("_debug/actions"));
		}
	}

	[Fact]
	public void TheCavesRewardDrawnAgainForTwoCrystalsIsTheOneTheQuestGives()
	{
		using (var game = new GameRun())
		{
			Start(game);
			int crystals = 0;
			// In the task dialog the cave's chest (20 gold) is drawn again: the other reward, a sack of 40 food.
			SendEmberOnTheCavesQuest(game, g =>
			{
				crystals = Crystals(g.Screen());
				g.Send("click GuiManager/Dialogs/DialogDragonTask(Clone)/mRerandomButton");
				g.WaitForScreen("DialogYesNo(Clone)", 5);
				g.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
				Assert.Contains("\"name\":\"rerandom_reward_dragon_quest\",\"params\":{\"item_id\":9", g.WaitForAction("rerandom_reward_dragon_quest"));
				Assert.Equal(crystals - 2, Crystals(g.Screen()));
			});
			game.Send("wait 11");
			game.Send("tap 9");
			string dialog = game.WaitForScreen("DialogQuestComplete(Clone)", 10);
			Assert.Contains("mCountLabel: \"40\"", dialog);
			Assert.DoesNotContain("mCountLabel: \"20\"", dialog);
		}
	}
}
