/// <summary>
/// Callback taking an action name plus untyped arguments, used by IActionInvoker.OnActionInvoked.
/// </summary>
public delegate void ActionEventHandler(string actionName, object[] args);
