/// <summary>
/// Places the camera over the current island, unless a switch asked to keep the camera where it
/// is (it then focuses on its own target).
/// </summary>
public class SetupCameraTask : ContainerTask
{
	public SetupCameraTask()
	{
	}

	public override void Start()
	{
		base.Start();

		var navigation = Container.Use<INavigationService>();
		if (navigation.BlockCameraMoveOnChangeScene)
		{
			navigation.BlockCameraMoveOnChangeScene = false;
			return;
		}

		if (navigation.IslandNotSelected)
			return;

		var islandView = Container.Use<IMapView>().GetView(navigation.CurrentIslandId) as IslandObjectView;
		if (islandView == null)
		{
			DebugLogs.D.LogWarning("Loading", "No view for island " + navigation.CurrentIslandId);
			return;
		}
		islandView.RelocateCamera(Container.Use<IGameCamera>());
	}
}
