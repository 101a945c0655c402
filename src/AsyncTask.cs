/*
 * Wraps a delegate as an async task: Start passes the task itself to the delegate, which must call
 * Continue to complete it.
 */
using System;

public class AsyncTask : AAsyncTask
{
	private readonly Action<AsyncTask> _action;

	public AsyncTask(Action<AsyncTask> action)
	{
		_action = action;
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

	public override void Start()
	{
		base.Start();
		_action(this);
	}

	public void Continue()
	{
		CallComplete();
	}
}
