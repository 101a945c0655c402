/// <summary>
/// Service with one parameterless Init method.
/// </summary>
public interface IMemoryDebugInfo : IServiceBase
{
	void Init();
}
