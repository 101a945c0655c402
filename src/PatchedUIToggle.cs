/// <summary>
/// A toggle that can also be switched without running its onChange handlers.
/// </summary>
public class PatchedUIToggle : UIToggle
{
	public void SetWithoutNotify(bool state)
	{
		Set(state, false);
	}
}
