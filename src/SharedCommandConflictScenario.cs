/*
 * Shows the player a dialog about a shared command that failed, using a ConflictVm that carries
 * the command name, params and error code; SharedCommandConfilctEvent carries the same three
 * values. A critical code shows no dialog and asks the scene updater to reload game data.
 * NotExecuted shows a wait message and ends when the dialog closes or a SharedCommandExecutedEvent
 * arrives. Any other code shows the code's localized title and text until the player closes it.
 */
using System.Collections.Generic;
using Guilds.Models.Services;

public class SharedCommandConfilctEvent : IEvent
{
    public SharedCommandConfilctEvent(string commandName, Dictionary<string, object> commandParams,
        ErrorCode errorCode)
    {
        CommandName = commandName;
        CommandParams = commandParams;
        ErrorCode = errorCode;
    }

    public string CommandName { get; private set; }
    public ErrorCode ErrorCode { get; private set; }
    public Dictionary<string, object> CommandParams { get; private set; }
}

public class SharedCommandConflictScenario : ScenarioBase<ConflictVm>
{
    public override IEnumerable<IScenarioStep> Scenario()
    {
        if (ViewModel.ErrorCode.IsCritical())
        {
            Use<ISceneUpdater>().GameDataReload(ViewModel.ErrorCode.Text(), "need_restart_title",
                ServerError.SERVER_REQUEST_FAILED);
            // Ends the scenario here, so no dialog is created for critical codes.
            yield break;
        }

        var dialog = Use<IGuiManager>().ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront, null);
        if (ViewModel.ErrorCode == ErrorCode.NotExecuted)
        {
            dialog.InitOK(Use<ILocale>().Get("bad_internet"), Use<ILocale>().Get("wait_for_response", "OK"),
                "close", false);
            // Whichever step completes first resumes the scenario. The dialog is then closed
            // explicitly, so it also goes away when the executed event, not the player, finished
            // the wait.
            yield return new OrScenarioStep(
                new SimpleScenarioStep<DialogYesNoMediator>(StepCondition.ViewClosed),
                new CustomDispatcherEventStep<SharedCommandExecutedEvent>(Use<IEventDispatcher>(), ViewModel,
                    Use<IScenarioService>()));
            dialog.Close();
        }
        else
        {
            dialog.InitOK(Use<ILocale>().Get(ViewModel.ErrorCode.Title()), Use<ILocale>().Get(ViewModel.ErrorCode.Text()),
                "close", false);
            // With only one inner step this just waits for the dialog to be closed.
            yield return new OrScenarioStep(
                new SimpleScenarioStep<DialogYesNoMediator>(StepCondition.ViewClosed));
        }
    }
}

public class ConflictVm : ViewModelBase
{
    public ConflictVm(IServiceContainer container, IViewModelFactory factory, string commandName,
        Dictionary<string, object> commandParams, ErrorCode errorCode) : base(container, factory)
    {
        ErrorCode = errorCode;
        CommandParams = commandParams;
        CommandName = commandName;
    }

    public string CommandName { get; private set; }
    public Dictionary<string, object> CommandParams { get; private set; }
    public ErrorCode ErrorCode { get; private set; }
}
