/*
 * Camera service that exposes the Unity camera, its input listener and mover helpers; MoveTo has
 * an overload with a speed, and LocateTo is a separate positioning call.
 */
using UnityEngine;

public interface IGameCamera : IViewService, IServiceBase
{
	GameInput.IInputListener Listener { get; }

	Camera Camera { get; }

	CollisionDisabler CameraCollisionDisabler { get; }

	ArcMover CameraArcMover { get; }

	void MoveTo(Vector3 position);

	void MoveTo(Vector3 position, float speed);

	void LocateTo(Vector3 position);
}
