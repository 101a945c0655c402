using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The world's jobs from the start: the camera, the zeppelin, dragon quests, obstacles, the fire dragon.</summary>
public class WorldJobsTests
{
	// The screen point's x of a map object in the host's world listing.
	static float ScreenX(string world, string name)
	{
		var m = Regex.Match(world, Regex.Escape(name) + @"(?: item \d+)? screen (-?[\d.]+) ");
		Assert.True(m.Success, name + " not in the world:\n" + world);
		return float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
	}

	[Fact]
	public void DraggingOnTheIslandsGroundPansTheCamera()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("ScreenMain");
			float before = ScreenX(game.Ask("world"), "basic_farm(Clone)");
			// A finger on the ground in front of the buildings, moved to the left: the map follows it.
			game.Send("drag 640 200 400 200");
			game.Send("wait 2");
			float after = ScreenX(game.Ask("world"), "basic_farm(Clone)");
			Assert.True(after < before - 100, before + " -> " + after);
		}
	}
}
