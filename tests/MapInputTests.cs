using Xunit;

/// <summary>A finger on the map, through the host's tap: the game's own input reaches the map objects.</summary>
public class MapInputTests
{
	[Fact]
	public void TappingAHabitatCollectsItsCoins()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("ScreenMain");
			Assert.Contains("habitat_fire(Clone)", game.Ask("world"));
			game.Send("tap habitat_fire(Clone)");
			// The player state's habitat holds 50 coins: 1000 gold becomes 1050.
			string screen = game.WaitForScreen("\"1,050\"", 20);
			Assert.Contains("\"1,050\"", screen);
			// The sum flies up from the habitat in its effect's text.
			Assert.DoesNotContain("Lost TextMesh", game.Log);
			// The click reaches the server with the next batch.
			for (int i = 0; i < 30 && !(game.Get("_debug/actions") ?? "").Contains("\"name\":\"click\""); i++)
			{
				game.Send("wait 1");
				game.Screen();
			}
			Assert.Contains("\"name\":\"click\",\"params\":{\"item_id\":4", game.Get("_debug/actions"));
		}
	}

	[Fact]
	public void TappingAFarmWithARipeCropPicksItsFood()
	{
		using (var game = new GameRun())
		{
			game.WaitForScreen("ScreenMain");
			game.Send("tap basic_farm(Clone)");
			// The farm's mushrooms give 20 food: 500 becomes 520.
			Assert.Contains("\"520\"", game.WaitForScreen("\"520\"", 20));
			for (int i = 0; i < 30 && !(game.Get("_debug/actions") ?? "").Contains("\"name\":\"click\""); i++)
			{
				game.Send("wait 1");
				game.Screen();
			}
			Assert.Contains("\"item_id\":5,\"type_id\":\"basic_farm\",\"crop_id\":\"mushrooms\"", game.Get("_debug/actions"));
		}
	}
}
