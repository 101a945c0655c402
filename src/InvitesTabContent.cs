/// <summary>
/// A tab that adds nothing to the base TabContent behavior.
/// </summary>
public class InvitesTabContent : TabContent<object>
{
}
