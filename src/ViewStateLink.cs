/// <summary>
/// A view state shown during a part of a state; RelativeDuration is that part's share of the
/// state's duration.
/// </summary>
public class ViewStateLink
{
    public int ViewStateId { get; private set; }
    public double RelativeDuration { get; private set; }

    public ViewStateLink(int viewStateId, double relativeDuration)
    {
        ViewStateId = viewStateId;
        RelativeDuration = relativeDuration;
    }
}
