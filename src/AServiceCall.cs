/*
 * Base for queued service requests. A subclass builds its request in an overridden Call, and this
 * Call queues the task and starts the queue if it is idle.
 */
using System;

public abstract class AServiceCall : AAsyncTask, IDisposable
{
    protected readonly IServiceContainer _container;
    private TaskQueue _queue;

    public abstract CustomService ServiceId { get; }
    public abstract AJSValue Data { get; }

    public abstract void Dispose();

    protected AServiceCall(IServiceContainer container)
    {
        _container = container;
    }

    public virtual void Call(object data)
    {
        // The Queue setter must run before Call, because _queue starts null.
        _queue.AddTask(this, false);
        if (!_queue.IsRunning)
        {
            _queue.Start();
        }
    }

    public override int Priority
    {
        get { return 0; }
    }

    public TaskQueue Queue
    {
        set { _queue = value; }
    }
}
