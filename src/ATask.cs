/*
 * Base for prioritised tasks with type dependencies and completion or cancellation events.
 * Subclasses call Start, then CallComplete or CallCancel, which notify subscribers and write
 * matching Loading log lines.
 */
using System;
using System.Collections.Generic;

public abstract class ATask
{
    private static int _idCounter = 0;

    public ATask()
    {
        // Ids follow creation order across all subclasses, starting at 0.
        Id = _idCounter++;
    }

    public int Id { get; private set; }

    public abstract int Priority { get; }

    private bool IsLogTimeEnabled => true;

    public event Action<ATask> OnComplete;

    public event Action<ATask> OnCancel;

    public virtual void Start()
    {
        if (IsLogTimeEnabled)
        {
            LogStartTime();
        }
    }

    private void LogStartTime()
    {
        DebugLogs.D.Log("Loading", $"==> {this}");
    }

    /// <summary>
    /// Subclasses fill this list. Depends returns this same list, not a copy.
    /// </summary>
    protected readonly List<Type> _depends = new List<Type>();

    public List<Type> Depends => _depends;

    protected virtual void CallComplete()
    {
        LogCompleteTime();
        if (OnComplete != null)
        {
            OnComplete(this);
        }
    }

    protected void CallCancel()
    {
        if (OnCancel != null)
        {
            OnCancel(this);
        }
        // Unlike CallComplete, subscribers run before the end line is logged.
        LogCompleteTime();
    }

    public void LogCompleteTime()
    {
        if (IsLogTimeEnabled)
        {
            DebugLogs.D.Log("Loading", $"<== {this}");
        }
    }

    protected void ClearCallbacks()
    {
        OnComplete = null;
        OnCancel = null;
    }

    public override string ToString()
    {
        // A task with Id 3 prints as its class name followed by #3.
        return $"{GetType().Name}#{Id}";
    }
}
