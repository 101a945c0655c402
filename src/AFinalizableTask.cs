/*
 * Asynchronous task that notifies OnFinalize subscribers, passing itself, when CallFinalize runs.
 */
using System;

public abstract class AFinalizableTask : AAsyncTask
{
	public event Action<ATask> OnFinalize;

    public void CallFinalize()
    {
        if (OnFinalize != null)
            OnFinalize(this);
    }
}
