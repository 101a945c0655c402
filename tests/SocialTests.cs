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
	static GameRun GiftFromTheFriend()
	{
		var game = new GameRun();
		game.WaitForScreen("mFriendsButton");
		// The player: the world created at sign-in, after the friend's.
		var users = Regex.Matches(game.Get("_debug/users") ?? "", "\"uid\":\"(u\\d+)\"");
		string player = users[users.Count - 1].Groups[1].Value;
		using (var client = new HttpClient())
			client.PostAsync("http://127.0.0.1:" + game.Port + "/_debug/service/gift?uid=" + player, new StringContent(
				"{\"type_id\":\"real_balance\",\"gift_id\":\"real_balance\",\"user_id\":\"u1\",\"for_real\":false,\"request\":false,\"amount\":1,\"thank\":0,\"sender_level\":1}")).Wait();
		game.Send(Main + "mFriendsButton");
		game.WaitForScreen("UserName: \"Friend\"", 30);
		game.Send("click " + Dialog + "ReceivedGiftTabButton");
		game.WaitForScreen("SenderName: \"Friend\"", 20);
		return game;
	}

	/// <summary>Runs the game until the server has received the action; returns all actions.</summary>
	static string WaitForAction(GameRun game, string name)
	{
		string actions = "";
		for (int i = 0; i < 20 && !(actions = game.Get("_debug/actions") ?? "").Contains("\"name\":\"" + name + "\""); i++)
		{
			game.Send("wait 1");
			game.Screen();
		}
		return actions;
	}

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
			Assert.Contains("\"name\":\"send_gift\",\"params\":{\"user_id\":\"u1\",\"gift_id\":\"real_balance\",\"for_real\":false", actions);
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
			Assert.Contains("\"name\":\"send_wish\",\"params\":{\"user_id\":\"u1\",\"gift_id\":\"real_balance\"", actions);
		}
	}

	[Fact]
	public void AGiftFromTheFriendWaitsInTheReceivedGiftsTabWithItsCount()
	{
		using (var game = GiftFromTheFriend())
		{
			string screen = game.Screen();
			Assert.Contains("SenderName: \"Friend\"", screen);
			// The tab's own count (its children are indented deeper than the tab).
			Assert.Matches("      ReceivedGiftTabButton\\n(        .*\\n)*?        CountWidget\\n          Label: \"1\"", screen.Replace("\r", ""));
		}
	}

	[Fact]
	public void AcceptingTheFriendsGiftUsesItsServiceResultAndAddsTheCrystal()
	{
		using (var game = GiftFromTheFriend())
		{
			game.Send("click " + Dialog + "TabGroup/ReceivedGiftsTabContent/mGrid/GiftItem_0/UseButton");
			Assert.Contains("\"name\":\"use_service_result\"", WaitForAction(game, "use_service_result"));
			Assert.Contains("mLabel: \"51\"", game.Screen());
		}
	}
}
