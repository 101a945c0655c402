/// <summary>
/// Single-call contract that acts on a passed IGameCamera to move it.
/// </summary>
public interface IGameCameraMover
{
	void MoveCamera(IGameCamera gameCamera);
}
