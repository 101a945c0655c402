/// <summary>
/// Notified of a miss click, with a flag telling whether a drag was under way.
/// </summary>
public interface IMissClickable
{
	void OnMissClick(bool isDraging);
}
