/// <summary>
/// Abstract hardware service base that adds nothing to HardwareInfoBase.
/// </summary>
public abstract class HardwareInfoWp : HardwareInfoBase
{
    protected HardwareInfoWp()
	{
	}
}
