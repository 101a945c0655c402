using Xunit;

/// <summary>The battle jobs, each from the program's start (the league map lives in the battle scene).</summary>
public class BattleTests
{
	const string Lobby = "GuiManager/Screens/ScreenMain(Clone)/goToLobbyButton";

	// A switch of scene while the main scene still loads is refused: its last tasks run a few seconds
	// after the main screen shows.
	static void StartAtHome(GameRun game)
	{
		game.WaitForScreen("goToLobbyButton");
		game.Send("wait 5");
	}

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
			StartAtHome(game);
			game.Send("click " + Lobby);
			// The islands show once the league update has come back.
			string screen = game.WaitForScreen("island_0", 60);
			Assert.Contains("mLabelLeagueStage: \"1\"", screen);
			Assert.DoesNotContain("ScreenMain(Clone)", screen);
			Assert.Contains("DLFUpdateLeague", WaitForAction(game, "DLFUpdateLeague"));
			// The tournament is updated too; the server's tournament service result comes back and is used.
			string actions = WaitForAction(game, "use_service_result");
			Assert.Contains("DLFUpdateTournamentCommand", actions);
			Assert.Contains("use_service_result", actions);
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
			// The shipped league's one enemy sits on the first island.
			game.Send("click GuiManager/Screens/DLFScreenLeague(Clone)/mLeagueIslands/island_0");
			Assert.Contains("dlf_dialog_tournament_fight", game.WaitForScreen("dlf_dialog_tournament_fight", 20));
			game.Send("click GuiManager/Dialogs/DropDownButtonDialog(Clone)<DropDownButtonDialogViewModel>/_button");
			// The player has no team yet: the team dialog comes first.
			Assert.Contains("DLFDialogSelectDragonsTeam(Clone)", game.WaitForScreen("DLFDialogSelectDragonsTeam(Clone)", 20));
		}
	}
}
