using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The HUD's quest bar, quest dialogs and hints, and the tutorial, from the start.</summary>
public class TutorialTests
{
	const string QuestBar = "GuiManager/Screens/ScreenMain(Clone)/mQuestBar/mGrid/";
	const string QuestDialog = "GuiManager/Dialogs/DialogQuest(Clone)<DialogQuestViewModel>/";

	/// <summary>The screen x of a map object's corner, from the host's world listing.</summary>
	static float ScreenX(string world, string name)
	{
		Match m = Regex.Match(world, Regex.Escape(name) + @"\(Clone\) item \d+ screen (-?[\d.]+) ");
		Assert.True(m.Success, name + " not in " + world);
		return float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
	}

	[Fact]
	public void AQuestOnTheHudOpensItsDialogAndItsHintTurnsTheCameraToTheTree()
	{
		using (var game = new GameRun())
		{
			Assert.Contains("QuestButtonElement_1", game.WaitForScreen("QuestButtonElement_1"));
			game.Send("click " + QuestBar + "QuestButtonElement_1/mButton");
			string dialog = game.WaitForScreen("quest_clean_tree_title", 10);
			Assert.Contains("mConditionsLabel: \"money 0/10\"", dialog);
			Assert.Contains("\"name\":\"set_quest_known\",\"params\":{\"quest_id\":\"quest_clean_tree\"", game.WaitForAction("quest_clean_tree"));

			// Go: the condition's hint centres the camera on the tree (16,64; 16 wide), the farm at 0,64 gives the scale.
			game.Send("click " + QuestDialog + "mActionButton");
			game.Send("wait 3");
			string world = game.Ask("world");
			float tree = ScreenX(world, "tree_small"), farm = ScreenX(world, "basic_farm");
			Assert.InRange(tree + (tree - farm) / 2, 635f, 645f);
		}
	}

	const string Npc = "GuiManager/Dialogs/DialogQuestNpc(Clone)/";

	[Fact]
	public void ANewPlayerGoesThroughTheTutorialsStagesByTheMarketAndEndsIt()
	{
		using (var game = new GameRun(state: "tutorial.json"))
		{
			Assert.Contains("HintLabel: \"tutor_open_market\"", game.WaitForScreen("tutor_hello"));
			game.Send("click " + Npc + "mButton");
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mMarketButton");
			Assert.Contains("HintLabel: \"tutor_buy_water_habitat\"", game.WaitForScreen("tutor_buy_water_habitat", 10));
			game.Send("click GuiManager/Dialogs/DialogMarket(Clone)/mCategoryGrid/MarketCategoryCell(Clone)[2]/mButton");
			game.Send("wait 1");
			game.Send("click GuiManager/Dialogs/DialogMarket(Clone)/mScrollerGrid/MarketElement_1/mBuyButton");
			Assert.Contains("HintLabel: \"tutor_place_habitat\"", game.WaitForScreen("tutor_place_habitat", 10));
			// Placing the habitat completes the first quest, the last one follows: the tutorial ends.
			game.Send("click GuiManager/Screens/ScreenPlaceMapObject(Clone)/mConfirmButton/mButton");
			Assert.Contains("\"tutorial_completed\":true", game.WaitForAction("tutorial_completed"));
			Assert.DoesNotContain("DialogTutorialInfo", game.WaitForScreen("DialogQuest(Clone)", 10));
		}
	}

	[Fact]
	public void SkippingTheTutorialEndsItAndTheLeagueShowsTheTournament()
	{
		using (var game = new GameRun(state: "tutorial.json"))
		{
			game.WaitForScreen("tutor_hello");
			// In the tutorial the league shows neither the tournament's button nor its rewards panel; home, the tutorial starts again.
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/goToLobbyButton");
			game.WaitForScreen("island_0", 60);
			game.Send("wait 3");
			string league = game.Screen();
			Assert.DoesNotContain("mTournamentButton", league);
			Assert.DoesNotContain("mTournamentDeferredRewardsPanel", league);
			game.Send("click GuiManager/Screens/DLFScreenLeague(Clone)/mCancelButton");
			game.WaitForScreen("tutor_hello", 60);
			game.Send("click " + Npc + "mSkipButton");
			Assert.Contains("\"name\":\"skip_tutorial\",\"params\":{\"quests\":[\"first_tutor_quest\",\"last_tutor_quest\"]", game.WaitForAction("skip_tutorial"));
			game.WaitForScreen("DialogQuest(Clone)", 10);
			game.Send("click " + QuestDialog + "mCloseButton");
			game.Send("wait 5");
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/goToLobbyButton");
			Assert.Contains("mTournamentButton", game.WaitForScreen("mTournamentButton", 60));
		}
	}
}
