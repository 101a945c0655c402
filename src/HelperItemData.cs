/// <summary>
/// Holds one helper item's text, numeric state and breaker visibility flag.
/// </summary>
public class HelperItemData
{
    public string ItemText;
    public int ItemState;
    public bool BreakerVisibility;

    public HelperItemData(string _text, int _state, bool _breakerVisibility)
    {
        ItemText = _text;
        ItemState = _state;
        BreakerVisibility = _breakerVisibility;
    }
}
