/// <summary>
/// Counter that adds objects to statistics and exposes Count, FullSize and IDifference name counts.
/// </summary>
public interface ICounter : IDifference
{
    void AddToStatistic(UnityEngine.Object obj);

    int Count { get; }

    int FullSize { get; }
}
