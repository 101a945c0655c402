using Xunit;

/// <summary>The dialogs that the main screen's HUD opens.</summary>
public class ScreensTests
{
	const string Main = "GuiManager/Screens/ScreenMain(Clone)/", Player = "GuiManager/Screens/ScreenPlayer(Clone)/";
	const string Dialogs = "GuiManager/Dialogs/";

	[Fact]
	public void EachHudButtonOpensItsDialogWithoutExceptions()
	{
		// The button, the dialog's root, a text of its content, its close button.
		var buttons = new[]
		{
			new[] { Main + "mMarketButton", "DialogMarket(Clone)", "\"Treasures\"", "mCloseButton" },
			new[] { Main + "mDragonBookButton", "DialogDragonBook(Clone)<DialogDragonBookViewModel>", "fire_element_name", "book/buttonClose" },
			new[] { Main + "mNewsButton", "DialogNews(Clone)", "mEventItemPanel", "closeButton" },
			new[] { Main + "mOptionsButton", "DialogAppOptions(Clone)", "mMusicSlider", "mCloseButton" },
			new[] { Main + "mItemStorageButton", "DialogDefferedRewards(Clone)", "\"Fire habitat\"", "mCloseButton" },
			new[] { Player + "mFoodButton", "DialogMarket(Clone)", "food_pack_small", "mCloseButton" },
			new[] { Player + "mGameBalanceButton", "DialogMarket(Clone)", "gold_pack_small", "mCloseButton" },
			new[] { Player + "mRealBalanceButton", "DialogMarket(Clone)", "real_pack_small", "mCloseButton" },
		};
		using (var game = new GameRun())
		{
			game.WaitForScreen("mRealBalanceButton");
			foreach (string[] b in buttons)
			{
				game.Send("click " + b[0]);
				string screen = game.WaitForScreen(b[2], 20);
				Assert.Contains(b[1], screen);
				Assert.Contains(b[2], screen);
				game.Send("click " + Dialogs + b[1] + "/" + b[3]);
				Assert.Contains("  Dialogs\n  Loading", game.WaitForScreen("  Dialogs\n  Loading", 20));
			}
			string log = game.Log.ToString();
			Assert.DoesNotContain("\nException:", log);
			Assert.DoesNotContain("[EXCEPTION", log);
		}
	}
}
