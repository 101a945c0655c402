using Xunit;

/// <summary>Guild jobs from the program's start: the guild house on the island, its guilds dialog, the guild chat.</summary>
public class GuildTests
{
	const string Search = "GuiManager/Dialogs/DialogGuilds(Clone)/_joinContent/_searchContent";

	/// <summary>Taps the guild house on the map and presses its screen's guild button.</summary>
	static string OpenGuildsDialog(GameRun game)
	{
		game.WaitForScreen("mGuildChatButton");
		string screen = "";
		for (int i = 0; i < 10 && !screen.Contains("ScreenGuildHouse"); i++)
		{
			game.Send("tap guild_house(Clone)");
			screen = game.WaitForScreen("ScreenGuildHouse", 3);
		}
		game.Send("click GuiManager/Screens/ScreenGuildHouse(Clone)/GuildButton");
		return game.WaitForScreen("DialogGuilds(Clone)", 10);
	}

	[Fact]
	public void TheGuildHouseOpensTheGuildsDialogOnTheSearchOfAPlayerWithoutAGuild()
	{
		using (var game = new GameRun())
		{
			string screen = OpenGuildsDialog(game);
			Assert.Contains("DialogGuilds(Clone)", screen);
			Assert.Contains("_searchButton", screen);
			Assert.DoesNotContain("_leaveGuildButton", screen);
			// Opening the search asks the server for the guilds: the server's second player heads Drakes.
			Assert.Contains("Drakes", game.WaitForScreen("Drakes", 10));
			Assert.Contains("/find_guild", game.Get("_debug/requests"));
		}
	}

	[Fact]
	public void SearchingByNameSendsTheNameAndShowsTheGuildsFound()
	{
		using (var game = new GameRun())
		{
			OpenGuildsDialog(game);
			game.Send("type " + Search + "/_inputLabel Dra");
			game.Send("click " + Search + "/_searchButton");
			Assert.Contains("Drakes", game.WaitForScreen("Drakes", 10));
			Assert.Contains("\\u0022Input\\u0022:\\u0022Dra\\u0022", game.Get("_debug/requests").Replace("\\\"", "\\u0022"));
		}
	}

	[Fact]
	public void TheGuildChatButtonOpensTheGuildChat()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("mGuildChatButton");
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mGuildChatButton");
			string screen = game.WaitForScreen("ScreenGuildChat(Clone)", 10);
			Assert.Contains("btnSend", screen);
			// Without a guild the chat is not connected: the mark shows.
			Assert.Contains("disconnectedMark", screen);
		}
	}
}
