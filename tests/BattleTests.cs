using Xunit;

/// <summary>The battle jobs, each from the program's start (the league map lives in the battle scene).</summary>
public class BattleTests
{
	const string Lobby = "GuiManager/Screens/ScreenMain(Clone)/goToLobbyButton";

	// A switch of scene while the main scene still loads is refused: its last tasks run a few seconds
	// after the main screen shows.
	static void StartAtHome(GameRun game)
	{
		game.CloseDailyRewards();
		game.WaitForScreen("goToLobbyButton");
		game.Send("wait 5");
	}

	const string League = "GuiManager/Screens/DLFScreenLeague(Clone)/";
	const string Team = "GuiManager/Dialogs/DLFDialogSelectDragonsTeam(Clone)/";
	const string Hud = "GuiManager/Screens/DLFScreenBattleHUD(Clone)/";

	/// <summary>From the start to the battle's screen: the league's enemy fought with the first dragons of the list as the team
	/// (the start state's dragon 7 alone by default).</summary>
	static string StartBattle(GameRun game, int dragons = 1)
	{
		StartAtHome(game);
		game.Send("click " + Lobby);
		game.WaitForScreen("island_0", 60);
		game.Send("wait 3");
		game.Send("click " + League + "mLeagueZoomButton");
		game.Send("wait 1");
		game.Send("click " + League + "mLeagueIslands/island_0");
		game.WaitForScreen("dlf_dialog_tournament_fight", 20);
		game.Send("click GuiManager/Dialogs/DropDownButtonDialog(Clone)<DropDownButtonDialogViewModel>/_button");
		Assert.Contains("mName: \"Ember\"", game.WaitForScreen("mElementPrefab_0", 20));
		PickTeam(game, dragons);
		string screen = game.WaitForScreen("0_Slot", 60);
		// The player's first turn comes once the battle's start has played.
		game.Send("wait 3");
		return screen;
	}

	/// <summary>The team dialog: the first dragons picked and applied, and the player, short of a full team, goes on.</summary>
	static void PickTeam(GameRun game, int dragons)
	{
		// Past the tutorial the list's rows are copies of one prepared row (mElementPrefab(Clone)): each name holds its index twice.
		for (int i = 0; i < dragons; i++)
			game.Send("click " + Team + "mList/mGrid/mElementPrefab_" + i + "_" + i + "/mDragonInfo");
		game.Send("click " + Team + "mApplySelectedDragonsButton");
		// Fewer dragons than the three a team holds: the player is asked to go on.
		game.WaitForScreen("DialogYesNo(Clone)", 20);
		game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
	}

	/// <summary>The battle fought to the winner's screen: the healing super skill, then the skill each turn.</summary>
	static string Win(GameRun game)
	{
		// The super skill costs 5 crystals, asked first.
		game.Send("click " + Hud + "mSuperSkillBar/mSuperSkillItemPrefab(Clone)");
		Assert.Contains("mCostValueLabel: \"5\"", game.WaitForScreen("DialogYesNo(Clone)", 10));
		game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
		// Each turn: the enemy's answer, then the player's skill.
		for (int turn = 0; turn < 6 && !game.Screen().Contains("DLFScreenWinner"); turn++)
		{
			game.Send("wait 8");
			game.Send("click " + Hud + "mSkillBar/0_Slot");
		}
		return game.WaitForScreen("DLFScreenWinner", 20);
	}

	[Fact]
	public void AFightPickedOnTheLeagueMapStartsWithTheTeamPickedForIt()
	{
		// Half the energy spent long before the start (energy_regained.json): it has come back, and the
		// team picked counts (an energy tick always due kept the team's update waiting).
		using (var game = new GameRun(state: "energy_regained.json"))
		{
			string screen = StartBattle(game);
			Assert.Contains("DLFScreenBattleHUD(Clone)", screen);
			Assert.DoesNotContain("DLFScreenLeague(Clone)", screen);
			string actions = game.Get("_debug/actions");
			Assert.Contains("\"name\":\"DLFUpdateDragonTeam\",\"params\":{\"selectedDragons\":[7]", actions);
			Assert.Contains("\"name\":\"DLFStartBattle\",\"params\":{\"field_type\":\"air\",\"battle_type\":\"custom_battle\",\"enemy_ids\":[\"enemy_1\"]", actions);
		}
	}

	[Fact]
	public void ABattleIsFoughtWithASuperSkillAndSkillsToTheWinnersScreen()
	{
		using (var game = new GameRun())
		{
			StartBattle(game);
			Assert.Contains("DLFScreenWinner(Clone)", Win(game));
			string actions = game.WaitForAction("DLFEndBattle");
			Assert.Contains("\"command_state\":3,\"skill_id\":\"1\"", actions);
			Assert.Contains("\"command_state\":2,\"skill_id\":\"1\"", actions);
			Assert.Contains("\"name\":\"DLFEndBattle\",\"params\":{\"battle_type\":\"custom_battle\"", actions);
			// Closing the winner's screen goes back to the league map, its one enemy beaten.
			game.Send("click GuiManager/Screens/DLFScreenWinner(Clone)/mButtonClose");
			Assert.Contains("DLFScreenLeague(Clone)", game.WaitForScreen("DLFScreenLeague(Clone)", 30));
		}
	}

	[Fact]
	public void ATurnChangesToTheTeamsSecondDragon()
	{
		// A second fire dragon (12) beside the start state's one.
		using (var game = new GameRun(state: "two_dragons.json"))
		{
			StartBattle(game, 2);
			game.Send("click " + Hud + "mButtonChangeDragon");
			string dialog = game.WaitForScreen("DLFDialogBattleDragonSelection(Clone)", 10);
			// The team in its order (12 first, in the fight), each with its health.
			Assert.Matches("mDragonName: \"Blaze\"[^$]*mHealth: \"71/71\"[^$]*mDragonName: \"Ember\"", dialog);
			game.Send("wait 1");
			game.Send("click GuiManager/Dialogs/DLFDialogBattleDragonSelection(Clone)/mRootGrid/mItemPref(Clone)[1]/mSelectButton");
			// Ember fights on; the turn's actions go up with the battle's end (the player gives up).
			Assert.Contains("dragonName: \"Ember\"", game.WaitForScreen("dragonName: \"Ember\"", 20));
			game.Send("wait 5");
			game.Send("click " + Hud + "mButtonSurrender");
			game.WaitForScreen("DialogYesNo(Clone)", 10);
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			Assert.Matches("\"name\":\"DLFTurnAction\",\"params\":{\"battle_type\":\"custom_battle\",\"command_state\":1,\"skill_id\":\"\",\"new_dragonId\":\"\\w+\\$7\"", game.WaitForAction("DLFEndBattle"));
		}
	}

	[Fact]
	public void ATurnLeftUnplayedIsSkippedWhenItsTimeIsUp()
	{
		using (var game = new GameRun())
		{
			StartBattle(game);
			// The turn's 91 s: 60 s of the skill prompt, then a countdown of 31 s, then the turn goes to the enemy.
			Assert.Contains("dlf_battle_log_DLFBeginPlayerTurnCommand", game.WaitForScreen("dlf_battle_log_DLFBeginPlayerTurnCommand", 120));
			game.WaitForScreen("mBattleLogMessageLable: \"dlf_change_turn\"", 60);
			// The enemy's turn, then the player's again: giving up sends the skip with the battle's end.
			game.WaitForScreen("0_Slot", 30);
			game.Send("wait 5");
			game.Send("click " + Hud + "mButtonSurrender");
			game.WaitForScreen("DialogYesNo(Clone)", 10);
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			string actions = game.WaitForAction("DLFEndBattle");
			Assert.Contains("\"name\":\"DLFTurnAction\",\"params\":{\"battle_type\":\"custom_battle\",\"command_state\":4", actions);
		}
	}

	[Fact]
	public void AWinRaisesTheDragonsRankAndTheFinishedLeaguesRewardIsCollected()
	{
		// Ember has 9 victories: the tenth makes rank 1.
		using (var game = new GameRun(state: "rank_up.json"))
		{
			StartBattle(game);
			Assert.Contains("DLFDialogDragonNewRank(Clone)", Win(game));
			// Its dragon's preview finds the preview settings in the battle scene.
			Assert.DoesNotContain("PreviewLoader.Start", game.Log);
			game.Send("click GuiManager/Screens/DLFScreenWinner(Clone)/mButtonClose");
			game.Send("click GuiManager/Dialogs/DLFDialogDragonNewRank(Clone)/mButtonClose");
			// The league's one enemy beaten: the league is finished, its reward 100 coins.
			string screen = game.WaitForScreen("DLFDialogLeagueFinished(Clone)", 30);
			Assert.Contains("mCountLabel: \"100\"", screen);
			game.Send("click GuiManager/Dialogs/DLFDialogLeagueFinished(Clone)/mButtonClose");
			// Collected: the coins added, the next stage of the league.
			screen = game.WaitForScreen("mLabelLeagueStage: \"2\"", 30);
			Assert.Contains("mLabelLeagueStage: \"2\"", screen);
			game.Send("wait 2");
			Assert.Contains("mLabel: \"1,100\"", game.Screen());
			// The league's update after the battle carries it (the shared logic adds the reward and the stage).
			string actions = game.WaitForAction("DLFEndBattle");
			Assert.Matches("DLFEndBattle.*\"name\":\"DLFUpdateLeague\",\"params\":{\"sell_resources\":false", actions);
			// The next stage's opponents (the server's league service), each on its island with its name: the one on
			// island_5, which no island key names, is fought.
			game.WaitForScreen("mLevelLabel: \"3\"", 30);
			game.Send("wait 2");
			game.Send("click " + League + "mLeagueIslands/island_5");
			Assert.Contains("mNameLable: \"Freya\"", game.WaitForScreen("dlf_dialog_tournament_fight", 20));
			game.Send("click GuiManager/Dialogs/DropDownButtonDialog(Clone)<DropDownButtonDialogViewModel>/_button");
			game.WaitForScreen("DialogYesNo(Clone)", 20);
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			Assert.Contains("dragonName: \"Spark\"", game.WaitForScreen("0_Slot", 60));
			Assert.Contains("\"enemy_ids\":[\"opponent_2\"]", game.WaitForAction("opponent_2"));
		}
	}

	[Fact]
	public void TheTournamentsRewardIsCollectedAndItsLeaderboardSetsTheRank()
	{
		const string Tournament = "GuiManager/Dialogs/DLFDialogTournament(Clone)/";
		using (var game = new GameRun(state: "tutorial.json"))
		{
			// The tutorial skipped: the league shows the tournament.
			game.WaitForScreen("tutor_hello");
			game.Send("click GuiManager/Dialogs/DialogQuestNpc(Clone)/mSkipButton");
			game.WaitForScreen("DialogQuest(Clone)", 10);
			game.Send("click GuiManager/Dialogs/DialogQuest(Clone)<DialogQuestViewModel>/mCloseButton");
			// The server's rewards for a 20th place (60 fire essences) and a first place (the rating reward, 5 crystals),
			// brought by the lobby's batch.
			var users = System.Text.RegularExpressions.Regex.Matches(game.Get("_debug/users"), "\"uid\":\"(u\\d+)\"");
			// Ann's client has sent her 40 battle points to the tournament's top.
			var ann = System.Text.RegularExpressions.Regex.Match(game.Get("_debug/users"), "\"uid\":\"(u\\d+)\",\"key\":\"([^\"]*)\",\"name\":\"Ann\"");
			using (var client = new System.Net.Http.HttpClient())
			{
				foreach (int rank in new[] { 20, 1 })
					client.PostAsync("http://127.0.0.1:" + game.Port + "/_debug/service/tournament_reward?uid=" + users[users.Count - 1].Groups[1].Value,
						new System.Net.Http.StringContent("{\"rank\":" + rank + ",\"tournament_id\":1}")).Wait();
				client.PostAsync("http://127.0.0.1:" + game.Port + "/tournament_top", new System.Net.Http.FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string>
					{ ["social_id"] = ann.Groups[1].Value, ["auth_key"] = ann.Groups[2].Value, ["params"] = "{\"battle_points\":\"40\"}" })).Wait();
			}
			game.Send("wait 5");
			game.Send("click " + Lobby);
			game.WaitForScreen("mTournamentButton", 60);
			game.Send("wait 3");
			// The two rewards wait: the league's deferred rewards panel shows their count.
			Assert.Contains("mTournamentDeferredRewardsCounter: \"2\"", game.WaitForScreen("mTournamentDeferredRewardsCounter: \"2\"", 10));
			// The tournament's button gives the rewards first, one after the other; the second asks no room in the
			// storage (100) for the essences of the first.
			game.Send("click " + League + "mTournamentButton");
			Assert.Contains("mCountLabel: \"60\"", game.WaitForScreen("DLFDialogTournamentRewards(Clone)", 20));
			game.Send("click GuiManager/Dialogs/DLFDialogTournamentRewards(Clone)/mTakeButton");
			Assert.Contains("mCountLabel: \"5\"", game.WaitForScreen("mCountLabel: \"5\"", 10));
			game.Send("click GuiManager/Dialogs/DLFDialogTournamentRewards(Clone)/mTakeButton");
			game.Send("wait 3");
			Assert.DoesNotContain("DialogYesNo(Clone)", game.Screen());
			// No reward left: the league's deferred rewards counter is hidden with its panel.
			Assert.DoesNotContain("mTournamentDeferredRewardsCounter", game.Screen());
			// Then the tournament itself; its rewards tab shows the next reward of each kind, the rating reward among them.
			game.Send("click " + League + "mTournamentButton");
			game.WaitForScreen("mTournamentTabPrefab(Clone)", 20);
			game.Send("click " + Tournament + "mRewardsTabToggle");
			string rewards = game.WaitForScreen("mRewardsTabPrefab(Clone)", 20).Replace("\r", "");
			Assert.Matches("mRatingRewards\n\\s+mRewardsGrid\n\\s+TournamentRewardElement\\(Clone\\)(\n.*)*?\n\\s+mCountLabel: \"5\"", rewards);
			Assert.DoesNotContain("DLFRewardsTabElementMediator.Refresh", game.Log);
			// Its enemies tab: the server's opponents with their names, each once (the tournament was updated twice; the
			// tab's template is not shown).
			game.Send("click " + Tournament + "mEnemiesTabToggle");
			string enemies = game.WaitForScreen("mName: \"Ulf\"", 10);
			Assert.Equal(7, System.Text.RegularExpressions.Regex.Matches(enemies, "DLFTournamentEnemyesSelectionListElement\\(Clone\\)").Count);
			Assert.Contains("mBattlePoints: \"70\"", enemies);
			Assert.Contains("mName: \"Ulf\"", enemies);
			// The enemies' rows, the league's islands and its member info have their emblems' sprites to colour.
			Assert.DoesNotContain("possible use binding BackgroundColor", game.Log);
			// Its leaderboard (the server's tournament_top): Ann first with her points; the player third of three, its own row last.
			game.Send("click " + Tournament + "mTopUsersTabToggle");
			string top = game.WaitForScreen("DLFTournamentUserTopSelectionListElement_2", 20).Replace("\r", "");
			Assert.Matches("mName: \"Ann\"\n.*\n\\s+mBattlePoints: \"40\"\n\\s+mPlaceInTop: \"1\"", top);
			Assert.Contains("DLFTournamentUserTopSelectionListElement_2", top);
			// The tournament's next opening sends what the player did (its flush).
			game.Send("click " + Tournament + "mCloseButton");
			game.Send("wait 2");
			game.Send("click " + League + "mTournamentButton");
			string actions = game.WaitForAction("DLFTournamentSetRankCommand");
			Assert.Contains("\"name\":\"DLFCollectTournamentRewardsCommand\",\"params\":{\"rewardId\":4", actions);
			Assert.Contains("\"name\":\"DLFCollectTournamentRewardsCommand\",\"params\":{\"rewardId\":3", actions);
			Assert.Contains("\"name\":\"DLFTournamentSetRankCommand\",\"params\":{\"rank\":3", actions);
			// A forced attack on the first enemy, the first dragon its team: the battle's countdown shows the attack's
			// bonus label, its lines made (its template label has its font).
			game.Send("click " + Tournament + "mEnemiesTabToggle");
			game.WaitForScreen("mForceAttackCost", 10);
			game.Send("click " + Tournament + "mEnemiesTabRoot/mEnemiesTabPrefab(Clone)/mEnemyesGrid/DLFTournamentEnemyesSelectionListElement(Clone)<DLFEnemyesSelectionListElementViewModel>/mForceAttack");
			game.WaitForScreen("mElementPrefab_0_0", 20);
			PickTeam(game, 1);
			Assert.Contains("_localizedLable", game.WaitForScreen("DLFScreenBattleCountDown(Clone)", 60));
			game.WaitForScreen("0_Slot", 30);
			// Its hit does half again a plain hit's damage (about 32): the enemy (59) keeps 10.
			game.Send("wait 3");
			game.Send("click " + Hud + "mSkillBar/0_Slot");
			Assert.Contains("mSliderLabel: \"10/59\"", game.WaitForScreen("mSliderLabel: \"10/59\"", 20));
			Assert.DoesNotContain("possible use binding Text for", game.Log);
		}
	}

	[Fact]
	public void TheTrainingCenterOffersASkillToLearnForTheChosenDragonsSlot()
	{
		const string Center = "GuiManager/Screens/DLFScreenTrainingCenter(Clone)/";
		using (var game = new GameRun())
		{
			StartAtHome(game);
			// The start state's training center (8): its train button asks for a dragon of the battle level.
			game.Send("tap 8");
			game.WaitForScreen("DLFScreenMapTrainingCenter(Clone)", 10);
			game.Send("click GuiManager/Screens/DLFScreenMapTrainingCenter(Clone)/mTrainButton/mButton");
			Assert.Contains("mName: \"Ember\"", game.WaitForScreen("mElementPrefab_0", 10));
			game.Send("click GuiManager/Dialogs/DLFScreenTrainingSelectDragon(Clone)/mList/mGrid/mElementPrefab_0_0/mDragonInfo");
			game.Send("click GuiManager/Dialogs/DLFScreenTrainingSelectDragon(Clone)/mChooseButton");
			// The dragon's skill slots: its fire bite in the first; picking that slot lists the fire claw to learn.
			Assert.Contains("SkillName: \"fire_bite\"", game.WaitForScreen("0_DLFTrainingCenterSkillItem(Clone)", 20));
			game.Send("click " + Center + "mReplaceSkillState/mSkillsForReplacement/0_DLFTrainingCenterSkillItem(Clone)");
			Assert.Contains("SkillName: \"fire_claw\"", game.WaitForScreen("0_DLFTraininngSkillItem(Clone)", 10));
			Assert.Contains("\"name\":\"DLFUpdateDragonAvailableSkillsCommand\",\"params\":{\"dragon_id\":7", game.WaitForAction("DLFUpdateDragonAvailableSkillsCommand"));
		}
	}

	[Fact]
	public void TheLobbyButtonLoadsTheBattleSceneWithTheLeagueMapAndItsUpdate()
	{
		using (var game = new GameRun())
		{
			StartAtHome(game);
			game.Send("click " + Lobby);
			// The islands show once the league update has come back.
			string screen = game.WaitForScreen("island_0", 60);
			Assert.Contains("mLabelLeagueStage: \"1\"", screen);
			Assert.DoesNotContain("ScreenMain(Clone)", screen);
			Assert.Contains("DLFUpdateLeague", game.WaitForAction("DLFUpdateLeague"));
			// The battle scene's loading screen is closed once the league map is up.
			Assert.DoesNotContain("DLFScreenBattleLoading(Clone)", game.Screen());
			// It has played its start and final clips.
			Assert.DoesNotContain("PlayAnimation clip null", game.Log);
			// The tournament is updated too; the server's tournament service result comes back and is used: the player's
			// place third, after Friend and Ann with as many battle points (none).
			string actions = game.WaitForAction("\"service_id\":\"tournament\"");
			Assert.Contains("DLFUpdateTournamentCommand", actions);
			Assert.Contains("use_service_result", actions);
			Assert.Contains("\"rank\":3}", actions);
			// The "you are here" pointer stands on the home island (the islands' views take the islands by type: east, home, north).
			Assert.Matches("\n {10}ArchipelagIsland_1\n( {12,}.*\n)* {12}mYouHereGO\n", game.Screen());
			// The map's second archipelago: its island is bought, summoned for crystals, then entered
			// (the main scene on that archipelago).
			const string Island = League + "mArchipelagos/Archipelago_1/ArchipelagIsland_2";
			game.Send("click " + Island);
			Assert.Contains("mCostValueLabel: \"300\"", game.WaitForScreen("DialogYesNo(Clone)", 10));
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			game.WaitForScreen("SummoningFX(Clone)", 10);
			game.Send("click " + Island);
			Assert.Contains("speed_up_summon", game.WaitForScreen("DialogYesNo(Clone)", 10));
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			game.Send("wait 2");
			game.Send("click " + Island);
			game.WaitForScreen("goToLobbyButton", 60);
			actions = game.WaitForAction("\"archipelago_id\":\"archipelago_2\"");
			Assert.Contains("\"name\":\"buy_island\",\"params\":{\"type_id\":\"island_north\"", actions);
			Assert.Contains("\"name\":\"summon_island\",\"params\":{\"type_id\":\"island_north\"", actions);
			Assert.Contains("\"archipelago_id\":\"archipelago_2\"", actions);
		}
	}

	[Fact]
	public void FightingAnEnemyOfTheLeagueAsksForTheTeam()
	{
		using (var game = new GameRun())
		{
			StartAtHome(game);
			game.Send("click " + Lobby);
			game.WaitForScreen("island_0", 60);
			game.Send("wait 3");
			game.Send("click GuiManager/Screens/DLFScreenLeague(Clone)/mLeagueZoomButton");
			// The league's energy bar shows the player's energy (10 of 10).
			string energy = game.WaitForScreen("mLabel: \"10\"", 10);
			Assert.Contains("mBattleEnergySliderMediator", energy);
			Assert.Contains("mLabel: \"10\"", energy);
			// Its info button: the league's help, a line each.
			game.Send("click GuiManager/Screens/DLFScreenLeague(Clone)/mInfoButton");
			Assert.Contains("mItemMainLabel: \"helper_dragon_leauge_description\"", game.WaitForScreen("helper_dragon_leauge_description", 10));
			game.Send("click GuiManager/Dialogs/DialogHelperInfo(Clone)/CrossCloseButton");
			game.Send("wait 1");
			// The shipped league's one enemy sits on the first island.
			game.Send("click GuiManager/Screens/DLFScreenLeague(Clone)/mLeagueIslands/island_0");
			Assert.Contains("dlf_dialog_tournament_fight", game.WaitForScreen("dlf_dialog_tournament_fight", 20));
			game.Send("click GuiManager/Dialogs/DropDownButtonDialog(Clone)<DropDownButtonDialogViewModel>/_button");
			// The player has no team yet: the team dialog comes first.
			Assert.Contains("DLFDialogSelectDragonsTeam(Clone)", game.WaitForScreen("DLFDialogSelectDragonsTeam(Clone)", 20));
		}
	}
}
