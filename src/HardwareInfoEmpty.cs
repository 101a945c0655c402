/// <summary>
/// Hardware service whose wake lock and clipboard calls all do nothing.
/// </summary>
public class HardwareInfoEmpty : HardwareInfoBase
{
    public HardwareInfoEmpty()
    {}

	public override void WakeLock()
	{}

	public override void WakeUnlock()
	{}

	public override void CopyToClipboard(string info)
	{}
}
