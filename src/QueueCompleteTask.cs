/// <summary>
/// Last task of the main scene's queue: ends the scene switch state of the navigation.
/// </summary>
public class QueueCompleteTask : ContainerTask
{
	public QueueCompleteTask()
	{
	}

	public override void Start()
	{
		base.Start();
		Container.Use<INavigationService>().EndLoadingScene();
		Container.Use<DevelopmentLogger>().Log("Main scene loaded");
	}
}
