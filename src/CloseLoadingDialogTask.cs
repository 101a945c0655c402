/// <summary>
/// Closes the loading dialog once the scene's screens are shown.
/// </summary>
public class CloseLoadingDialogTask : ContainerTask
{
	public CloseLoadingDialogTask()
	{
	}

	public override void Start()
	{
		base.Start();
		Container.Use<IGuiManager>().CloseLoadingDialog();
	}
}
