/// <summary>
/// Source of ActionEventHandler notifications, each carrying an action name and arguments.
/// </summary>
public interface IActionInvoker
{
    event ActionEventHandler OnActionInvoked;
}
