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
}
