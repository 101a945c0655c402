using System.Net.Http;
using Xunit;

/// <summary>Guild jobs from the program's start: the guild house on the island, its guilds dialog, the guild chat.</summary>
public class GuildTests
{
	const string Dialog = "GuiManager/Dialogs/DialogGuilds(Clone)";
	const string Search = Dialog + "/_joinContent/_searchContent";
	const string Create = Dialog + "/_editContent/_createPanel";
	const string Chat = "GuiManager/UguiCanvas/ScreenGuildChat(Clone)";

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

	/// <summary>The names that the find_guild requests asked for.</summary>
	static System.Collections.Generic.List<string> SearchedNames(GameRun game)
	{
		var names = new System.Collections.Generic.List<string>();
		foreach (var request in System.Text.Json.JsonDocument.Parse(game.Get("_debug/requests")).RootElement.EnumerateArray())
			if (request.GetProperty("path").GetString() == "/find_guild")
				names.Add(System.Text.Json.JsonDocument.Parse(request.GetProperty("fields").GetProperty("params").GetString()).RootElement.GetProperty("Input").GetString());
		return names;
	}

	/// <summary>Creates a guild in the create tab and reopens the dialog on it.</summary>
	static string CreateGuild(GameRun game, string name)
	{
		OpenGuildsDialog(game);
		game.Send("click " + Dialog + "/_createTab");
		game.WaitForScreen("_createPanel", 5);
		game.Send("type " + Create + "/_nameInput " + name);
		game.Send("click " + Create + "/_createButton");
		for (int i = 0; i < 20 && !(game.Get("_debug/actions") ?? "").Contains("Guild_UseGuildServiceResultCommand"); i++)
		{
			game.Send("wait 1");
			game.Screen();
		}
		game.Send("click " + Dialog + "/_closeButton");
		game.Send("click GuiManager/Screens/ScreenGuildHouse(Clone)/GuildButton");
		return game.WaitForScreen("_name: \"" + name + "\"", 10);
	}

	/// <summary>Joins Drakes (open) from the search: its row, the row's menu, the guild's info, join; reopens the dialog.</summary>
	static string JoinDrakes(GameRun game)
	{
		OpenGuildsDialog(game);
		game.WaitForScreen("Drakes", 10);
		game.Send("click " + Search + "/GuildsList(Clone)<GuildsListViewModel>/_grid/GuildScrollElementPrefab(Clone)<GuildInfoVM>");
		game.WaitForScreen("DropDownButtonDialog", 5);
		game.Send("click GuiManager/Dialogs/DropDownButtonDialog(Clone)<DropDownButtonDialogViewModel>/_button");
		game.WaitForScreen("\"join_guild\"", 5);
		game.Send("click " + Dialog + "/_infoContent/_editGuildButton");
		for (int i = 0; i < 20 && !(game.Get("_debug/actions") ?? "").Contains("Guild_UseGuildServiceResultCommand"); i++)
		{
			game.Send("wait 1");
			game.Screen();
		}
		game.Send("click " + Dialog + "/_closeButton");
		game.Send("click GuiManager/Screens/ScreenGuildHouse(Clone)/GuildButton");
		return game.WaitForScreen("_members: \"2/29\"", 10);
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
			for (int i = 0; i < 10 && SearchedNames(game).Count < 2; i++)
			{
				game.Send("wait 1");
				game.Screen();
			}
			// The first search, as the tab opens, has no name; the button's sends the one typed.
			Assert.Equal(new[] { "", "Dra" }, SearchedNames(game));
			Assert.Contains("Drakes", game.WaitForScreen("Drakes", 10));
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

	[Fact]
	public void CreatingAGuildPaysItsCostAndOpensTheDialogOnTheNewGuildWithTheHeadsButtons()
	{
		using (var game = new GameRun())
		{
			string screen = CreateGuild(game, "Wyverns");
			Assert.Contains("Guild_CreateGuildCommand", game.Get("_debug/actions"));
			Assert.Contains("_name: \"Wyverns\"", screen);
			Assert.Contains("_members: \"1/29\"", screen);
			Assert.Contains("\"edit_guild\"", screen);
			Assert.Contains("\"destroy_guild\"", screen);
			// 1,000 gold less the creation cost of 100.
			Assert.Contains("mLabel: \"900\"", screen);
		}
	}

	[Fact]
	public void GuildChatMessagesGoThroughTheRelayBothWays()
	{
		using (var game = new GameRun())
		{
			CreateGuild(game, "Wyverns");
			game.Send("click " + Dialog + "/_closeButton");
			// Tapping the open screen's object again goes back to the main screen.
			game.Send("tap guild_house(Clone)");
			game.WaitForScreen("mGuildChatButton", 5);
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mGuildChatButton");
			game.WaitForScreen("ScreenGuildChat(Clone)", 5);
			game.Send("type " + Chat + "/input Hello guild");
			game.Send("click " + Chat + "/btnSend");
			Assert.Contains("messageLabel: \"Hello guild\"", game.WaitForScreen("messageLabel: \"Hello guild\"", 10));
			Assert.Contains("Hello guild", game.Get("_debug/chat"));

			// Another member of the room writes (the relay's own route, as that player's client would).
			string room = null;
			foreach (var pair in System.Text.Json.JsonDocument.Parse(game.Get("_debug/chat")).RootElement.EnumerateObject())
				room = pair.Name;
			using (var client = new HttpClient())
				client.PostAsync("http://127.0.0.1:" + game.Port + "/guild_chat/send", new FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string>
				{
					["room"] = room, ["uid"] = "u2", ["m"] = "Welcome"
				})).Result.EnsureSuccessStatusCode();
			string screen = game.WaitForScreen("messageLabel: \"Welcome\"", 10);
			Assert.Contains("nameLabel: \"Ann\"", screen);
		}
	}

	[Fact]
	public void JoiningAnOpenGuildFromTheSearchMakesThePlayerItsSecondMember()
	{
		using (var game = new GameRun())
		{
			string screen = JoinDrakes(game);
			Assert.Contains("Guild_JoinOpenGuildCommand", game.Get("_debug/actions"));
			Assert.Contains("_name: \"Drakes\"", screen);
			Assert.Contains("_members: \"2/29\"", screen);
			Assert.DoesNotContain("\"join_guild\"", screen);
			// The server keeps the player among the guild's members.
			Assert.Equal(2, System.Text.Json.JsonDocument.Parse(game.Get("_debug/guilds")).RootElement[0].GetProperty("Members").GetArrayLength());
		}
	}

	[Fact]
	public void LeavingAGuildAsksFirstThenTheDialogOpensOnTheSearchAgain()
	{
		using (var game = new GameRun())
		{
			JoinDrakes(game);
			game.Send("click " + Dialog + "/_infoContent/_leaveGuildButton");
			game.WaitForScreen("DialogYesNo(Clone)", 5);
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			for (int i = 0; i < 20 && !(game.Get("_debug/actions") ?? "").Contains("Guild_LeaveGuildCommand"); i++)
			{
				game.Send("wait 1");
				game.Screen();
			}
			Assert.Equal(1, System.Text.Json.JsonDocument.Parse(game.Get("_debug/guilds")).RootElement[0].GetProperty("Members").GetArrayLength());
			game.Send("click " + Dialog + "/_closeButton");
			game.WaitForScreen("ScreenGuildHouse(Clone)", 10);
			game.Send("click GuiManager/Screens/ScreenGuildHouse(Clone)/GuildButton");
			string screen = game.WaitForScreen("_searchButton", 30);
			Assert.Contains("_searchButton", screen);
			Assert.DoesNotContain("_leaveGuildButton", screen);
		}
	}

	[Fact]
	public void TheHeadsAnnouncementGoesToTheServerAndShowsInTheGuildsEvents()
	{
		using (var game = new GameRun())
		{
			CreateGuild(game, "Wyverns");
			game.Send("type " + Dialog + "/_infoContent/GuildEventInput/Input Meet at noon");
			game.Send("click " + Dialog + "/_infoContent/GuildEventInput/_enterButton");
			string screen = game.WaitForScreen("_eventLabel: \"Meet at noon\"", 10);
			Assert.Contains("_eventLabel: \"Meet at noon\"", screen);
			Assert.Contains("Guild_AnnouncementAddCommand", game.Get("_debug/actions"));
			Assert.Contains("Meet at noon", game.Get("_debug/actions"));
		}
	}

	[Fact]
	public void TheGuildsInfoListsItsMembersWithTheirRolesHeadFirst()
	{
		using (var game = new GameRun())
		{
			JoinDrakes(game);
			string screen = game.WaitForScreen("GuildMemberScrollElementPrefab_1", 10);
			// The head, Ann, ranks first, the player joined as a member second; the spinner is gone.
			Assert.Matches("_order: \"1\"(.|\n)*_name: \"Ann\"(.|\n)*_role: \"guild_head\"(.|\n)*_order: \"2\"(.|\n)*_role: \"guild_member\"", screen);
			Assert.DoesNotContain("Trobber", screen);
		}
	}
}
