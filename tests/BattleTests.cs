using Xunit;

/// <summary>The battle jobs, each from the program's start (the league map lives in the battle scene).</summary>
public class BattleTests
{
	const string Lobby = "GuiManager/Screens/ScreenMain(Clone)/goToLobbyButton";

	static string WaitForAction(GameRun game, string name, int seconds = 30)
	{
		string actions = "";
		for (int i = 0; i < seconds && !(actions = game.Get("_debug/actions") ?? "").Contains(name); i++)
		{
			game.Send("wait 1");
			game.Screen();
		}
		return actions;
	}

	[Fact]
	public void TheLobbyButtonLoadsTheBattleSceneWithTheLeagueMapAndItsUpdate()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("goToLobbyButton");
			game.Send("click " + Lobby);
			string screen = game.WaitForScreen("DLFScreenLeague(Clone)", 60);
			Assert.Contains("mLabelLeagueStage: \"1\"", screen);
			Assert.DoesNotContain("ScreenMain(Clone)", screen);
			Assert.Contains("DLFUpdateLeague", WaitForAction(game, "DLFUpdateLeague"));
		}
	}

	[Fact]
	public void FightingAnEnemyOfTheLeagueAsksForTheTeam()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("goToLobbyButton");
			game.Send("click " + Lobby);
			game.WaitForScreen("DLFScreenLeague(Clone)", 60);
			game.Send("click GuiManager/Screens/DLFScreenLeague(Clone)/mLeagueZoomButton");
			game.Send("wait 2");
			// The shipped league's one enemy sits on the first island.
			game.Send("click GuiManager/Screens/DLFScreenLeague(Clone)/mLeagueIslands/island_0");
			string screen = game.WaitForScreen("dlf_dialog_tournament_fight", 20);
			Assert.Contains("mLevelLable: \"1\"", screen);
			game.Send("click GuiManager/Dialogs/DropDownButtonDialog(Clone)<DropDownButtonDialogViewModel>/_button");
			// The player has no team yet: the team dialog comes first.
			Assert.Contains("DLFDialogSelectDragonsTeam(Clone)", game.WaitForScreen("DLFDialogSelectDragonsTeam(Clone)", 20));
		}
	}
}
