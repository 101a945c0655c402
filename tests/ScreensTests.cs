/*
 * End-to-end UI checks that drive a running game through GameRun. Each step sends a click, tap or
 * wait command addressed by a hierarchy path, then waits until a text dump of the scene contains a
 * marker and asserts on that dump, the recorded actions or the log. Most tests start from the
 * default state, while others load a named state file. At start the daily rewards dialog opens by
 * itself, so most tests first wait for a HUD element and close it before the HUD can be clicked.
 */
using Xunit;

/// <summary>The dialogs that the main screen's HUD opens.</summary>
public class ScreensTests
{
	/// <summary>
	/// Instantiated objects carry a "(Clone)" suffix in their names, so every path must include it.
	/// </summary>
	const string Main = "GuiManager/Screens/ScreenMain(Clone)/", Player = "GuiManager/Screens/ScreenPlayer(Clone)/";
	const string Dialogs = "GuiManager/Dialogs/";

	[Fact]
	public void EachHudButtonOpensItsDialogWithoutExceptions()
	{
		// The button, the dialog's root, a text of its content, its close button.
		var buttons = new[]
		{
			new[] { Main + "mMarketButton", "DialogMarket(Clone)", "\"Treasures\"", "mCloseButton" },
			new[] { Main + "mDragonBookButton", "DialogDragonBook(Clone)<DialogDragonBookViewModel>", "labelTokensCount: \"0/1\"", "book/buttonClose" },
			new[] { Main + "mOptionsButton", "DialogAppOptions(Clone)", "mMusicSlider", "mCloseButton" },
			new[] { Main + "mItemStorageButton", "DialogDefferedRewards(Clone)", "\"Fire habitat\"", "mCloseButton" },
			new[] { Player + "mFoodButton", "DialogMarket(Clone)", "food_pack_small", "mCloseButton" },
			new[] { Player + "mGameBalanceButton", "DialogMarket(Clone)", "gold_pack_small", "mCloseButton" },
			new[] { Player + "mRealBalanceButton", "DialogMarket(Clone)", "real_pack_small", "mCloseButton" },
		};
		using (var game = new GameRun())
		{
			game.WaitForScreen("mRealBalanceButton");
			game.CloseDailyRewards();
			foreach (string[] b in buttons)
			{
				game.Send("click " + b[0]);
				// Each dialog is awaited on a text of its content rather than its root, so the
				// asserts run only once the content is filled; the second argument is the wait
				// limit.
				string screen = game.WaitForScreen(b[2], 20);
				Assert.Contains(b[1], screen);
				Assert.Contains(b[2], screen);
				// The close button's path is the Dialogs root, then the dialog's name as it
				// appears in the dump (with a view-model suffix such as
				// <DialogDragonBookViewModel>), then the button's relative path.
				game.Send("click " + Dialogs + b[1] + "/" + b[3]);
				// Dialogs directly followed by Loading at the same indent means Dialogs has no
				// open child, so the next button starts with no dialog open.
				Assert.Contains("  Dialogs\n  Loading", game.WaitForScreen("  Dialogs\n  Loading", 20));
			}
			// At level 1 no news banner is open: the HUD has no news button.
			Assert.DoesNotContain("mNewsButton", game.WaitForScreen("mDragonBookButton", 20));
			// A dragon of the book opens its page: its name and its tokens.
			game.Send("click " + Main + "mDragonBookButton");
			game.WaitForScreen("labelTokensCount: \"0/1\"", 20);
			// buttons[1][1] reuses the dragon book's root, suffix included; grid/000 is the first
			// cell of the dragon list on the left page.
			game.Send("click " + Dialogs + buttons[1][1] + "/book/leftPage/contentPivot/Dragons_List_(Dragon_Book)_Prefab(Clone)<DragonListPageConentViewModel>/grid/000");
			string page = game.WaitForScreen("labelDragonName", 20);
			Assert.Contains("labelDragonName: \"Fire dragon\"", page);
			Assert.Contains("mItemTargetLabel: \"token_fire_pvp_rank_1\"", page);
			// The log is read once, after every dialog has been opened and closed, so one check
			// covers exceptions thrown by any of them.
			string log = game.Log;
			Assert.DoesNotContain("\nException:", log);
			Assert.DoesNotContain("[EXCEPTION", log);
			Assert.DoesNotContain("at PageMediator.", log);
			Assert.DoesNotContain("at DragonTokensScrollViewModel.", log);
		}
	}

	[Fact]
	public void AchievementsButtonOpensTheListAndAReachedStepIsCollected()
	{
		const string Row = Dialogs + "DialogAchievements(Clone)/achievementsScrollView/achievementsGrid/mElementPrefab_0/";
		using (var game = new GameRun())
		{
			game.WaitForScreen("mAchievementsButton");
			game.CloseDailyRewards();
			game.Send("click " + Main + "mAchievementsButton");
			Assert.Contains("mDescriptionLabel: \"achievement_first_habitat_desc\"", game.WaitForScreen("achievement_first_habitat_desc", 20));
			game.Send("click " + Row + "mGetRewardButton");
			// The default state shows 1,000 gold, so 1,020 means the row's reward was added; once
			// collected, the row no longer has a reward button.
			string screen = game.WaitForScreen("\"1,020\"", 20);
			Assert.Contains("\"1,020\"", screen);
			Assert.DoesNotContain("mGetRewardButton", screen);
			// The action shows up in _debug/actions only some time after the click, so it is
			// polled for up to 40 rounds of "wait 1" plus a screen dump; Get may return null,
			// hence the empty-string fallback.
			for (int i = 0; i < 40 && !(game.Get("_debug/actions") ?? "").Contains("collect_achievement_reward"); i++)
			{
				game.Send("wait 1");
				game.Screen();
			}
			Assert.Contains("collect_achievement_reward", game.Get("_debug/actions"));
		}
	}

	[Fact]
	public void StorageListShowsOneRowForEachStoredItem()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("mItemStorageButton");
			game.CloseDailyRewards();
			game.Send("click " + Main + "mItemStorageButton");
			string screen = game.WaitForScreen("\"Fire habitat\"", 20);
			Assert.Contains("mItems\n        mItemPrefab(Clone)", screen);
			// Exactly one name label in the dump means the list built one row, for the one stored
			// item of the default state.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "mNameLabel"));
		}
	}

	[Fact]
	public void DailyRewardsTabShowsTheMonthsDaysInPlaceOfTheAchievementsAndTodaysRewardIsTaken()
	{
		using (var game = new GameRun())
		{
			// At start the dialog opens by itself on its rewards tab; the achievements tab, then back.
			Assert.Contains("TabRewards [on]", game.WaitForScreen("TabRewards [on]"));
			game.Send("click " + Dialogs + "DialogAchievements(Clone)/TabAchievements");
			game.WaitForScreen("mElementPrefab_0", 20);
			game.Send("click " + Dialogs + "DialogAchievements(Clone)/TabRewards");
			string screen = game.WaitForScreen("DailyRewardItem(Clone)", 20);
			// The expected count is taken from the view model's constant, so the test follows it
			// if it changes.
			Assert.Equal(DialogAchievementsViewModel.MinCountVisibleReward, System.Text.RegularExpressions.Regex.Matches(screen, "DailyRewardItem\\(Clone\\)").Count);
			Assert.DoesNotContain("mElementPrefab_0", screen);
			Assert.Contains("TabRewards [on]", screen);
			// Today's reward (100 gold) is taken from its window.
			game.Send("click " + Dialogs + "DialogAchievements(Clone)/ReceiveRewardButton");
			// [\s\S]* matches across the dump's newlines, allowing any lines between the dialog's
			// root and its count label.
			Assert.Matches("DialogDailyRewardItem\\(Clone\\)<DialogDailyRewardViewModel>\n[\\s\\S]*countLabel: \"100\"", game.WaitForScreen("DialogDailyRewardItem(Clone)", 20));
			game.Send("click " + Dialogs + "DialogDailyRewardItem(Clone)<DialogDailyRewardViewModel>/receiveButton");
			// 1,100 is the default 1,000 plus the 100 gold; the extra wait checks that the balance
			// label keeps that value and that the reward window has closed.
			game.WaitForScreen("\"1,100\"", 20);
			game.Send("wait 1");
			screen = game.Screen();
			Assert.Matches("mGameBalanceLable\\s+mLabel: \"1,100\"", screen);
			Assert.DoesNotContain("DialogDailyRewardItem", screen);
			Assert.Contains("GetMonthDailyRewardCommand", game.WaitForAction("GetMonthDailyRewardCommand"));
		}
	}

	[Fact]
	public void MarketDragonInfoButtonShowsTheDragonsInfoDialog()
	{
		const string Market = Dialogs + "DialogMarket(Clone)/";
		using (var game = new GameRun())
		{
			game.WaitForScreen("mMarketButton");
			game.CloseDailyRewards();
			game.Send("click " + Main + "mMarketButton");
			game.WaitForScreen("MarketCategoryCell", 20);
			// The bracketed index picks category cell 1 of the grid; its first element,
			// MarketElement_0, is the fire dragon whose info is asserted below.
			game.Send("click " + Market + "mCategoryGrid/MarketCategoryCell(Clone)[1]/mButton");
			game.WaitForScreen("MarketElement_0", 20);
			game.Send("click " + Market + "mScrollerGrid/MarketElement_0/mInfoButton");
			string screen = game.WaitForScreen("DialogDragonInfo(Clone)", 20);
			Assert.Contains("mDragonDefNameLabel: \"Fire dragon\"", screen);
			Assert.Contains("mDragonGlowTimeLabel: \"dragon_grow_time 30s\"", screen);
			Assert.DoesNotContain("at DialogDragonInfoMediator.", game.Log);
			// Closed, the dialog destroys its preview without exceptions.
			game.Send("click " + Dialogs + "DialogDragonInfo(Clone)/mCloseButton");
			Assert.DoesNotContain("DialogDragonInfo", game.WaitForScreen("  DialogMarket(Clone)\n", 20));
			// The wait gives the preview's teardown time to run before the log is checked for
			// traces through Creature.
			game.Send("wait 1");
			Assert.DoesNotContain("at Creature.", game.Log);
		}
	}

	[Fact]
	public void SummonDialogOfALandingIslandReadsTheTextStyles()
	{
		const string Market = Dialogs + "DialogMarket(Clone)/";
		using (var game = new GameRun())
		{
			game.WaitForScreen("mMarketButton");
			game.CloseDailyRewards();
			// The island is bought twice: the first buy is awaited until "800" appears, and the
			// second until a yes/no dialog opens, after which the speed-up message is expected.
			for (int buy = 0; buy < 2; buy++)
			{
				game.Send("click " + Main + "mMarketButton");
				game.WaitForScreen("MarketCategoryCell", 20);
				game.Send("click " + Market + "mCategoryGrid/MarketCategoryCell(Clone)[5]/mButton");
				game.WaitForScreen("\"East island\"", 20);
				game.Send("click " + Market + "mScrollerGrid/MarketElement_0/mBuyButton");
				game.WaitForScreen(buy == 0 ? "\"800\"" : "DialogYesNo(Clone)", 20);
			}
			Assert.Contains("\"speed_up_title\"", game.WaitForScreen("\"speed_up_title\"", 20));
			string log = game.Log;
			Assert.DoesNotContain("Resource not found: styles", log);
			Assert.DoesNotContain("at StylePool", log);
			// The message's lines are made from its template label, font and all.
			Assert.DoesNotContain("at ComplexLocalizedLabel", log);
		}
	}
	[Fact]
	public void AQuestRewardThatCrossesALevelShowsTheLevelUpDialogWhichCloses()
	{
		const string LevelUp = Dialogs + "DialogLevelUp(Clone)/";
		// level_up.json holds a player whose first quest reward crosses into level 2, as the level
		// label asserts.
		using (var game = new GameRun(state: "level_up.json"))
		{
			game.WaitForScreen("QuestButtonElement_0");
			game.CloseDailyRewards();
			game.Send("click " + Main + "mQuestBar/mGrid/QuestButtonElement_0/mButton");
			game.WaitForScreen("quest_first_habitat_title", 20);
			game.Send("click " + Dialogs + "DialogQuest(Clone)<DialogQuestViewModel>/mActionButton");
			string screen = game.WaitForScreen("DialogLevelUp(Clone)", 20);
			Assert.Contains("mLevelLabel: \"2\"", screen);
			Assert.Contains("mWindowCaptionLabel: \"level_up_title\"", screen);
			Assert.Contains("collect_quest_reward", game.WaitForAction("collect_quest_reward"));
			game.Send("click " + LevelUp + "mCloseButton");
			// After the close, Dialogs directly followed by Loading shows that no dialog is left
			// open.
			Assert.DoesNotContain("DialogLevelUp", game.WaitForScreen("  Dialogs\n  Loading", 20));
			Assert.DoesNotContain("at DialogLevelUpMediator.", game.Log);
		}
	}

	[Fact]
	public void ADragonsPendingPerkIsSelectedOnItsScreenAndItsPerksOpenTheirInfo()
	{
		const string Dragon = "GuiManager/Screens/ScreenDragon(Clone)/";
		using (var game = new GameRun(state: "perks.json"))
		{
			game.WaitForScreen("mRealBalanceButton");
			game.CloseDailyRewards();
			// The habitat's first tap collects its coins; the next opens its screen, which lists the dragon.
			game.Send("tap 4");
			game.WaitForScreen("\"1,050\"", 10);
			game.Send("wait 2");
			game.Send("tap 4");
			game.WaitForScreen("DragonButton(Clone)", 10);
			game.Send("click GuiManager/Screens/ScreenHabitat(Clone)/mLayout/DragonButton(Clone)/mButton");
			// The dragon has a pending perk, so opening it brings up the perk selection dialog at
			// once.
			Assert.Contains("mDescriptionLabel: \"perk_breed_time_desc\"", game.WaitForScreen("DialogPerkSelection(Clone)", 20));
			game.Send("click " + Dialogs + "DialogPerkSelection(Clone)/Perk_0/SelectBtn");
			// The select_perk action is matched by its literal JSON, item id and perk id included.
			Assert.Contains("\"name\":\"select_perk\",\"params\":{\"item_id\":7,\"perk_id\":\"breed_time\"", game.WaitForAction("select_perk"));
			Assert.Contains("mValueLabel: \"10\"", game.Screen());
			game.Send("click " + Dragon + "mPerkGrid/mPerkBaseElement(Clone)");
			string screen = game.WaitForScreen("DialogPerkInfo(Clone)", 20);
			// Each \s+ spans the newlines and indentation between lines, so the regex checks that
			// these labels appear in this order inside the info row.
			Assert.Matches("mElementPrefab\\(Clone\\)\\s+mIcon\\s+mIcon\\s+mDescriptionLabel: \"perk_breed_time_desc\"\\s+mInfoLabel: \"perk_breed_time_info\"\\s+mValueLabel: \"10\"", screen);
		}
	}

	[Fact]
	public void BuyingWithTooLittleGoldOffersTheGoldPacksInstead()
	{
		const string Market = Dialogs + "DialogMarket(Clone)/";
		// poor.json leaves too little gold for the 100-gold habitat, so the buy turns into a
		// not-enough-resources question.
		using (var game = new GameRun(state: "poor.json"))
		{
			game.WaitForScreen("mMarketButton");
			game.CloseDailyRewards();
			game.Send("click " + Main + "mMarketButton");
			game.WaitForScreen("MarketCategoryCell", 20);
			game.Send("click " + Market + "mCategoryGrid/MarketCategoryCell(Clone)[2]/mButton");
			game.WaitForScreen("\"Fire habitat\"", 20);
			game.Send("click " + Market + "mScrollerGrid/MarketElement_0/mBuyButton");
			string screen = game.WaitForScreen("DialogYesNo(Clone)", 20);
			Assert.Contains("mTitleLabel: \"not_enough_resources_title\"", screen);
			Assert.Contains("mCostValueLabel: \"100\"", screen);
			game.Send("click " + Dialogs + "DialogYesNo(Clone)/mYesButton");
			screen = game.WaitForScreen("gold_pack_small", 20);
			Assert.DoesNotContain("DialogYesNo", screen);
			Assert.Contains("gold_pack_small", screen);
			// Answering yes only leads to the gold packs; no buy action may have been recorded.
			Assert.DoesNotContain("\"name\":\"buy", game.Get("_debug/actions"));
		}
	}

	[Fact]
	public void AfterTheDailyRewardsAPlayerWhoGotTheReviewGiftIsAskedToRateAndAgrees()
	{
		using (var game = new GameRun(state: "rate_us.json"))
		{
			// A returning player (tutorial done): the daily rewards open first, the rate-us dialog is queued behind.
			game.WaitForScreen("DialogAchievements(Clone)");
			game.Send("click " + Dialogs + "DialogAchievements(Clone)/mCloseButton");
			string screen = game.WaitForScreen("DialogRateUs(Clone)", 20);
			Assert.Contains("mHeaderLabel: \"rate_us_dialog_title\"", screen);
			game.Send("click " + Dialogs + "DialogRateUs(Clone)/mOkButton");
			// The trailing comma pins the status to its exact literal value.
			Assert.Contains("\"name\":\"gift_for_review_status_report\",\"params\":{\"status\":3,", game.WaitForAction("gift_for_review_status_report"));
			Assert.DoesNotContain("DialogRateUs", game.Screen());
			Assert.DoesNotContain("at Garsatia.SocialManagement.GpgService", game.Log);
		}
	}

	[Fact]
	public void TheLoadingDialogShowsAHintAndAServerLostInTheGameGivesTheErrorDialog()
	{
		using (var game = new GameRun())
		{
			// The hint may be up for half a second only: the loading dialog is looked at every tenth of a second.
			string loading = "";
			// The loop stops at the hint or once the main screen exists, after at most 300 rounds;
			// the assignment inside the condition keeps the last dump for the assert.
			for (int i = 0; i < 300 && !(loading = game.Screen()).Contains("make them grow") && !loading.Contains("ScreenMain(Clone)"); i++)
				game.Send("wait 0.1");
			Assert.Contains("mHintLabel: \"Feed your dragons to make them grow.\"", loading);
			game.WaitForScreen("\"1,000\"");
			game.CloseDailyRewards();
			// With the server stopped, each round opens and closes the market and waits, giving
			// every batch time to fail before the next round.
			game.StopServer();
			// Each failed batch counts; the third shows the connection error.
			string screen = "";
			for (int i = 0; i < 12 && !(screen = game.Screen()).Contains("NativeDialog"); i++)
			{
				game.Send("click " + Main + "mMarketButton");
				game.Send("wait 2");
				game.Send("click " + Dialogs + "DialogMarket(Clone)/mCloseButton");
				game.Send("wait 3");
			}
			// "\\n" is a literal backslash followed by n in the dump, not a newline.
			Assert.Contains("NativeDialog: server_error_title | 1002\\ncriticalErrorMessage", screen);
		}
	}

}
