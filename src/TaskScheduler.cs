/*
 * Keeps scheduled tasks in a list sorted by due date, with a dictionary from task to list node for
 * fast lookup and removal. Each frame, once started, Update starts every task whose date is not
 * after the current time, removing it before it starts. A task can be scheduled only once at a
 * time; the dictionary rejects a second entry until the task is cancelled or has run.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Object = UnityEngine.Object;

[CreateMonoObject("Scheduler", true)]
public class TaskScheduler : ServiceBaseMonoBehaviour, ITaskScheduler
{
    public struct Pair
    {
        public ATask Task;
        public double Date;
    }

    private bool mStarted;

    private LinkedList<Pair> mTasks = new LinkedList<Pair>();
    private readonly Dictionary<ATask, LinkedListNode<Pair>> _hash = new Dictionary<ATask, LinkedListNode<Pair>>();

	public void StartScheduler()
	{
		mStarted = true;
	}
	
	public void StopScheduler()
	{
		mStarted = false;
	}
	
	void Update()
	{
	    if (_hash.Count == 0 || !mStarted)
		    return;
	    
	    var item = mTasks.First;
		var now = Use<ITimeProvider>().GetTime();
	    
	    // Due nodes are collected before any task runs, because a started task may schedule or
	    // cancel tasks and change the list.
	    var due = new List<LinkedListNode<Pair>>();
	    while (item != null)
	    {
	        if (item.Value.Date > now)
	        {
	            break;
	        }

	        due.Add(item);
	        item = item.Next;
	    }

	    foreach (var next in due)
	    {
	        // Skips a node whose task was cancelled or rescheduled by an earlier task in this same
	        // pass.
	        if (GetNode(next.Value.Task) != next)
	            continue;
            
            var task = next.Value.Task;
	        RemoveNode(next);

	        task.Start();
	    }
	}
	
	public void Schedule(ATask _task, double _expiredTime)
	{
        Insert(new Pair {Task = _task, Date = _expiredTime});
	}
	
	public void CancelTask(ATask _task)
	{
	    var node = GetNode(_task);

	    if (node != null)
	    {
	        RemoveNode(node);
	    }
	}

    public bool isSheduled(ATask _task)
    {
        return _hash.ContainsKey(_task);
    }

    #region Container

    private void Insert(Pair _pair)
    {
        var item = mTasks.First;
        
        while (item != null)
        {
            if (item.Value.Date > _pair.Date)
            {
                // Breaks on the first strictly later date, so equal dates keep insertion order:
                // inserting 10 into 5, 10, 20 places it before 20.
                break;
            }

            item = item.Next;
        }

        if (item == null)
        {
            var node = mTasks.AddLast(_pair);
            _hash.Add(_pair.Task, node);
        }
        else
        {
            var node = mTasks.AddBefore(item, _pair);
            _hash.Add(_pair.Task, node);
        }
    }

    private void RemoveNode(LinkedListNode<Pair> _node)
    {
        if(!_hash.ContainsKey(_node.Value.Task))
            return;

        _hash.Remove(_node.Value.Task);
        mTasks.Remove(_node);
    }

    private LinkedListNode<Pair> GetNode(ATask _task)
    {
        return _hash.ContainsKey(_task) ? _hash[_task] : null;
    }

    #endregion Container
}
