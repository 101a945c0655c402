/// <summary>
/// Holds the name of a property that changed and its new AJSValue, both fixed at construction and
/// read-only afterwards.
/// </summary>
public class ContextEvent
{
    private string mPropName;

    private AJSValue mNewValue;

    public ContextEvent(string _propName, AJSValue _newValue)
    {
        mPropName = _propName;
        mNewValue = _newValue;
    }

    public string PropName
    {
        get { return mPropName; }
    }

    public AJSValue NewValue
    {
        get { return mNewValue; }
    }
}
