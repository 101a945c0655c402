/*
 * A task queue that injects its service container and itself into container tasks as they are
 * added, then picks a start mode for each task. Stackable starts the task at once; WaitsForUpdate
 * defers the start through the CoroutineDispatcher. A task reporting Default falls back to the
 * queue's own type.
 */
using System;

public class ContainerQueue : TaskQueue
{
	public ContainerQueue(IServiceContainer container, QueueType type) : base(1000)
	{
		QueueType = type;
		Container = container;
	}

	public QueueType QueueType { get; private set; }

	protected IServiceContainer Container { get; private set; }

	public void AddTask(ATask task, params Type[] depends)
	{
		base.AddTask(task, false);

		if (task is ContainerTask)
		{
			var ctask = (ContainerTask)task;
			ctask.Container = Container;
			ctask.Queue = this;
			ctask.Depends.AddRange(depends);
		}

		if (task is ContainerAsyncTask)
		{
			var ctask = (ContainerAsyncTask)task;
			ctask.Container = Container;
			ctask.Queue = this;
			ctask.Depends.AddRange(depends);
		}
	}

	protected override void StartTask(ATask task)
	{
		// Example: a task with Default in a WaitsForUpdate queue starts through the dispatcher,
		// while a Stackable task in that queue starts immediately.
		var type = task is IContainerTask ? ((IContainerTask)task).QueueType : QueueType;
		if (type == QueueType.Default)
		{
			type = QueueType;
		}

		switch (type)
		{
			case QueueType.Stackable:
				base.StartTask(task);
				break;
			case QueueType.WaitsForUpdate:
				Container.Use<CoroutineDispatcher>()
					.InvokeMethod(this, () =>
						{
							base.StartTask(task);
						});
				break;
			default:
				// A queue built with QueueType.Default has no fallback, so any Default task it
				// holds throws here.
				throw new NotImplementedException("type of action must be defined");
		}
	}
}
