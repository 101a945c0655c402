/// <summary>
/// Internal profiler that takes snapshots and full snapshots and closes its log.
/// </summary>
internal interface IMemoryProfiler : IServiceBase
{
	void TakeSnapshot();

	void CloseLog();

	void FullSnap();
}
