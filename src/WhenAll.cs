/*
 * Starts several AsyncTasks together and completes once each has reported completion. Completion
 * handlers are attached to every task before any task starts.
 */
using System.Collections.Generic;

public class WhenAll : AAsyncTask
{
	private List<AsyncTask> _planed = new List<AsyncTask>();

	private List<AsyncTask> _running = new List<AsyncTask>();

	public WhenAll(params AsyncTask[] tasks)
	{
		_planed.AddRange(tasks);
	}

	public override void Start()
	{
		base.Start();
		foreach (var task in _planed)
		{
			task.OnComplete += TaskComplete;
			_running.Add(task);
		}

		_planed.ForEach(p => p.Start());
	}

	private void TaskComplete(ATask aTask)
	{
		_running.Remove((AsyncTask)aTask);

		// With zero tasks, TaskComplete is never called, so this wrapper never completes.
		if (_running.Count == 0)
		{
			CallComplete();
		}
	}

	public override int Priority
	{
		get
		{
			return 0;
		}
	}

	public override void Stop()
	{
	}
}
