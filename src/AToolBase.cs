/*
 * Abstract contract for input tools. A tool takes a target, reacts to press and release, and
 * finishes through Confirm or Cancel, while ToolDone raises OnToolDone for any listeners.
 */
using System;

public abstract class AToolBase
{
    public abstract string Name { get; }

    public abstract bool CancelsWhenDisabled { get; } // if set, when selected object change, tool cancels

    public abstract bool CapturedDrag { get; }

    public event Action<bool> OnToolDone;
     
    public bool IsConfirmReady { get; protected set; }
    
    public abstract void SetTarget(object target);

    public abstract void ResetTarget();

    public abstract void OnClick(MouseProxyEvent e);

    public abstract void OnRelease(MouseProxyEvent e);

    public abstract bool Confirm();

    public abstract void Cancel();

    protected readonly IServiceContainer _container;

    protected AToolBase(IServiceContainer container)
    {
        _container = container;
        // Tools start ready to confirm; subclasses may change this through the protected setter.
        IsConfirmReady = true;
    }

    public virtual void AdditionalAction(AdditionalAction action)
    {
    }

    protected virtual void ToolDone(bool value)
    {
        if (OnToolDone != null)
        {
            OnToolDone(value);
        }
    }
}
