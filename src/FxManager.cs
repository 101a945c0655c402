/// <summary>
/// Sound manager whose only own member is its identifier "fx_manager".
/// </summary>
[CreateMonoObject("FxManager", true)]
public class FxManager : SoundManager, IResettable, IFXManager
{
    public override string Id
    {
        get { return "fx_manager"; }
    }
}
