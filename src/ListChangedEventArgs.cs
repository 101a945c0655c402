/// <summary>
/// Plain data for one list change: property name, change kind, index and item.
/// </summary>
public class ListChangedEventArgs
{
    public ListChangedEventArgs() { }
    public string PropertyName;
    public ListChangedEvent Event;
    public int Index;
    public object Item;
}
