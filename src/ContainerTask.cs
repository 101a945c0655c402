/// <summary>
/// Base for synchronous queue tasks with an injected container and queue; unlike
/// ContainerAsyncTask, subclasses may override QueueType to choose their start mode.
/// </summary>
public abstract class ContainerTask : ATask, IContainerTask
{
	protected ContainerTask()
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

	public virtual QueueType QueueType 
	{
		get { return QueueType.Default; }
	}
}
