/// <summary>
/// Stops all music when a sound manager is registered and has a SoundManager, then shows the
/// loading dialog with this queue as its progress provider; Stackable makes it start at once.
/// </summary>
public class ShowLoadingDialogTask : ContainerTask
{
    public ShowLoadingDialogTask() 
    {

    }

    public override QueueType QueueType
    {
        get
        {
            return QueueType.Stackable;
        }
    }

    public override void Start()
    {
        base.Start();
        if (Container.IsRegistred<IFxSoundManager>() && Container.Use<IFxSoundManager>().SoundManager != null)
        {
            Container.Use<IFxSoundManager>().MusicManager.StopAll();
        }
        IGuiManager guiManager = Container.Use<IGuiManager>();
        DialogLoadingMediator dlg = guiManager.CreateLoadingDialog<DialogLoadingMediator>();
        dlg.SetProgressProvider(Queue);

    }
}
