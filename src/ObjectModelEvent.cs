/// <summary>
/// Event payloads that carry the model that changed, plus, for state changes, the state id it had
/// before, all set once at construction.
/// </summary>
public class ObjectModelEvent
{
    public ObjectModelEvent(IObjectModel model)
    {
        Model = model;
    }

    public IObjectModel Model { get; private set; }
}

public class ObjectModelStateChangedEvent : ObjectModelEvent
{
    protected int mPreviousStateId;

    public ObjectModelStateChangedEvent(IObjectModel _model, int _previousStateId) : base(_model)
    {
        mPreviousStateId = _previousStateId;
    }

    public int PreviousStateId
    {
        get { return mPreviousStateId; }
    }
}
