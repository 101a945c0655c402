using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The platform services' jobs, each from the program's start through the host.</summary>
public class PlatformJobTests
{
	const string Options = "GuiManager/Dialogs/DialogAppOptions(Clone)/";

	[Fact]
	public void PauseSchedulesTheRemindersOnTheDeviceAndResumeClearsThem()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("ScreenPlayer");
			game.CloseDailyRewards();
			game.Send("pause");
			game.Screen();
			string log = game.Log;
			Assert.Matches("SEND .* DailyRewardReady", log);
			Assert.Contains("LocalNotification.ScheduleNotification", log);
			Assert.DoesNotContain("LocalNotification.CancelAllAlarms", log);

			game.Send("resume");
			game.Screen();
			Assert.Contains("LocalNotification.CancelAllAlarms", game.Log);
		}
	}

	[Fact]
	public void AnalyticsEventsReachTheServersCollector()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("ScreenPlayer");
			game.CloseDailyRewards();
			string logs = "";
			for (int i = 0; i < 20 && !(Regex.Matches(logs, "track_app_start").Count > 1 && logs.Contains("\"appstart\"")); i++)
			{
				game.Send("wait 1");
				game.Screen();
				logs = game.Get("_debug/logs") ?? "";
			}
			Assert.Contains("/collector/local/evt/", logs);
			Assert.Contains("\"app_load_start\"", logs);
			Assert.Contains("\"app_load_end\"", logs);
			Assert.Contains("/collector/local/prf/", logs);
			Assert.Contains("/mobile/track_app_start/", logs);
			// The user id hash that UserEventRequest.Init makes from the session.
			Assert.Matches("\"s\":\"[1-9][0-9]*\"", logs);
			// The first interaction's conversion event (ConversionVerticaSender).
			Assert.Contains("\"n\":\"first_interaction_required\",\"st1\":\"appstart\"", logs);

			// The next start on the same data folder is no install: track_app_start says so, the loading steps are not_first.
			game.Restart();
			game.WaitForScreen("ScreenPlayer");
			game.CloseDailyRewards();
			for (int i = 0; i < 20 && Regex.Matches(logs, "track_app_start").Count < 4; i++)
			{
				game.Send("wait 1");
				game.Screen();
				logs = game.Get("_debug/logs") ?? "";
			}
			string first = logs.Substring(0, logs.LastIndexOf("\"app_load_start\"")), next = logs.Substring(first.Length);
			Assert.Contains(".first\",\"st3\":\"_010_loading_begin\"", first);
			Assert.Contains("\"install\":\"true\"", first);
			Assert.Contains(".not_first\",\"st3\":\"_010_loading_begin\"", next);
			Assert.Contains("\"install\":\"false\"", next);
			Assert.DoesNotContain("\"install\":\"true\"", next);
		}
	}

	[Fact]
	public void OptionsKeepMusicAndSoundAndWithRemindersOffPauseSendsOnlyTheUndisconnectableOnes()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("ScreenPlayer");
			game.CloseDailyRewards();
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mOptionsButton");
			string options = game.WaitForScreen("DialogAppOptions");
			Assert.Contains("mNoticesCheckbox [on]", options);
			// Past the tutorial, buys for crystals are confirmed (the tutorial turns it off).
			Assert.Contains("mConfirmationCheckbox [on]", options);
			game.Send("slide " + Options + "mMusicSlider 0.3");
			game.Send("slide " + Options + "mSoundSlider 0");
			game.Send("click " + Options + "mNoticesCheckbox");
			game.Send("click " + Options + "mCloseButton");
			game.Send("wait 1");
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mOptionsButton");
			string screen = game.WaitForScreen("DialogAppOptions");
			Assert.Contains("mMusicSlider [0.3]", screen);
			Assert.Contains("mSoundSlider [0]", screen);
			Assert.Contains("mNoticesCheckbox [off]", screen);

			game.Send("pause");
			game.Screen();
			string log = game.Log;
			Assert.Matches("INVALID .* DailyRewardReady", log);
			Assert.Matches("SEND .* NONDISCONNECTABLE_REFERAL_MESSAGE", log);
		}
	}

	[Fact]
	public void ChoosingRussianRestartsTheGameWithRussianStrings()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("ScreenPlayer");
			game.CloseDailyRewards();
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mOptionsButton");
			Assert.Contains("mCaptionLabel: \"Options\"", game.WaitForScreen("DialogAppOptions"));
			game.Send("click " + Options + "mLangaugeButton");
			string list = game.WaitForScreen("DialogLanguageSelection");
			Assert.Contains("mLanguageLabel: \"Русский\"", list);
			game.Send("click GuiManager/Dialogs/DialogLanguageSelection(Clone)/mGrid/LanguageSelectionListElement(Clone)[1]/mButton");
			Assert.Contains("Choose a language", game.WaitForScreen("DialogYesNo"));
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			game.Send("wait 3");

			game.WaitForScreen("ScreenPlayer");
			game.CloseDailyRewards();
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mOptionsButton");
			string screen = game.WaitForScreen("DialogAppOptions");
			Assert.Contains("mCaptionLabel: \"Настройки\"", screen);
			Assert.Contains("mLangaugeButtonLabel: \"Русский\"", screen);
		}
	}

	[Fact]
	public void ACrystalPackIsNotPaidSoNoCrystalsComeAndThePaymentRouteIsNeverAsked()
	{
		using (var game = new GameRun())
		{
			// The balances are read once the main screen has settled.
			game.WaitForScreen("goToLobbyButton");
			game.CloseDailyRewards();
			game.Send("wait 3");
			string before = Regex.Match(game.Screen(), "mRealBalanceLable\\s+mLabel: \"([^\"]*)\"").Groups[1].Value;
			game.Send("click GuiManager/Screens/ScreenPlayer(Clone)/mRealBalanceButton");
			Assert.Contains("mNameLabel: \"real_pack_small\"", game.WaitForScreen("MarketElement_0"));
			game.Send("click GuiManager/Dialogs/DialogMarket(Clone)/mScrollerGrid/MarketElement_0/mBuyButton");
			game.Send("wait 2");

			string screen = game.Screen();
			Assert.DoesNotContain("DialogPurchaseWait", screen);
			Assert.Contains("mRealBalanceLable\n        mLabel: \"" + before + "\"", screen.Replace("\r", ""));
			Assert.Contains("purchaseFailedEvent", game.Log);
			// The wait screen was shown: its first text was looked up (past the tutorial no screen reports reach the server).
			Assert.Contains("purchase_wait_1", game.Log);
			Assert.DoesNotContain("/payment", game.Get("_debug/requests"));
		}
	}

	[Fact]
	public void AnAdRewardFromTheServerGivesItsGoldThroughTheAdRewardService()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("ScreenPlayer");
			game.CloseDailyRewards();
			string requests = "";
			for (int i = 0; i < 20 && !requests.Contains("\"/batch\""); i++)
			{
				game.Send("wait 1");
				game.Screen();
				requests = game.Get("_debug/requests") ?? "";
			}
			string uid = Regex.Match(requests, "\"social_id\":\\s*\"(u\\d+)\"").Groups[1].Value;
			using (var client = new HttpClient())
				client.PostAsync("http://127.0.0.1:" + game.Port + "/_debug/service/ad_reward?uid=" + uid,
					new StringContent("{\"reward\":\"1.game_balance-50\",\"referrer\":\"unity_ads\"}", Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();

			// The next batch's reply carries the reward; opening the friends dialog makes one (its friends count).
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mFriendsButton");
			Assert.Contains("mLabel: \"1,050\"", game.WaitForScreen("\"1,050\"", 30));
			Assert.Contains("ShowWindow - DialogAdReward", game.Log);
			// Its window waits behind the friends dialog: the reward's 50 gold, closed by its button.
			game.Send("click GuiManager/Dialogs/DialogFriends(Clone)/CloseButton");
			string dialog = game.WaitForScreen("DialogQuestComplete(Clone)", 10);
			Assert.Contains("mCountLabel: \"50\"", dialog);
			Assert.Matches("mReceiveButton\\s+Label: \"Close\"", dialog);
			Assert.Contains("mCaption: \"dlf_reward_label\"", dialog);
			game.Send("click GuiManager/Dialogs/DialogQuestComplete(Clone)/mReceiveButton");
			Assert.DoesNotContain("DialogQuestComplete", game.WaitForScreen("  Dialogs\n  Loading", 10));
		}
	}

	// The client reports env "development" (HaxeSharedLogicLoader), under which the shared logic takes the
	// cheats that CheatCommands sends; under any other env they are refused.
	[Theory]
	[InlineData("development", 1100)]
	[InlineData("production", 1000)]
	public void CheatGoldIsGivenOnlyUnderTheDevelopmentEnv(string env, double gold)
	{
		var device = new SharedLogicTests.Environment { Env = env };
		var context = new mimevel.core.Context(device);
		context.init(System.IO.File.ReadAllText(System.IO.Path.Combine(GameRun.Root, "Assets/Bundles/defs.json")), "1");
		object response = haxe.Json.parse("{}");
		haxe.root.Reflect.setField(response, "gamedata", haxe.Json.parse(System.IO.File.ReadAllText(System.IO.Path.Combine(GameRun.Root, "Assets/Server/gamedata.json"))));
		context.handle_server_response(response);
		device.Now = haxe.lang.Runtime.toDouble(context.storage.getProperty("options.last_command_time", true)) + 1000;

		object args = haxe.Json.parse("{\"name\":\"gold\",\"amount\":100}");
		haxe.root.Reflect.setField(args, "command_id", haxe.lang.Runtime.toInt(context.storage.getProperty("options.last_command_id", true)) + 1);
		haxe.root.Reflect.setField(args, "time", device.Now);
		object error = haxe.root.Reflect.field(context.execute("cheat_give_resource", args, null), "error");

		Assert.Equal(env != "development", error != null);
		Assert.Equal(gold, haxe.lang.Runtime.toDouble(context.storage.getProperty("player.game_balance", true)));
	}

	// The energy dialog (the league's energy bar button) offers the energy ad while the energy is below its
	// maximum (it closes itself at full energy): the player here starts with 5 of 10 (energy_spent.json).
	[Fact]
	public void TheEnergyDialogsAdIsWatchedToTheEndAndGivesItsEnergy()
	{
		const string League = "GuiManager/Screens/DLFScreenLeague(Clone)/";
		const string Energy = "mBattleEnergySliderMediator\\s+mProgressbar \\[[0-9.]+\\]\\s+mLabel: \"";
		using (var game = new GameRun(state: "energy_spent.json"))
		{
			game.WaitForScreen("goToLobbyButton");
			game.CloseDailyRewards();
			game.Send("wait 5");
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/goToLobbyButton");
			game.WaitForScreen("island_0", 60);
			game.Send("click " + League + "mLeagueZoomButton");
			Assert.Matches(Energy + "5\"", game.WaitForScreen("mLabel: \"5\"", 10));
			game.Send("click " + League + "mBattleEnergySliderMediator/mButton");
			Assert.Contains("_rewardCountLabel: \"3\"", game.WaitForScreen("DialogRestoreEnergy(Clone)", 10));

			game.Send("click GuiManager/Dialogs/DialogRestoreEnergy(Clone)/_adWidget/_button");
			// The ad then waits out its time: its button gives way to the blocker and the timer.
			string screen = game.WaitForScreen("_adTimerRoot", 15);
			Assert.Matches(Energy + "8\"", screen);
			Assert.Matches("_adWidget\\s+_blocker\\s+_rewardCountLabel: \"3\"\\s+_timeLabel: \"[0-9]+m [0-9]+s\"", screen);
			Assert.Contains("Advertisement: ad video_energy shown to the end", game.Log);
			// The batch goes out at home (the league map zoomed out, then closed).
			game.Send("click GuiManager/Dialogs/DialogRestoreEnergy(Clone)/_closeButton");
			game.Send("click " + League + "mHomeButton");
			game.Send("wait 2");
			game.Send("click " + League + "mCancelButton");
			for (int i = 0; i < 20 && !(game.Get("_debug/actions") ?? "").Contains("update_ad_state"); i++)
			{
				game.Send("wait 1");
				game.Screen();
			}
			Assert.Contains("\"zoneId\":\"video_energy\"", game.Get("_debug/actions"));
		}
	}

	// The debug panel (debug builds): its arrow button opens it, the guild debug tab holds GODMODE, whose
	// cheats the shared logic takes under the client's env "development": level 24's xp, then more than the
	// table holds (the last level, 25). From level 4 the news banner and the claw event are open to the player: the
	// player starts at level 4 (level_4.json), so the news open at start behind the daily rewards, and the HUD shows its
	// news button.
	[Fact]
	public void TheDebugPanelsGodmodeCheatGivesTheResourcesAndTheLastLevel()
	{
		using (var game = new GameRun(state: "level_4.json"))
		{
			game.WaitForScreen("ScreenPlayer");
			game.CloseDailyRewards();
			game.WaitForScreen("DialogNews(Clone)");
			game.Send("click GuiManager/Dialogs/DialogNews(Clone)/closeButton");
			Assert.Contains("button: \"<\"", game.Ask("gui"));
			Assert.Contains("tab: \"GuildDebugService\"", game.Ask("gui <"));
			Assert.Contains("button: \"GODMODE\"", game.Ask("gui GuildDebugService"));
			game.Ask("gui GODMODE");
			string screen = game.WaitForScreen("1,074M", 10);
			Assert.Matches("mGameBalanceLable\\s+mLabel: \"1,074M\"", screen);
			Assert.Matches("mRealBalanceLable\\s+mLabel: \"1,074M\"", screen);
			for (int i = 0; i < 20 && !(game.Get("_debug/actions") ?? "").Contains("cheat_give_resource"); i++)
			{
				game.Send("wait 1");
				game.Screen();
			}
			Assert.Contains("cheat_give_resource", game.Get("_debug/actions"));
			Assert.Contains("mLevelLabel: \"25\"", game.Screen());
			Assert.DoesNotContain("Catch on cheat_set_level", game.Log);
			for (int i = 0; i < 5 && game.Screen().Contains("DialogLevelUp(Clone)"); i++)
			{
				game.Send("click GuiManager/Dialogs/DialogLevelUp(Clone)/mCloseButton");
				game.Send("wait 2");
			}

			// The HUD's news button: the banner's event page.
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mNewsButton");
			screen = game.WaitForScreen("DialogNews(Clone)", 10);
			Assert.Contains("LABEL1: \"news_banner_text\"", screen);
			Assert.Contains("mDescriptionLabel: \"news_text\"", screen);
			game.Send("click GuiManager/Dialogs/DialogNews(Clone)/closeButton");
			game.WaitForScreen("  Dialogs\n  Loading", 10);
			// A tap on the fire habitat (4) drops the claw (one click is all it needs): its timer shows on the HUD.
			game.Send("tap 4");
			Assert.Contains("\"name\":\"create_claw\"", game.WaitForAction("create_claw"));
			Assert.Contains("ClawTimerButton(Clone)", game.WaitForScreen("ClawTimerButton(Clone)", 10));
			string log = game.Log;
			Assert.DoesNotContain("at DialogNewsViewModel.", log);
			Assert.DoesNotContain("at ComplexLocalizedLabel.", log);
		}
	}
}
