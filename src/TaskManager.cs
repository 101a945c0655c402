/*
 * Runs a fixed queue of weighted tasks over successive Update calls and reports on it through game
 * events. Run switches Idle to Running. Each Update then takes tasks through Enter, Execute and
 * Exit, dispatches TaskStarted and TaskFinished, finishes at most a set number of tasks per call
 * and stops for good at the first failure. Progress is the weighted share of finished tasks plus
 * the running task's part, and a stalled task is nudged forward.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;

public class TaskManager
{
    public GameEvent<TaskStartedEventArgs> TaskStarted;
    public GameEvent<TaskFinishedEventArgs> TaskFinished;
    public GameEvent<EventArgs> AllTasksFinished;
    public GameEvent<ProgressChangedEventArgs> ProgressChanged;

    private readonly Queue<BaseTask> queueTasks; // task list passed to TaskManager and removed from it while executing
    private readonly List<BaseTask> finishedTasks;
    /// <summary>
    /// Seconds during which overall progress has stayed less than 0.5 points above currentProgress,
    /// the snapshot taken at its last bigger jump.
    /// </summary>
    private float fakeProgressTimer;
    private float currentProgress;
    private float progress;
    private readonly float weight; // Total weight of all tasks in queue.
    /// <summary>
    /// Once this is set, no later task is started in this instance, and nothing resets it.
    /// </summary>
    private bool taskFailed;
    /// <summary>
    /// Limits how many tasks may finish per Update; with 0, a task is entered but Execute is never
    /// reached.
    /// </summary>
    private readonly int maxFinishedTasksOnUpdate;

    /// <summary>
    /// PlannedTasks keeps the caller's list itself, while Update drains a separate queue; an empty
    /// list throws.
    /// </summary>
    public TaskManager(List<BaseTask> queue, int maxFinishedTasksOnUpdate)
    {
        this.maxFinishedTasksOnUpdate = maxFinishedTasksOnUpdate;

        PlannedTasks = queue;
        queueTasks = new Queue<BaseTask>();

        foreach (var task in queue)
        {
            queueTasks.Enqueue(task);
        }

        if (queueTasks.Count == 0)
        {
            throw new Exception("Incorrect task list passed to the TaskManager.");
        }

        foreach (var task in queueTasks)
        {
            weight += task.Weight;
        }

        finishedTasks = new List<BaseTask>();
    }

    public PerfomingStatus Status { get; private set; }

    public List<BaseTask> PlannedTasks { get; private set; }

    public BaseTask RunningTask { get; private set; }

    /// <summary>
    /// Status starts as Idle, the enum's default, and nothing sets it back, so an instance runs
    /// once.
    /// </summary>
    public void Run()
    {
        if (Status != PerfomingStatus.Idle)
        {
            throw new Exception("TaskManager 'Run' method executed on already running instance.");
        }
        Status = PerfomingStatus.Running;
    }

    /// <summary>
    /// Allowed from any state except Interrupted; the running task gets Exit but no TaskFinished
    /// event, and Update does nothing afterwards.
    /// </summary>
    public void Interrupt()
    {
        if (Status == PerfomingStatus.Interrupted)
        {
            throw new Exception("TaskManager has already been interrupted.");
        }

        Status = PerfomingStatus.Interrupted;

        if (RunningTask != null)
        {
            RunningTask.Exit();
        }
    }

    public void Uninit()
    {
        if (Status == PerfomingStatus.Running)
        {
            Interrupt();
        }

        Status = PerfomingStatus.Finished;

        queueTasks.Clear();
        finishedTasks.Clear();

        EventsManager.Clear(TaskStarted);
        EventsManager.Clear(TaskFinished);
        EventsManager.Clear(AllTasksFinished);
        EventsManager.Clear(ProgressChanged);
    }

    public void Update()
    {
        if (Status != PerfomingStatus.Running)
        {
            return;
        }

        int currentFinishedTasksCount = 0;

        while ((queueTasks.Count > 0 || RunningTask != null) && !taskFailed)
        {
            TaskExecuteResult result = TaskExecuteResult.RUNNING;
            Exception exceptionOnEnter = null;

            // TaskStarted is dispatched before Enter, so listeners see the task even when Enter
            // throws.
            if (RunningTask == null)
            {
                RunningTask = queueTasks.Dequeue();
                EventsManager.Dispatch(TaskStarted, this, new TaskStartedEventArgs(RunningTask));
                try
                {
                    RunningTask.Enter();
                }
                catch (Exception ex)
                {
                    exceptionOnEnter = ex;
                    result = TaskExecuteResult.FAILED;
                }
            }

            // The limit is checked after the next task is entered, so with a limit of 2 and three
            // quick tasks, A and B finish and C is entered now but executed on the next call.
            if (exceptionOnEnter == null && currentFinishedTasksCount >= maxFinishedTasksOnUpdate)
                break;

            Exception exceptionOnExecute = null;

            if (exceptionOnEnter == null)
            {
                try
                {
                    result = RunningTask.Execute();
                }
                catch (Exception ex)
                {
                    exceptionOnExecute = ex;
                    result = TaskExecuteResult.FAILED;
                }
            }

            // A running task stays as RunningTask and resumes at Execute on the next Update
            // without another Enter.
            if (result == TaskExecuteResult.RUNNING)
            {
                break;
            }

            Exception exceptionOnExit = null;

            // Exit runs even after a failed Enter or Execute, so a task's Exit must cope with a
            // partly entered state.
            try
            {
                RunningTask.Exit();
            }
            catch (Exception ex)
            {
                exceptionOnExit = ex;
                result = TaskExecuteResult.FAILED;
            }

            // Failed tasks count as finished too, so their full weight enters the progress.
            finishedTasks.Add(RunningTask);

            var taskName = RunningTask.GetType().Name;
            // The message always starts with the task name, even on success; each exception
            // follows after two line breaks.
            var errorBuilder = new StringBuilder();
            errorBuilder.AppendFormat("Task: {0}", taskName);
            errorBuilder.AppendLine();

            if (exceptionOnEnter != null)
            {
                errorBuilder.AppendFormat("{0}{0} Exception on Enter: {1}", Environment.NewLine, exceptionOnEnter);
            }

            if (exceptionOnExecute != null)
            {
                errorBuilder.AppendFormat("{0}{0} Exception on Execute: {1}", Environment.NewLine, exceptionOnExecute);
            }

            if (exceptionOnExit != null)
            {
                errorBuilder.AppendFormat("{0}{0} Exception on Exit: {1}", Environment.NewLine, exceptionOnExit);
            }

            EventsManager.Dispatch(TaskFinished, this, new TaskFinishedEventArgs(RunningTask, result == TaskExecuteResult.SUCCEDED, errorBuilder.ToString()));

            if (result == TaskExecuteResult.FAILED)
            {
                // This ends the loop here and in every later call, leaving any queued tasks
                // unstarted.
                taskFailed = true;
            }

            RunningTask = null;
            currentFinishedTasksCount++;
        }

        CalculateProgress(this, EventArgs.Empty);

        // Once overall progress has stayed within 0.5 points of the snapshot for over a second,
        // each Update adds 2 points to the running task; with a total weight of 4 and a running
        // weight of 1, one nudge adds 0.5 overall, so the timer restarts.
        if (RunningTask != null)
        {
            if (progress - currentProgress < 0.5f)
            {
                fakeProgressTimer += Time.deltaTime;
            }
            else
            {
                fakeProgressTimer = 0;
                currentProgress = progress;
            }

            if (fakeProgressTimer > 1)
            {
                RunningTask.Progress += 2;
            }
        }

        if (RunningTask == null && queueTasks.Count == 0)
        {
            Status = PerfomingStatus.Finished;
            EventsManager.Dispatch(AllTasksFinished, this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Progress is only recomputed while a task runs: with weights 1, 1 and 2, the first done and
    /// the second at 50, done is 1.5 and progress is 37.5. The event fires only on a rise.
    /// </summary>
    private void CalculateProgress(object sender, EventArgs args)
    {
        var done = 0f;
        foreach (var t in finishedTasks)
        {
            done += t.Weight;
        }
        if (RunningTask != null)
        {
            done += RunningTask.Weight * RunningTask.Progress / 100;

            var previousProgress = progress;
            progress = 100f * done / weight;
            if (previousProgress < progress)
            {
                EventsManager.Dispatch(ProgressChanged, this, new ProgressChangedEventArgs(progress));
            }
        }
    }

    public class TaskStartedEventArgs : EventArgs
    {
        public TaskStartedEventArgs(BaseTask task)
        {
            Task = task;
        }

        public BaseTask Task { get; private set; }
    }

    public class TaskFinishedEventArgs : EventArgs
    {
        public TaskFinishedEventArgs(BaseTask task, bool succeded, string errorMessage)
        {
            Task = task;
            Succeded = succeded;
            ErrorMessage = errorMessage;
        }

        public BaseTask Task { get; private set; }
        public bool Succeded { get; private set; }
        public string ErrorMessage { get; private set; }
    }

    public class ProgressChangedEventArgs : EventArgs
    {
        public ProgressChangedEventArgs(float progress)
        {
            Progress = progress;
        }

        public float Progress { get; private set; }
    }

    public enum PerfomingStatus
    {
        Idle,
        Running,
        Finished,
        Interrupted
    }
}

#region Base tasks

/// <summary>
/// Enter restarts a stopwatch, while Exit stops it and sets progress to 100; the two flags record
/// that the base versions ran.
/// </summary>
public abstract class BaseTask
{
    private float progress;
    protected Stopwatch timer;

    protected BaseTask()
    {
        timer = new Stopwatch();
    }

    public bool BaseEnterCalled { get; private set; }
    public bool BaseExitCalled { get; private set; }

    public float Progress
    {
        get { return progress; }
        // Values are clamped to 0 to 100 and kept only when larger, so setting 150 gives 100, and
        // setting 30 after 40 leaves 40.
        set
        {
            var newVal = Mathf.Clamp(value, 0, 100);
            if (newVal > progress)
            {
                progress = newVal;
            }
        }
    }

    public virtual void Enter()
    {
        BaseEnterCalled = true;
        timer.Reset();
        timer.Start();
    }

    public abstract TaskExecuteResult Execute();

    public virtual void Exit()
    {
        BaseExitCalled = true;
        Progress = 100;
        timer.Stop();
    }

    public float Weight = 1f;
}

/// <summary>
/// Execute just reports the stored Result, which Enter resets to RUNNING; the task finishes once
/// something sets Result to another value.
/// </summary>
public abstract class BaseTaskWithResult : BaseTask
{
    protected TaskExecuteResult Result;

    protected BaseTaskWithResult()
    {

    }

    protected BaseTaskWithResult(float weight)
    {
        Weight = weight;
    }

    public override void Enter()
    {
        base.Enter();
        Result = TaskExecuteResult.RUNNING;
    }

    public override TaskExecuteResult Execute()
    {
        return Result;
    }
}

#endregion
