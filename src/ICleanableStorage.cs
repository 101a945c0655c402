/// <summary>
/// Storage that can be cleaned through a single CleanStorage call.
/// </summary>
public interface ICleanableStorage
{
    void CleanStorage();
}
