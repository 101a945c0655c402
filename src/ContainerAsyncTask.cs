/// <summary>
/// Base for async queue tasks whose container and queue are injected by ContainerQueue.AddTask.
/// Stop cancels and drops callbacks, and QueueType is fixed to Default here, so the queue's own
/// type decides how these tasks start.
/// </summary>
public abstract class ContainerAsyncTask : AAsyncTask, IContainerTask
{
	protected ContainerAsyncTask()
	{
	}

	public IServiceContainer Container { get; internal set; }

	public ContainerQueue Queue { get; internal set; }

	public override int Priority
	{
		get
		{
			return 0;
		}
	}

	public override void Stop()
	{
		CallCancel();
		ClearCallbacks();
	}


	#region Implementation of IContainerTask

	public QueueType QueueType
	{
		get
		{
			return QueueType.Default;
		}
	}

	#endregion
}
