/*
 * Base for dispatchers that map each data object to one scheduler task: subclasses choose the due
 * time and handle the task when it starts. Schedule replaces any earlier task for the same object,
 * and Cancel removes it from both the scheduler and the dictionary.
 */
using System;
using System.Collections.Generic;

public abstract class TickDispatcher
{
    protected abstract double CalculateTime(object data);

    protected abstract void OnTaskStartHandler(object data);

    private readonly ITaskScheduler _taskScheduler;
    private readonly Dictionary<object, TickTask> _tasks = new Dictionary<object, TickTask>();

    protected TickDispatcher(ITaskScheduler taskScheduler)
    {
        _taskScheduler = taskScheduler;
    }

    public void Schedule(object data)
    {
        Cancel(data);

        TickTask task = new TickTask(data);

        task.OnStart += OnTaskStart;

        // After the task fires, its entry stays here until the next Schedule or Cancel for the
        // same object removes it.
        _tasks.Add(data, task);

        _taskScheduler.Schedule(task, CalculateTime(data));
    }

    public void Cancel(object data)
    {
        if (!_tasks.ContainsKey(data))
        {
            return;
        }

        _taskScheduler.CancelTask(_tasks[data]);
        _tasks[data].OnStart -= OnTaskStart;
        _tasks.Remove(data);
    }

    private void OnTaskStart(TickTask source)
    {
        OnTaskStartHandler(source.Data);
    }

    public class TickTask : ATask
    {
        public TickTask(object data)
        {
            Data = data;
        }

        public event Action<TickTask> OnStart;

        public object Data { get; private set; }

        public override int Priority
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// OnStart is raised after base.Start, and the dispatcher forwards the stored data to
        /// OnTaskStartHandler.
        /// </summary>
        public override void Start ()
        {
            base.Start ();

            if (OnStart != null)
            {
                OnStart(this);
            }
        }
    }
}
