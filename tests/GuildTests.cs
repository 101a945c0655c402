using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Guild jobs from the program's start: the guild house on the island, its guilds dialog, the guild chat.</summary>
public class GuildTests
{
	const string Dialog = "GuiManager/Dialogs/DialogGuilds(Clone)";
	const string Search = Dialog + "/_joinContent/_searchContent";
	const string Create = Dialog + "/_editContent/_createPanel";
	const string Chat = "GuiManager/UguiCanvas/ScreenGuildChat(Clone)";
	const string Edit = Dialog + "/_editContent";
	const string Emblem = Dialog + "/_emblemContent";
	const string DropDown = "GuiManager/Dialogs/DropDownButtonDialog(Clone)<DropDownButtonDialogViewModel>";
	const string SecondRow = Dialog + "/_infoContent/GuildMembersList/Grid/GuildMemberScrollElementPrefab_1<GuildMemberViewModel>";
	const string Yes = "click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton";

	/// <summary>The game started, its daily rewards closed.</summary>
	static GameRun Start()
	{
		var game = new GameRun();
		game.CloseDailyRewards();
		return game;
	}

	/// <summary>A server user's hybrid id by name; the player is the last user (the world made at sign-in).</summary>
	static string Uid(GameRun game, string name = null)
	{
		var users = Regex.Matches(game.Get("_debug/users") ?? "", "\"uid\":\"(u\\d+)\",\"key\":\"[^\"]*\",\"name\":\"([^\"]*)\"");
		foreach (Match user in users)
			if (user.Groups[2].Value == name)
				return user.Groups[1].Value;
		return users[users.Count - 1].Groups[1].Value;
	}

	/// <summary>Makes a server user act as that user's client would (the server's debug route).</summary>
	static void Act(GameRun game, string uid, string action, string args)
	{
		using (var client = new HttpClient())
			client.PostAsync("http://127.0.0.1:" + game.Port + "/_debug/act/" + action + "?uid=" + uid, new StringContent(args)).Result.EnsureSuccessStatusCode();
	}

	/// <summary>Runs the game until the server has received the action; returns all actions.</summary>
	static string WaitForAction(GameRun game, string name) => game.WaitForAction("\"name\":\"" + name + "\"");

	/// <summary>The server's record of a guild by name.</summary>
	static System.Text.Json.JsonElement ServerGuild(GameRun game, string name)
	{
		foreach (var guild in System.Text.Json.JsonDocument.Parse(game.Get("_debug/guilds")).RootElement.EnumerateArray())
			if (guild.GetProperty("Name").GetString() == name)
				return guild;
		throw new Xunit.Sdk.XunitException("no guild " + name);
	}

	/// <summary>Closes the guilds dialog; tapping the open screen's object (the guild house) again goes back to the main screen.</summary>
	static void BackToMainScreen(GameRun game)
	{
		game.Send("click " + Dialog + "/_closeButton");
		for (int i = 0; i < 5 && !game.Screen().Contains("mGuildChatButton"); i++)
		{
			game.Send("tap guild_house(Clone)");
			game.WaitForScreen("mGuildChatButton", 5);
		}
	}

	/// <summary>
	/// Other players' acts reach the player in the reply to the client's next batch: from the main screen, the friends
	/// list, opened and closed, sends one (the count of friends in the game).
	/// </summary>
	static void SendABatch(GameRun game)
	{
		game.Send("click GuiManager/Screens/ScreenMain(Clone)/mFriendsButton");
		game.WaitForScreen("UserName: \"Friend\"", 30);
		game.Send("click GuiManager/Dialogs/DialogFriends(Clone)/CloseButton");
	}

	/// <summary>From the guilds dialog to the guild chat's incoming tab, after a batch; waits for the card there.</summary>
	static string OpenIncoming(GameRun game, string card)
	{
		BackToMainScreen(game);
		SendABatch(game);
		game.Send("click GuiManager/Screens/ScreenMain(Clone)/mGuildChatButton");
		game.WaitForScreen("ScreenGuildChat(Clone)", 5);
		game.Send("click " + Chat + "/btnIncomingTab");
		return game.WaitForScreen(card, 20);
	}

	/// <summary>
	/// The player heads Wyverns; Friend asks to enter it and the player accepts in the incoming tab;
	/// the guilds dialog opens again on Wyverns with its two members.
	/// </summary>
	static string WithSecondMember(GameRun game)
	{
		CreateGuild(game, "Wyverns");
		Act(game, Uid(game, "Friend"), "Guild_RequestEntryCommand", "{\"EntryGuildId\":\"" + ServerGuild(game, "Wyverns").GetProperty("GuildId").GetString() + "\"}");
		OpenIncoming(game, "EntryRequestMessage(Clone)");
		game.Send("click " + Chat + "/messagesRoot/EntryRequestMessage(Clone)/btnOk");
		WaitForAction(game, "Guild_RespondRequestEntryCommand");
		game.Send("click " + Chat + "/btnClose");
		for (int i = 0; i < 10 && !game.Screen().Contains("ScreenGuildHouse"); i++)
		{
			game.Send("tap guild_house(Clone)");
			game.WaitForScreen("ScreenGuildHouse", 3);
		}
		game.Send("click GuiManager/Screens/ScreenGuildHouse(Clone)/GuildButton");
		return game.WaitForScreen("_members: \"2/29\"", 20);
	}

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
		game.Send("click " + Search + "/GuildsList(Clone)<GuildsListViewModel>/_grid/GuildScrollElementPrefab_0<GuildInfoVM>");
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
		using (var game = Start())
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
		using (var game = Start())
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
			// A guild of the list the search rebuilt: its info shows it.
			game.Send("click " + Search + "/GuildsList(Clone)<GuildsListViewModel>/_grid/GuildScrollElementPrefab_0<GuildInfoVM>");
			game.WaitForScreen("DropDownButtonDialog", 5);
			game.Send("click " + DropDown + "/_button");
			Assert.Matches("_name: \"Drakes\"(.|\n)*_members: \"1/29\"", game.WaitForScreen("_members: \"1/29\"", 10));
			Assert.DoesNotContain("DropDownGuildsScenario failed", game.Log);
		}
	}

	[Fact]
	public void TheGuildChatButtonOpensTheGuildChat()
	{
		using (var game = Start())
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
		using (var game = Start())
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
		using (var game = Start())
		{
			CreateGuild(game, "Wyverns");
			BackToMainScreen(game);
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mGuildChatButton");
			game.WaitForScreen("ScreenGuildChat(Clone)", 5);
			game.Send("type " + Chat + "/input Hello guild");
			game.Send("click " + Chat + "/btnSend");
			// The player's own message carries the signed-in name (set after the player_info asked at the start).
			Assert.Matches("messageLabel: \"Hello guild\"(.|\n)*nameLabel: \"Test User\"", game.WaitForScreen("messageLabel: \"Hello guild\"", 10));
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
		using (var game = Start())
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
		using (var game = Start())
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
		using (var game = Start())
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
		using (var game = Start())
		{
			JoinDrakes(game);
			string screen = game.WaitForScreen("GuildMemberScrollElementPrefab_1", 10);
			// The head, Ann, ranks first, the player joined as a member second; the spinner is gone.
			Assert.Matches("_order: \"1\"(.|\n)*_name: \"Ann\"(.|\n)*_role: \"guild_head\"(.|\n)*_order: \"2\"(.|\n)*_name: \"Test User\"(.|\n)*_role: \"guild_member\"", screen);
			Assert.DoesNotContain("Trobber", screen);
		}
	}

	[Fact]
	public void TheEmblemPickedInTheEmblemEditorGoesWithTheNewGuild()
	{
		using (var game = Start())
		{
			OpenGuildsDialog(game);
			game.Send("click " + Dialog + "/_createTab");
			game.Send("click " + Create + "/_emblemEditButton");
			game.WaitForScreen("ConfirmEmblemEditButton", 5);
			// The next symbol, and the third colour for it.
			game.Send("click " + Emblem + "/_iconInput1/mNextButton");
			game.Send("click " + Emblem + "/_backgroundColorButton");
			game.WaitForScreen("GuildEmblemColorsDropDown(Clone)", 5);
			game.Send("click GuiManager/Dialogs/GuildEmblemColorsDropDown(Clone)/_button3");
			game.Send("wait 1");
			game.Send("click " + Emblem + "/ConfirmEmblemEditButton");
			game.WaitForScreen("_createButton", 5);
			game.Send("type " + Create + "/_nameInput Wyverns");
			game.Send("click " + Create + "/_createButton");
			Assert.Contains("\"Symbol\":{\"Icon\":\"emblem_symbol_2\",\"Color\":\"#00FF00\"}", WaitForAction(game, "Guild_CreateGuildCommand"));
			Assert.Equal("emblem_symbol_2", ServerGuild(game, "Wyverns").GetProperty("Emblem").GetProperty("Symbol").GetProperty("Icon").GetString());
		}
	}

	[Fact]
	public void EditingTheGuildSendsItsDescriptionAndTypeAndShowsThemInItsInfo()
	{
		using (var game = Start())
		{
			CreateGuild(game, "Wyverns");
			game.Send("click " + Dialog + "/_infoContent/_editGuildButton");
			game.WaitForScreen("_changeButton", 5);
			game.Send("type " + Edit + "/_descriptionLabelInput We fly");
			game.Send("click " + Edit + "/_changeGuildTypeButton");
			game.WaitForScreen("guild_type_byrequest", 5);
			game.Send("click " + DropDown + "/_buttonObject(Clone)[0]/mButton");
			game.Send("click " + Edit + "/_changePanel/_changeButton");
			string screen = game.WaitForScreen("_description: \"We fly\"", 10);
			Assert.Contains("_guildType: \"guild_type_byrequest\"", screen);
			Assert.Contains("\"Description\":\"We fly\",\"GuildType\":1", WaitForAction(game, "Guild_ChangeCommand"));
			Assert.Equal(1, ServerGuild(game, "Wyverns").GetProperty("GuildType").GetInt32());
		}
	}

	[Fact]
	public void AnotherPlayersEntryRequestAcceptedInTheIncomingTabMakesThemTheSecondMember()
	{
		using (var game = Start())
		{
			string screen = WithSecondMember(game);
			Assert.Contains("\"IncomerId\":\"" + Uid(game, "Friend") + "\"", game.Get("_debug/actions"));
			Assert.Equal(2, ServerGuild(game, "Wyverns").GetProperty("Members").GetArrayLength());
			Assert.Matches("_name: \"Friend\"\\s+_role: \"guild_member\"", screen);
		}
	}

	[Fact]
	public void ARequestToEnterAByRequestGuildLetsThePlayerInOnceItsHeadAccepts()
	{
		using (var game = Start())
		{
			string ann = Uid(game, "Ann");
			Act(game, ann, "Guild_ChangeCommand", "{\"Description\":\"Dragon riders\",\"GuildType\":1,\"MinimumEntryLevel\":1}");
			OpenGuildsDialog(game);
			game.WaitForScreen("guild_type_byrequest", 10);
			game.Send("click " + Search + "/GuildsList(Clone)<GuildsListViewModel>/_grid/GuildScrollElementPrefab_0<GuildInfoVM>");
			game.WaitForScreen("DropDownButtonDialog", 5);
			game.Send("click " + DropDown + "/_button");
			game.WaitForScreen("\"join_guild\"", 5);
			game.Send("click " + Dialog + "/_infoContent/_editGuildButton");
			game.WaitForScreen("join_guild_title", 5);
			game.Send(Yes);
			Assert.Contains("\"EntryGuildId\":\"g1\"", WaitForAction(game, "Guild_RequestEntryCommand"));
			// Ann accepts the request (the first message of Drakes' chat) from her client.
			Act(game, ann, "Guild_RespondRequestEntryCommand", "{\"MessageId\":1000001,\"State\":\"Accepted\",\"InvitingGuildId\":\"g1\",\"IncomerId\":\"" + Uid(game) + "\"}");
			BackToMainScreen(game);
			SendABatch(game);
			WaitForAction(game, "Guild_UseGuildServiceResultCommand");
			OpenGuildsDialog(game);
			string screen = game.WaitForScreen("_members: \"2/29\"", 20);
			Assert.Contains("_name: \"Drakes\"", screen);
			Assert.Contains("\"service_id\":\"guild_respondRequest\"", game.Get("_debug/actions"));
		}
	}

	[Fact]
	public void AGuildHeadsInvitationAcceptedInTheIncomingTabJoinsThePlayer()
	{
		using (var game = Start())
		{
			game.WaitForScreen("mGuildChatButton");
			Act(game, Uid(game, "Ann"), "Guild_InviteCommand", "{\"InviteeId\":\"" + Uid(game) + "\"}");
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mGuildChatButton");
			game.WaitForScreen("ScreenGuildChat(Clone)", 5);
			game.Send("click " + Chat + "/btnIncomingTab");
			Assert.Contains("nameLabel: \"Ann\"", game.WaitForScreen("InvitationRequestMessage(Clone)", 20));
			game.Send("click " + Chat + "/messagesRoot/InvitationRequestMessage(Clone)/btnOk");
			Assert.Contains("\"InvitingGuildId\":\"g1\"", WaitForAction(game, "Guild_RespondInviteCommand"));
			Assert.Equal(2, ServerGuild(game, "Drakes").GetProperty("Members").GetArrayLength());
		}
	}

	[Fact]
	public void TheHeadMakesTheSecondMemberAnElder()
	{
		using (var game = Start())
		{
			WithSecondMember(game);
			game.Send("click " + SecondRow + "/_options");
			game.WaitForScreen("change_role", 5);
			game.Send("click " + DropDown + "/_buttonObject(Clone)[1]/mButton");
			game.WaitForScreen("DialogGuildRole(Clone)", 5);
			game.Send("click GuiManager/Dialogs/DialogGuildRole(Clone)<DialogGuildRoleViewModel>/_elderButton");
			game.WaitForScreen("DialogYesNo(Clone)", 5);
			game.Send(Yes);
			Assert.Contains("_role: \"guild_elder\"", game.WaitForScreen("_role: \"guild_elder\"", 10));
			Assert.Contains("\"UserId\":\"" + Uid(game, "Friend") + "\",\"GuildRole\":\"Elder\"", WaitForAction(game, "Guild_AssignNewRoleCommand"));
		}
	}

	[Fact]
	public void MutingTheSecondMemberAsksFirstThenOffersToUnmute()
	{
		using (var game = Start())
		{
			WithSecondMember(game);
			game.Send("click " + SecondRow + "/_options");
			game.WaitForScreen("\"mute\"", 5);
			game.Send("click " + DropDown + "/_button");
			game.WaitForScreen("mute_member", 5);
			game.Send(Yes);
			Assert.Contains("\"IsMuted\":true", WaitForAction(game, "Guild_UpdateMuteCommand"));
			game.Send("click " + SecondRow + "/_options");
			Assert.Contains("_buttonLabel: \"unmute\"", game.WaitForScreen("\"unmute\"", 5));
		}
	}

	[Fact]
	public void KickingTheSecondMemberAsksFirstAndTakesThemOutOfTheGuild()
	{
		using (var game = Start())
		{
			WithSecondMember(game);
			game.Send("click " + SecondRow + "/_options");
			game.WaitForScreen("exclude", 5);
			game.Send("click " + DropDown + "/_buttonObject(Clone)[0]/mButton");
			game.WaitForScreen("kick_from_guild", 5);
			game.Send(Yes);
			Assert.Contains("\"KickedId\":\"" + Uid(game, "Friend") + "\"", WaitForAction(game, "Guild_KickCommand"));
			Assert.Contains("_members: \"1/29\"", game.WaitForScreen("_members: \"1/29\"", 10));
			Assert.Equal(1, ServerGuild(game, "Wyverns").GetProperty("Members").GetArrayLength());
		}
	}

	[Fact]
	public void HelpingTheSecondMembersRequestInTheChatGivesFromThePlayersFood()
	{
		using (var game = Start())
		{
			WithSecondMember(game);
			Act(game, Uid(game, "Friend"), "Guild_HelpRequestCommand", "{\"ItemId\":\"food\"}");
			BackToMainScreen(game);
			SendABatch(game);
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mGuildChatButton");
			Assert.Contains("progressLabel: \"0/100\"", game.WaitForScreen("HelpRequestMessage(Clone)", 20));
			game.Send("click " + Chat + "/messagesRoot/HelpRequestMessage(Clone)/btnHelp");
			Assert.Contains("\"MessageId\":1000002", WaitForAction(game, "Guild_RespondHelpCommand"));
			// The donor gives 10 of the 500 food (donor_lose_per_donation); the request counts its 10.
			string screen = game.WaitForScreen("progressLabel: \"10/100\"", 10);
			Assert.Matches("mFoodLable\\s+mLabel: \"490\"", screen);
		}
	}

	[Fact]
	public void AskingTheGuildForHelpFromTheChatBringsTheSecondMembersDonation()
	{
		using (var game = Start())
		{
			// The player joins Drakes and leaves it first: the help goes to the guild made after.
			JoinDrakes(game);
			game.Send("click " + Dialog + "/_infoContent/_leaveGuildButton");
			game.WaitForScreen("DialogYesNo(Clone)", 5);
			game.Send(Yes);
			WaitForAction(game, "Guild_LeaveGuildCommand");
			BackToMainScreen(game);
			WithSecondMember(game);
			BackToMainScreen(game);
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mGuildChatButton");
			game.WaitForScreen("ScreenGuildChat(Clone)", 5);
			game.Send("click " + Chat + "/btnHelpRequest");
			game.WaitForScreen("DialogGuildHelpRequest(Clone)", 10);
			game.Send("click GuiManager/Dialogs/DialogGuildHelpRequest(Clone)/_itemsGrid/DialogHelpRequestItem(Clone)<DorraLin.GarsaTia.Guild.HelpRequest.HelpRequestItemViewModel>/_requestButton");
			// The confirmation shows the request's cost, 1 crystal (paidby_quantity), and the request takes that much.
			string confirm = game.WaitForScreen("DialogYesNo(Clone)", 5);
			Assert.Contains("mCostValueLabel: \"1\"", confirm);
			int crystals = int.Parse(Regex.Match(confirm, "mRealBalanceLable\\s+mLabel: \"([^\"]*)\"").Groups[1].Value);
			game.Send(Yes);
			Assert.Contains("\"ItemId\":\"food\"", WaitForAction(game, "Guild_HelpRequestCommand"));
			// The dialog closes; the request shows in the chat, none of it given yet.
			string screen = game.WaitForScreen("HelpRequestMessage(Clone)", 10);
			Assert.DoesNotContain("DialogGuildHelpRequest", screen);
			Assert.Contains("progressLabel: \"0/100\"", screen);
			Assert.Matches("mRealBalanceLable\\s+mLabel: \"" + (crystals - 1) + "\"", screen);
			game.Send("click " + Chat + "/btnClose");
			// The second member gives one donation: its pop-up shows, and the player takes the 10 food.
			Act(game, Uid(game, "Friend"), "Guild_RespondHelpCommand", "{\"MessageId\":1000002}");
			SendABatch(game);
			Assert.Contains("GuildPopup(Clone)", game.WaitForScreen("GuildPopup(Clone)", 20));
			WaitForAction(game, "Guild_RecieveHelpCommand");
			Assert.Matches("mFoodLable\\s+mLabel: \"510\"", game.WaitForScreen("\"510\"", 10));
		}
	}

	[Fact]
	public void ThePlayersInvitationFromTheFriendsListWaitsForTheFriend()
	{
		using (var game = Start())
		{
			CreateGuild(game, "Wyverns");
			game.Send("click " + Dialog + "/_closeButton");
			game.Send("tap guild_house(Clone)");
			game.WaitForScreen("mFriendsButton", 5);
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mFriendsButton");
			game.WaitForScreen("UserName: \"Friend\"", 30);
			game.Send("click GuiManager/Dialogs/DialogFriends(Clone)/TabGroup/FriendListTabContent/mGrid/FriendItem_1/Friend/BackgroundButton");
			game.WaitForScreen("invite_to_guild", 5);
			game.Send("click " + DropDown + "/_buttonObject(Clone)[2]/mButton");
			game.WaitForScreen("invite_to_guild_title", 5);
			game.Send(Yes);
			Assert.Contains("\"InviteeId\":\"" + Uid(game, "Friend") + "\",\"ScreenName\":\"friends\"", WaitForAction(game, "Guild_InviteCommand"));
			// The invitation waits for the friend's next reply.
			Assert.Matches("\"name\":\"Friend\".*?\"pending_services\":1", game.Get("_debug/users"));
			// The guild's info and the friend's row have their emblems' sprites to colour.
			Assert.DoesNotContain("possible use binding BackgroundColor", game.Log);
		}
	}
}
