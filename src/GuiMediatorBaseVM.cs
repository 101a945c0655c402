/// <summary>
/// The older dialog base (see GuiMediatorBase) for dialogs bound to a view model.
/// </summary>
public class GuiMediatorBaseVM<T> : ViewBaseForViewModel<T> where T : class, IViewModel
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
}
