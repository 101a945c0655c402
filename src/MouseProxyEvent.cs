/// <summary>
/// Immutable pointer event passed to map tools: a type string, the map object view hit, and the raw
/// input event.
/// </summary>
public class MouseProxyEvent
{
	public MouseProxyEvent(string _type, IMapObjectView _view = null, GameInput.InputEvent _event = null)
	{
	    Type = _type;
	    TargetView = _view;
        Event = _event;
	}

	public string Type { get; private set; }
	
    public IMapObjectView TargetView { get; private set; }

    public GameInput.InputEvent Event { get; private set; }
}
