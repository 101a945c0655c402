/*
 * Estimates server time from one sync point: SyncTime stores the server time and the local clock
 * in milliseconds, and GetTime adds the local time elapsed since then. The instance is published
 * through Instance when the service container is set.
 */
using System;

[InstantiateAtRegisterAttribute]
public class TimeProvider : ServiceBase, ITimeProvider
{
    /// <summary>
    /// _instance is set in OnContainerSet, so this check catches a second instance created after
    /// the first was registered.
    /// </summary>
    public TimeProvider()
    {
        if (_instance != null)
        {
            throw new ArgumentException("Try create  time provider twice");
        }

        _synchronized = false;
    }

    private static TimeProvider _instance;

    public static TimeProvider Instance { get { return _instance; } }

    public override void OnContainerSet()
    {
        base.OnContainerSet();

        _instance = this;
    }

    private double _serverSyncTime;
    private double _clientSyncTime;

    private bool _synchronized;

    public void SyncTime(double serverTimeNow)
    {
        _serverSyncTime = serverTimeNow;
        _clientSyncTime = DateTime.Now.Ticks / (double)TimeSpan.TicksPerMillisecond;
        _synchronized = true;
    }

    /// <summary>
    /// Example: SyncTime(5000) followed 250 ms later by GetTime returns 5250, so serverTimeNow is
    /// read as milliseconds.
    /// </summary>
    public double GetTime()
    {
        // Returns 0 until SyncTime is called.
        return _synchronized ? _serverSyncTime + DateTime.Now.Ticks / (double)TimeSpan.TicksPerMillisecond - _clientSyncTime : 0;
    }

    public bool IsValidTime
    {
        get
        {
            // False while no shared controller is registered; otherwise the estimated time must
            // have reached the last command time.
            if(Locator.SharedController != null)
                return GetTime() >= this.Use<ISharedController>().LastCommandTime;
            return false;
        }
    }

    public void Reset()
    {
        _synchronized = false;
    }
}
