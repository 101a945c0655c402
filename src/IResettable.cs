/// <summary>
/// Single Reset method, inherited by several service and model interfaces here.
/// </summary>
public interface IResettable
{
    void Reset();
}
