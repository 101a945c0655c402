/// <summary>
/// Task that reports the QueueType it belongs to.
/// </summary>
public interface IContainerTask
{
    QueueType QueueType { get; }
}
