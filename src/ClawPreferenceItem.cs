/// <summary>
/// A player's progress on one claw: clicks made and clicks needed. Saved as JSON with ClawPreference.
/// </summary>
public class ClawPreferenceItem
{
	public string ClawTypeId;

	public int CurrentClicks;

	public int NeedClicks;
}
