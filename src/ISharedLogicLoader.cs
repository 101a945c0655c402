/// <summary>
/// The shared logic loader as a container service; Reset drops its context on a scene switch.
/// </summary>
public interface ISharedLogicLoader : IASharedLogicLoader, IServiceBase, IResettable
{
}
