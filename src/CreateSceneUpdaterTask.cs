/// <summary>
/// Publishes the scene updater and native dialog manager on Locator, and resolves the device bridge
/// service without keeping the result.
/// </summary>
public class CreateSceneUpdaterTask : ContainerTask
{
	public CreateSceneUpdaterTask()
	{

	}

	public override void Start()
	{
		base.Start();

		Locator.Updater = Container.Use<ISceneUpdater>();
        Container.Use<IDeviceBridgeService>();

        Locator.DialogManager = Container.Use<INativeDialogManager>();
    } 
}
