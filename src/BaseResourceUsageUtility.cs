/*
 * Supplies default system-resource answers for platforms without a real implementation: every size
 * is 0 and every check is false. Only the managed heap size is measured, through
 * GC.GetTotalMemory. Subclasses override what their platform can report, and
 * ResourceUsageUtilityEmpty keeps all the defaults.
 */
using System;

public abstract class BaseResourceUsageUtility : ServiceBase, IResourcesUsageUtility
{
    protected BaseResourceUsageUtility()
    {
    }

    public virtual bool ShouldUse
    {
        get { return false; }
    }

    public virtual long GetTotalStorageSpace()
    {
        return 0;
    }

    public virtual long GetFreeStorageSpace()
    {
        return 0;
    }

    public virtual bool IsStorageAvailable()
    {
        return false;
    }

    public virtual long GetAvailableMemory()
    {
        return 0;
    }

    public virtual long GetPssMemory()
    {
        return 0;
    }

    public virtual long GetMemoryThreshold()
    {
        return 0;
    }

    public virtual bool IsLowMemory()
    {
        return false;
    }

    public virtual long GetRuntimeTotalMemory()
    {
        return 0;
    }

    public virtual long GetRuntimeFreeMemory()
    {
        return 0;
    }

    public virtual long GetRuntimMaxMemory()
    {
        return 0;
    }

    public virtual double GetHeapAllocatedSize()
    {
        // Passing false reads the current estimate without forcing a garbage collection first.
        return GC.GetTotalMemory(false);
    }
}

public class ResourceUsageUtilityEmpty : BaseResourceUsageUtility
{
}
