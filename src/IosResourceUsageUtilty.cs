/// <summary>
/// Reports heap allocated size through IosInternal.getUsedMemory, which returns 0.
/// </summary>
public class IosResourceUsageUtilty : BaseResourceUsageUtility
{
    public override double GetHeapAllocatedSize()
    {
        return IosInternal.getUsedMemory();
    }
}
