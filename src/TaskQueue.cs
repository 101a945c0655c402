/*
 * Runs ATask objects in dependency order, with at most _maxThreads of them active at once. AddTask
 * and InsertTask only queue tasks; nothing starts until Start, which calls CheckQueue to move
 * ready tasks from _queuedTasks to _runningTasks. A task is ready when no queued or running task
 * has a type listed in its Depends. Synchronous tasks run to completion inside StartTask, while
 * async tasks report back through OnComplete and OnCancel. Each of those handlers removes the task
 * and calls CheckQueue again, so the queue advances by itself until it empties and raises
 * QueueComlete.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class TaskQueue : IGuiDrawable
{
    private bool _mRunning = false;

    private readonly uint _maxThreads;

    private readonly List<ATask> _queuedTasks = new List<ATask>();
    private readonly List<ATask> _runningTasks = new List<ATask>();
    /// <summary>
    /// Tasks listed here stay in _runningTasks after their async completion or cancel, so they keep
    /// a slot and keep blocking dependants until RemoveTask is called for them.
    /// </summary>
    private readonly List<ATask> _removeManualTasks = new List<ATask>();

    public TaskQueue() : this(1)
    {
        
    }

    public TaskQueue(uint maxThreads)
    {
        // Zero is raised to 1 so at least one task may run at a time.
        _maxThreads = (maxThreads > 0) ? (maxThreads) : (1u);

        _mRunning = false;
    }
	
	public event Action QueueComlete;
	public event Action<ATask> BeforeTaskStart;
	public event Action<ATask> TaskComplete;
	public event Action<ATask> TaskFail;

    public void Start()
    {
        if (_mRunning) return;

        _mRunning = true;

        CheckQueue();
    }

    /// <summary>
    /// Stopping only prevents new starts; running async tasks carry on, and QueueComlete is not
    /// raised while stopped.
    /// </summary>
    public void Stop()
    {
        if (!_mRunning) return;

        _mRunning = false;
    }

    public void ForceStop()
    {
        // The list is copied before the loop, and each task is unsubscribed before Stop so any
        // completion or cancel it raises no longer reaches this queue; queued tasks are kept.
        List<AAsyncTask> _runningTasksCopy = _runningTasks.OfType<AAsyncTask>().ToList();

        foreach (AAsyncTask _asyncTask in _runningTasksCopy)
        {
            DeactivateAsyncTask(_asyncTask);
            _asyncTask.Stop();
        }

        _runningTasks.Clear();

        Stop();
    }

    public void Clear()
    {
        _queuedTasks.Clear();
    }

    public virtual void AddTask(ATask task, bool removeManually = false)
    {
        if (task == null)
        {
            throw new ArgumentNullException("task");
        }

        _queuedTasks.Add(task);

        if (removeManually)
        {
            _removeManualTasks.Add(task);
        }
    }
	
	public void RemoveTask(ATask task)
	{
		if (task == null)
        {
            throw new ArgumentNullException("task");
        }
		
		// Dropping the manual flag first lets a running manual task be released by the steps
		// below.
		_removeManualTasks.Remove(task);
		
		if (_queuedTasks.Remove(task))
		{
			return;
		}
		
		// Non-async tasks leave _runningTasks in StartTask right after they run, so only async
		// tasks are looked up here.
		AAsyncTask asyncTask = task as AAsyncTask;
		if (asyncTask == null)
		{
			return;
		}
		
        int index = _runningTasks.IndexOf(asyncTask);
		
        if (index == -1)
		{
			return;
		}
		
        DeactivateAsyncTask(asyncTask);
        _runningTasks.Remove(asyncTask);
        asyncTask.Stop();
        CheckQueue();
	}

    /// <summary>
    /// The task goes ahead of every queued task; since CheckQueue starts the first ready task in
    /// list order, it starts first once its dependencies allow.
    /// </summary>
    public void InsertTask(ATask task)
    {
        _queuedTasks.Insert(0, task);
    }

    private void CheckQueue()
    {
        DebugLogs.D.Log("Loading", String.Format("{0}/{1}", _queuedTasks.Count, _runningTasks.Count));

        // Caps starts per call: counting down from 50, the loop breaks after the 51st start.
        int _checkCounter = 50;
        while (_mRunning && _queuedTasks.Count > 0 && _runningTasks.Count < _maxThreads)
        {
            // Readiness is recomputed each pass because the previous start moved a task into
            // _runningTasks, which can block others.
            List<ATask> readyTasks = _queuedTasks.Where(CheckReady).ToList();

            if (readyTasks.Count == 0)
            {
                break;
            }
            
            StartNextTask(readyTasks.First());

            _checkCounter--;
            if (_checkCounter < 0) break;
        }

        // With nothing running, leftover queued tasks make this throw; an empty queue instead
        // stops the queue and raises QueueComlete.
        if (_mRunning && _runningTasks.Count == 0)
        {
            if (_queuedTasks.Any())
            {
                throw new InvalidOperationException("queue have task but thay all blocked");
            }

            _mRunning = false;

            if (QueueComlete != null)
            {
                QueueComlete();
            }
        }
    }

    private void StartNextTask(ATask task)
    {
        if (BeforeTaskStart != null)
        {
            BeforeTaskStart(task);
        }
        
        // A BeforeTaskStart handler may call Stop; the task then stays queued and is not started.
        if (!_mRunning)
        {
            return;
        }
        
        _queuedTasks.Remove(task);
        _runningTasks.Add(task);

        AAsyncTask asyncTask = task as AAsyncTask;
        if (asyncTask != null)
        {
            // Handlers are attached before StartTask so a completion raised during Start still
            // reaches the queue.
            asyncTask.OnComplete += OnAsyncTaskComplete;
            asyncTask.OnCancel += OnAsyncTaskCancel;
        }

		StartTask(task);
    }
	
	protected virtual void StartTask(ATask task)
	{
		AAsyncTask asyncTask = task as AAsyncTask;
		
		// Synchronous tasks run inline: the completion event, the removal and the next CheckQueue
		// all happen before this returns, so LogCompleteTime runs after any tasks that nested call
		// started.
		if (asyncTask == null)
		{
			task.Start();
			
			OnTaskCompleate(task);
			
			_runningTasks.Remove(task);
			
			CheckQueue();
			
			task.LogCompleteTime();
		}
		else if (_runningTasks.Contains(asyncTask))
		{
			asyncTask.Start();
		}
	}

    private bool CheckReady(ATask task)
    {
        List<Type> depends = task.Depends;

        // Matching is by exact runtime type, and manual tasks left in _runningTasks still count as
        // blockers.
        return !_queuedTasks.Union(_runningTasks).Any(queuedTask => depends.Contains(queuedTask.GetType()));
    }

    private void RemoveAsyncTask(AAsyncTask asyncTask)
    {
        // Manual tasks keep their handlers and their running slot here; RemoveTask releases them.
        if (_removeManualTasks.Contains(asyncTask))
        {
            return;
        }

        DeactivateAsyncTask(asyncTask);
        _runningTasks.Remove(asyncTask);
    }

    private void DeactivateAsyncTask(AAsyncTask asyncTask)
    {
        asyncTask.OnComplete -= OnAsyncTaskComplete;
        asyncTask.OnCancel -= OnAsyncTaskCancel;
    }

    private void OnAsyncTaskComplete(ATask task)
    {
        AAsyncTask asyncTask = task as AAsyncTask;
        if (asyncTask == null)
        {
            return;
        }

        RemoveAsyncTask(asyncTask);
        
		OnTaskCompleate(asyncTask);
		
        CheckQueue();
    }
	
	private void OnTaskCompleate(ATask task)
	{
		if(TaskComplete != null)
		{
			TaskComplete(task);
		}
	}

    private void OnAsyncTaskCancel(ATask task)
    {
        AAsyncTask asyncTask = task as AAsyncTask;

        RemoveAsyncTask(asyncTask);

        if (TaskFail != null)
        {
            TaskFail(asyncTask);
        }
        CheckQueue();
    }

    /// <summary>
    /// These return array copies, so callers cannot change the queue's lists through them.
    /// </summary>
    public ICollection<ATask> GetRunningTasks()
    {
        return _runningTasks.ToArray();
    }

    public ICollection<ATask> GetQueueTasks()
    {
        return _queuedTasks.ToArray();
    }

    public ICollection<ATask> GetRemoveManualTasks()
    {
        return _removeManualTasks.ToArray();
    }

    public void LogStatus()
    {
        DebugLogs.D.LogError("Common", "Running tasks: " + string.Join(", ", _runningTasks.Select(x => x.GetType().Name).ToArray()));
        DebugLogs.D.LogError("Common", "Queued tasks: " + string.Join(", ", _queuedTasks.Select(x => x.GetType().Name).ToArray()));
    }
	
	public int RunningTasksCount 
	{ 
		get
		{
			return _runningTasks.Count;
		}
	}
	public int QueuedTasksCount 
	{ 
		get
		{
			return _queuedTasks.Count;
		}
	}
	public int RemoveManualTasksCount 
	{ 
		get
		{
			return _removeManualTasks.Count;
		}
	}
	
	public bool IsRunning
	{
		get
		{
			return _mRunning;
		}
	}

    /// <summary>
    /// Debug view: running tasks in green, queued tasks in yellow, manual-removal tasks in red,
    /// with the previous content color restored at the end.
    /// </summary>
    public void OnGui()
    {
        Color previousColor = GUI.contentColor;

        GUILayout.Label(String.Format("Running:{0} Queued:{1} RemoveManual:{2}", RunningTasksCount, QueuedTasksCount, RemoveManualTasksCount));

        GUI.contentColor = Color.green;
        foreach (var runningTask in _runningTasks)
        {
            GUILayout.Label(runningTask.ToString());
        }

        GUI.contentColor = Color.yellow;
        foreach (var queuedTask in _queuedTasks)
        {
            GUILayout.Label(queuedTask.ToString());
        }

        GUI.contentColor = Color.red;
        foreach (var removeManualTask in _removeManualTasks)
        {
            GUILayout.Label(removeManualTask.ToString());
        }
        GUI.contentColor = previousColor;
    }

    public void AddTasks(params ATask[] tasks)
    {
        foreach (var task in tasks)
        {
            AddTask(task);
        }
    }
}
