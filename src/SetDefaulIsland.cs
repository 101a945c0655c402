using System.Linq;

/// <summary>
/// Selects the first island of the current archipelago that the map holds when no island is
/// selected yet (a first start, or a visit to another player's map).
/// </summary>
public class SetDefaulIsland : ContainerTask
{
	public SetDefaulIsland()
	{
	}

	public override void Start()
	{
		base.Start();

		var navigation = Container.Use<INavigationService>();
		if (!navigation.IslandNotSelected)
			return;

		var dataCenter = Container.Use<IDataCenter>();
		ArchipelagoDefinition archipelago;
		if (!dataCenter.Definitions.Archipelagos.TryGetValue(navigation.CurrentArchipelago, out archipelago))
			return;

		var islands = dataCenter.ModelsPool.Islands;
		foreach (var islandInfo in archipelago.Islands)
		{
			var island = islands.FirstOrDefault(i => i.Definition.TypeId == islandInfo.IslandId);
			if (island != null)
			{
				navigation.CurrentIslandId = island.ItemId;
				DebugLogs.D.Log("Loading", "Default island: " + island.ItemId);
				return;
			}
		}
	}
}
