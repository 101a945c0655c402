using System;
using Xunit;

/// <summary>
/// The social jobs from the start: the test user signed in to Play Games has one friend there, a
/// second player on the server.
/// </summary>
public class SocialTests
{
	const string Main = "click GuiManager/Screens/ScreenMain(Clone)/";
	const string FriendRow = "GuiManager/Dialogs/DialogFriends(Clone)/TabGroup/FriendListTabContent/mGrid/FriendItem_1/Friend/";

	static GameRun OpenFriends()
	{
		var game = new GameRun();
		game.WaitForScreen("mFriendsButton");
		game.Send(Main + "mFriendsButton");
		game.WaitForScreen("UserName: \"Friend\"", 30);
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
}
