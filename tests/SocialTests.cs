using System;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The social jobs from the start: the test user signed in to Play Games has one friend there, a
/// second player on the server.
/// </summary>
public class SocialTests
{
	const string Main = "click GuiManager/Screens/ScreenMain(Clone)/";
	const string Dialog = "GuiManager/Dialogs/DialogFriends(Clone)/";
	const string FriendRow = "GuiManager/Dialogs/DialogFriends(Clone)/TabGroup/FriendListTabContent/mGrid/FriendItem_1/Friend/";

	static GameRun OpenFriends()
	{
		var game = new GameRun();
		game.WaitForScreen("mFriendsButton");
		game.Send(Main + "mFriendsButton");
		game.WaitForScreen("UserName: \"Friend\"", 30);
		return game;
	}

	/// <summary>
	/// The friend's gift to the player as the server hands it on (what its send_gift gives), then the
	/// friends dialog, whose opening sends the batch that brings it.
	/// </summary>
	static GameRun GiftFromTheFriend(out string countScreen)
	{
		countScreen = "";
		var game = new GameRun();
		game.WaitForScreen("mFriendsButton");
		using (var client = new HttpClient())
			client.PostAsync("http://127.0.0.1:" + game.Port + "/_debug/service/gift?uid=" + Player(game), new StringContent(
				"{\"type_id\":\"real_balance\",\"gift_id\":\"real_balance\",\"user_id\":\"" + Friend(game) + "\",\"for_real\":false,\"request\":false,\"amount\":1,\"thank\":0,\"sender_level\":1}")).Wait();
		game.Send(Main + "mFriendsButton");
		// The received-gifts tab counts the gift once the batch reply has brought it.
		for (int i = 0; i < 30 && !ReceivedCount.IsMatch(countScreen = game.Screen().Replace("\r", "")); i++)
			game.Send("wait 1");
		game.Send("click " + Dialog + "ReceivedGiftTabButton");
		game.WaitForScreen("SenderName: \"Friend\"", 20);
		return game;
	}

	// The tab's own count (its children are indented deeper than the tab).
	static readonly Regex ReceivedCount = new Regex("      ReceivedGiftTabButton[^\n]*\n(        .*\n)*?        CountWidget\n          Label: \"1\"");

	/// <summary>The friend's hybrid id on the server.</summary>
	static string Friend(GameRun game)
	{
		return Regex.Match(game.Get("_debug/users") ?? "", "\"uid\":\"(u\\d+)\",\"key\":\"[^\"]*\",\"name\":\"Friend\"").Groups[1].Value;
	}

	/// <summary>The player's hybrid id: the world created at sign-in, after those the server starts with.</summary>
	static string Player(GameRun game)
	{
		var users = Regex.Matches(game.Get("_debug/users") ?? "", "\"uid\":\"(u\\d+)\"");
		return users[users.Count - 1].Groups[1].Value;
	}

	/// <summary>Runs the game until the server has received the action; returns all actions.</summary>
	static string WaitForAction(GameRun game, string name) => game.WaitForAction("\"name\":\"" + name + "\"");

	[Fact]
	public void TheFriendsDialogListsThePlayGamesFriendWithTheLevelTheServerKnows()
	{
		using (var game = OpenFriends())
		{
			string screen = game.Screen();
			Assert.Contains("UserName: \"Friend\"", screen);
			Assert.Contains("LevelLabel: \"1\"", screen);
			Assert.Contains("/hybrid_users", game.Get("_debug/requests"));
		}
	}

	[Fact]
	public void VisitingTheFriendLoadsTheFriendsIslandWithTheFriendPanel()
	{
		using (var game = OpenFriends())
		{
			game.Send("click " + FriendRow + "VisitFriendButton");
			string screen = game.WaitForScreen("mName: \"Friend\"", 30);
			Assert.Contains("mName: \"Friend\"", screen);
			Assert.DoesNotContain("DialogFriends", screen);
			Assert.Contains("\"route\":\"switch\"", game.Get("_debug/batches"));
		}
	}

	[Fact]
	public void AGiftChosenForTheFriendIsSentToTheFriendsHybridId()
	{
		using (var game = OpenFriends())
		{
			game.Send("click " + FriendRow + "SendGiftButton");
			game.WaitForScreen("01_item", 20);
			game.Send("click GuiManager/Dialogs/DialogSelectGift(Clone)/GiftsTable/01_item/SelectGiftButton");
			string actions = WaitForAction(game, "send_gift");
			Assert.Contains("\"name\":\"send_gift\",\"params\":{\"user_id\":\"" + Friend(game) + "\",\"gift_id\":\"real_balance\",\"for_real\":false", actions);
		}
	}

	[Fact]
	public void AWishChosenForTheFriendIsSentToTheFriendsHybridId()
	{
		using (var game = OpenFriends())
		{
			game.Send("click " + FriendRow + "SendWishButton");
			game.WaitForScreen("01_item", 20);
			game.Send("click GuiManager/Dialogs/DialogSelectGift(Clone)/GiftsTable/01_item/SelectGiftButton");
			string actions = WaitForAction(game, "send_wish");
			Assert.Contains("\"name\":\"send_wish\",\"params\":{\"user_id\":\"" + Friend(game) + "\",\"gift_id\":\"real_balance\"", actions);
		}
	}

	[Fact]
	public void AGiftFromTheFriendWaitsInTheReceivedGiftsTabWithItsCount()
	{
		string countScreen;
		using (var game = GiftFromTheFriend(out countScreen))
		{
			Assert.Matches(ReceivedCount, countScreen);
			Assert.Contains("SenderName: \"Friend\"", game.Screen());
		}
	}

	[Fact]
	public void AcceptingTheFriendsGiftUsesItsServiceResultAndAddsTheCrystal()
	{
		string countScreen;
		using (var game = GiftFromTheFriend(out countScreen))
		{
			var crystals = new Regex("mRealBalanceLable\n\\s+mLabel: \"(\\d+)\"");
			int before = int.Parse(crystals.Match(game.Screen().Replace("\r", "")).Groups[1].Value);
			// Ann (level 5, no friend of the player's) sends a gift too, which the next batch reply brings.
			string ann = Regex.Match(game.Get("_debug/users"), "\"uid\":\"(u\\d+)\",\"key\":\"[^\"]*\",\"name\":\"Ann\"").Groups[1].Value;
			using (var client = new HttpClient())
				client.PostAsync("http://127.0.0.1:" + game.Port + "/_debug/act/send_gift?uid=" + ann,
					new StringContent("{\"user_id\":\"" + Player(game) + "\",\"gift_id\":\"real_balance\",\"for_real\":false}")).Wait();
			game.Send("click " + Dialog + "TabGroup/ReceivedGiftsTabContent/mGrid/GiftItem_0/UseButton");
			Assert.Contains("\"name\":\"use_service_result\"", WaitForAction(game, "use_service_result"));
			// The crystals counter runs up to the new balance.
			string after = "mLabel: \"" + (before + 1) + "\"";
			Assert.Contains(after, game.WaitForScreen(after, 10));
			// Ann's gift, in the dialog opened again, comes with the level of its sender that the server knows.
			game.Send("click " + Dialog + "CloseButton");
			game.Send("wait 2");
			game.Send(Main + "mFriendsButton");
			game.WaitForScreen("UserName: \"Friend\"", 30);
			game.Send("click " + Dialog + "ReceivedGiftTabButton");
			game.WaitForScreen("UseGiftState", 20);
			game.Send("click " + Dialog + "TabGroup/ReceivedGiftsTabContent/mGrid/GiftItem_0/UseButton");
			Assert.Contains("\"user_id\":\"" + ann + "\",\"type_id\":\"real_balance\",\"sender_level\":5", game.WaitForAction("\"sender_level\":5"));
		}
	}

	[Fact]
	public void PlayGamesSignInBindsTheWorldToTheTestUserAndNamesThePlayerAfterIt()
	{
		Environment.SetEnvironmentVariable("SOCIAL_TEST_USER_ID", "100000000000077");
		Environment.SetEnvironmentVariable("SOCIAL_TEST_USER_NAME", "Ann");
		try
		{
			using (var game = OpenFriends())
			{
				Assert.Contains("\"GGS\":\"100000000000077\"", game.Get("_debug/users"));
				WaitForAction(game, "set_player_name");
				Assert.Contains("\"name\":\"Ann\"", game.Get("_debug/users"));
				// The dialog's Play Games button tells that the player is signed in.
				Assert.Matches("GpButton\\n\\s+Label: \"facebook_connected\"", game.Screen().Replace("\r", ""));
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("SOCIAL_TEST_USER_ID", null);
			Environment.SetEnvironmentVariable("SOCIAL_TEST_USER_NAME", null);
		}
	}

	[Fact]
	public void TheLeaderboardsAreAskedForWithTheFriendAndFilledWithBothPlayers()
	{
		using (var game = new GameRun(state: "level_4.json"))
		{
			game.WaitForScreen("mFriendsButton");
			string requests = game.Get("_debug/requests");
			int top = requests.IndexOf("\"path\":\"/rating_top\"", StringComparison.Ordinal);
			Assert.True(top > 0);
			Assert.Contains("\\u0022friends\\u0022:[\\u0022" + Friend(game) + "\\u0022]", requests.Substring(top, 300));
			// The board's players (the player among them) are then read by their hybrid ids.
			string info = requests.Substring(requests.IndexOf("\"path\":\"/player_info\"", top, StringComparison.Ordinal));
			Assert.Contains("\\u0022" + Player(game) + "\\u0022", info.Substring(0, info.IndexOf('}')));
			// The experience board ranks by total experience: the player's 700 (0 within level 4) first.
			Assert.StartsWith("{\"top\":{\"exp\":[{\"social_id\":\"" + Player(game) + "\"", game.Get("rating_top"));
		}
	}

	[Fact]
	public void TheTopButtonOpensTheLeaderboardsWithThePlayersAndTheGuildsTop()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("mTopButton");
			game.Send(Main + "mTopButton");
			// The global dragons board: the server's players with their guilds, the player among them.
			string screen = game.WaitForScreen("_userNameLabel: \"Ann\"", 10);
			Assert.Matches("_userNameLabel: \"Ann\"(\n.*){1,6}_guildName: \"Drakes\"", screen.Replace("\r", ""));
			Assert.Contains("_userNameLabel: \"Friend\"", screen);
			Assert.Contains("_userNameLabel: \"Test User\"", screen);
			game.Send("click GuiManager/Dialogs/DialogPlayersTop(Clone)/_guildsButton");
			Assert.Contains("_nameLabel: \"Drakes\"", game.WaitForScreen("_nameLabel: \"Drakes\"", 10));
			Assert.Contains("\"path\":\"/guild_top\"", game.Get("_debug/requests"));
		}
	}

	[Fact]
	public void InvitingFriendsSendsThePlayGamesInvitation()
	{
		using (var game = OpenFriends())
		{
			game.Send("click " + Dialog + "InviteFriendsButton");
			game.Send("wait 1");
			game.Screen();
			Assert.Contains("PlayGameService.instance.inviteFriend", game.Log);
		}
	}

	/// <summary>
	/// The player's Play Games picture, saved by the device's picture plugin at sign-in, shows on the
	/// player's own island of the league map in place of the no-picture icon.
	/// </summary>
	[Fact]
	public void ThePlayGamesPictureShowsOnThePlayersLeagueIsland()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("goToLobbyButton");
			game.Send("wait 5");
			game.Send(Main + "goToLobbyButton");
			game.WaitForScreen("island_0", 60);
			game.Send("wait 3");
			string screen = game.Screen().Replace("\r", "");
			string island = Regex.Match(screen, "\n      mPlayerIsland\n(        .*\n)*").Value;
			Assert.Contains("mUserIcon", island);
			Assert.DoesNotContain("mNoIcon", island);
		}
	}
}
