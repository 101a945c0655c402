using Core.Shared;

/// <summary>
/// Interface for comfortable work with resorce time
/// </summary>
public interface ITimeProvider : IServiceBase, IModelService
{
    /// <summary>
    /// Is IService time is valid
    /// </summary>
    bool IsValidTime { get; }

    /// <summary>
    /// Get server synchorinzed time
    /// </summary>
    /// <returns>Return server synchorinzed time</returns>
    double GetTime();

    /// <summary>
    /// Syncronize time with server time
    /// </summary>
    /// <param name="serverTimeNow">Server time for syncronization</param>
    void SyncTime(double serverTimeNow);
}
