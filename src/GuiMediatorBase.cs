using UnityEngine;

/// <summary>
/// Older base of dialogs that are not bound to a view model: the data center, the button event map
/// and the GUI manager under the names those dialogs use.
/// </summary>
public class GuiMediatorBase : ViewBase
{
	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	protected IDataCenter mDataCenter
	{
		get { return _container != null ? _container.Use<IDataCenter>() : null; }
	}

	protected EventMap mEvents
	{
		get { return Events; }
	}

	protected GuiManager GuiManager
	{
		get { return GuiManager.I; }
	}
}
