/// <summary>
/// Logs the group-request loading event, using the elapsed value returned by ending that tracker
/// key. It then creates the shared controller's context, subscribes an error handler, initializes
/// shared-logic and cheat commands and resolves the query services. On a recursive action call
/// error it shows a shared-logic error dialog and unsubscribes, so one subscription produces at
/// most one dialog.
/// </summary>
public class CreateSharedControllerTask : ContainerTask
{
    public CreateSharedControllerTask()
    {
    }

    public override void Start()
    {
        base.Start();
        
            UserEventLog.LogEvent(UserEventType.loading_evt,
                null,
                EvtLoadingSender.LoadingEvent._063_group_request.ToString()
                , "100",
                TimeTracker.Instance.End(EvtLoadingSender.LoadingEvent._063_group_request.ToString()).ToString());
            ISharedController sharedController = Container.Use<ISharedController>();
            sharedController.CreateContextAndEnv();
            sharedController.OnRecursiveActionCallError += ShowErrorDialog;
            SharedLogicCommands.Init(sharedController);
            Container.Use<ISharedLogicQuery>();
            CheatCommands.Init(sharedController);
            Container.Use<Guilds.SharedLogic.IGuildSharedLogicQueries>();
    }

    private void ShowErrorDialog()
    {
        Locator.Updater.ShowErrorDialog("error_something_wrong", null, ServerError.SHARED_LOGIC_ERROR, Locator.Updater.ErrorDialogOkPressedHandler);
        Unsubrcribe();
    }

    private void Unsubrcribe()
    {
        Container.Use<ISharedController>().OnRecursiveActionCallError -= ShowErrorDialog;
    }

}
