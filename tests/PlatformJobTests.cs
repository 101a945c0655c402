using System.Text.RegularExpressions;
using Xunit;

/// <summary>The platform services' jobs, each from the program's start through the host.</summary>
public class PlatformJobTests
{
	const string Options = "GuiManager/Dialogs/DialogAppOptions(Clone)/";

	static string LogOf(GameRun game)
	{
		lock (game.Log)
			return game.Log.ToString();
	}

	[Fact]
	public void PauseSchedulesTheRemindersOnTheDeviceAndResumeClearsThem()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("ScreenPlayer");
			game.Send("pause");
			game.Screen();
			string log = LogOf(game);
			Assert.Matches("SEND .* DailyRewardReady", log);
			Assert.Contains("LocalNotification.ScheduleNotification", log);
			Assert.DoesNotContain("LocalNotification.CancelAllAlarms", log);

			game.Send("resume");
			game.Screen();
			Assert.Contains("LocalNotification.CancelAllAlarms", LogOf(game));
		}
	}

	[Fact]
	public void AnalyticsEventsReachTheServersCollector()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("ScreenPlayer");
			string logs = "";
			for (int i = 0; i < 20 && !logs.Contains("app_load_end"); i++)
			{
				game.Send("wait 1");
				game.Screen();
				logs = game.Get("_debug/logs") ?? "";
			}
			Assert.Contains("/collector/local/evt/", logs);
			Assert.Contains("\"app_load_start\"", logs);
			Assert.Contains("\"app_load_end\"", logs);
			Assert.Contains("/collector/local/prf/", logs);
		}
	}

	[Fact]
	public void OptionsKeepMusicAndSoundAndWithRemindersOffPauseSendsOnlyTheUndisconnectableOnes()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("ScreenPlayer");
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mOptionsButton");
			Assert.Contains("mNoticesCheckbox [on]", game.WaitForScreen("DialogAppOptions"));
			game.Send("slide " + Options + "mMusicSlider 0.3");
			game.Send("slide " + Options + "mSoundSlider 0");
			game.Send("click " + Options + "mNoticesCheckbox");
			game.Send("click " + Options + "mCloseButton");
			game.Send("wait 1");
			game.Send("click GuiManager/Screens/ScreenMain(Clone)/mOptionsButton");
			string screen = game.WaitForScreen("DialogAppOptions");
			Assert.Contains("mMusicSlider [0.3]", screen);
			Assert.Contains("mSoundSlider [0]", screen);
			Assert.Contains("mNoticesCheckbox [off]", screen);

			game.Send("pause");
			game.Screen();
			string log = LogOf(game);
			Assert.Matches("INVALID .* DailyRewardReady", log);
			Assert.Matches("SEND .* NONDISCONNECTABLE_REFERAL_MESSAGE", log);
		}
	}
}
