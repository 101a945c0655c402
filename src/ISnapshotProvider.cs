using System;

/// <summary>
/// Provides time to time snapshots of current runtime resource usage.
/// </summary>
public interface ISnapshotProvider : IDisposable
{
    /// <summary>
    /// Fires every time a snapshot is taken
    /// </summary>
    event Action<ResourceSnapshot> SnapshotTaken;

    /// <summary>
    /// Fires on each automatic memory usage update
    /// </summary>
    event Action<string> TargetUpdated;

    /// <summary>
    /// Forces all log messages to be displayed in a console
    /// </summary>
    bool LogMessages { get; set; }

    /// <summary>
    /// Makes a snapshot as soon as possible
    /// </summary>
    void TakeSnapshot();

    /// <summary>
    /// Updates text representation
    /// </summary>
    void Update();
}
