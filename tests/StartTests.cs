using Xunit;

/// <summary>The program's start, as the README's start command runs it.</summary>
public class StartTests
{
	[Fact]
	public void StartLogsInLoadsThePlayerAndShowsTheMainScreenWithItsResources()
	{
		using (var game = new GameRun())
		{
			// The player state that the server hands out: 1000 gold, 500 food, 50 crystals (the
			// counters count up to them).
			string screen = game.WaitForScreen("\"1,000\"");
			Assert.Contains("ScreenMain", screen);
			Assert.Contains("\"1,000\"", screen);
			Assert.Contains("\"500\"", screen);
			// The first batch of the session reached the server.
			for (int i = 0; i < 30 && !(game.Get("_debug/actions") ?? "").Contains("set_player_name"); i++)
			{
				game.Send("wait 1");
				game.Screen();
			}
			Assert.Contains("set_player_name", game.Get("_debug/actions"));
			// The start's last tasks ran: the loading dialog is closed.
			screen = game.Screen();
			Assert.DoesNotContain("DialogLoading", screen);
			// At level 1 the news banner (its event opens at level 4) is not counted on the HUD.
			Assert.DoesNotContain("mNewsCounter", screen);
		}
	}

	[Fact]
	public void AServerThatIsDownGivesTheGamesErrorDialog()
	{
		using (var game = new GameRun(withServer: false))
		{
			string screen = game.WaitForScreen("NativeDialog", 60);
			Assert.Contains("Server connection error", screen);
			Assert.DoesNotContain("ScreenMain", screen);
		}
	}
}
