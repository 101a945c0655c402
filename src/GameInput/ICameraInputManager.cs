
/*
 * A camera input listener service whose active camera mover is swapped by a string type key.
 */
namespace GameInput
{
public interface ICameraInputManager : IViewService, IServiceBase, IInputListener
{
    ICameraMover CurrentMover { get; }

    void SwitchMover(string type);
}
}
