/// <summary>
/// Утилита с методами для получения информации о системных ресурсах
/// </summary>
public interface IResourcesUsageUtility : IServiceBase
{
    /// <summary>
    /// Check this before relying on the memory and storage values below.
    /// </summary>
    bool ShouldUse { get; }
    long GetTotalStorageSpace();
    long GetFreeStorageSpace();
    bool IsStorageAvailable();
    long GetAvailableMemory();
    long GetPssMemory();
    long GetMemoryThreshold();
    bool IsLowMemory();
    long GetRuntimeTotalMemory();
    long GetRuntimeFreeMemory();
    long GetRuntimMaxMemory();
    /// <summary>
    /// Returns a double, unlike the long getters above.
    /// </summary>
    double GetHeapAllocatedSize();
}
