/// <summary>
/// Base of small components that map NGUI events (Events) and release them on Dispose;
/// they are parts of a view, not screens or dialogs of their own.
/// </summary>
public class EventController : ViewBase
{
	public override ViewType ViewType
	{
		get { return ViewType.ChildComponent; }
	}
}
