/// <summary>
/// Object carrying a settable Loaded flag for delayed loading.
/// </summary>
public interface IDelayedLoadable
{
    bool Loaded { get; set; }
}
