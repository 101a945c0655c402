/*
 * Switches the game camera between a plane mover and a sphere mover, and animates each switch with
 * an arc mover. GoToSphereMover saves the camera's offset, forward direction and field of view
 * from the plane view. It then turns off screen input and the current mover, turns the collision
 * disabler on, and starts an arc toward the target. Its finish callback activates the sphere
 * mover. GoBackToPlaneMover arcs back to the saved pose, and its callback turns the disabler off
 * and restores input and the plane mover.
 */
using System;
using GameInput;
using UnityEngine;

public class CameraMoverSwitcher : ServiceBase, IViewService, ICameraMoverSwitcher
{
	private enum ArcMoveState
	{
		Idle = 0,
		MoveToSphere = 1,
		MoveToPlane = 2
	}

	private GameInput.ICameraInputManager cameraInputManager
	{
		get
		{
			return this.Use<GameInput.ICameraInputManager>();
		}
	}

	private ICameraSphereMover cameraSphereMover
	{
		get
		{
			return this.Use<ICameraSphereMover>();
		}
	}

	private ICameraPlaneMover planeMover
	{
		get
		{
			return this.Use<ICameraPlaneMover>();
		}
	}

	private IViewInput viewInput
	{
		get
		{
			return this.Use<IViewInput>();
		}
	}

	private Camera camera
	{
		get
		{
			return this.Use<IGameCamera>().Camera;
		}
	}

	private CollisionDisabler disabler
	{
		get
		{
			return this.Use<IGameCamera>().CameraCollisionDisabler;
		}
	}

	private ArcMover arcMover
	{
		get
		{
			return this.Use<IGameCamera>().CameraArcMover;
		}
	}

	/// <summary>
	/// Set back to Idle by either finish callback. A repeated request in the same direction during
	/// a move is ignored, but a request in the other direction replaces the running move.
	/// </summary>
	private ArcMoveState _arcMoveState;

	private Vector3 _savedCameraForward;

	private float _savedCameraFov;

	private Vector3 _delta;

	public override void OnContainerSet()
	{
		base.OnContainerSet();
		cameraInputManager.SwitchMover(CameraPlaneMover.TYPE);
	}

	public void SetPlaneMover()
	{
		cameraInputManager.SwitchMover(CameraPlaneMover.TYPE);
	}

	public void SetSphereMover(Vector3 center)
	{
		cameraSphereMover.SetCenter(center);
		cameraInputManager.SwitchMover(CameraSphereMover.TYPE);
	}

	public void GoToSphereMover(Transform target, Vector3 center, params int[] exceptedIds)
	{
		if (target == null)
		{
			throw new ArgumentNullException("target");
		}
		if (_arcMoveState != ArcMoveState.MoveToSphere)
		{
			// The pose is captured only while the plane mover is enabled, so retargeting from the
			// sphere keeps the plane pose. For example, a camera at (0,10,-5) looking at (0,0,0)
			// stores a delta of (0,10,-5).
			if (planeMover.Enable)
			{
				_delta = camera.transform.position - planeMover.LookToPoint;
				_savedCameraForward = camera.transform.forward;
			}
			viewInput.Listener.Enabled = false;
			disabler.Enable(exceptedIds);
			cameraInputManager.CurrentMover.Enable = false;
			// Both handlers are removed first, so only one finish callback is subscribed even if a
			// move in the other direction was still running.
			UnregisterArcMover();
			arcMover.OnFinishMove += OnFinishArcMoveToSphere;
			_arcMoveState = ArcMoveState.MoveToSphere;
			arcMover.enabled = true;
			_savedCameraFov = camera.fieldOfView;
			arcMover.MoveToTargetAround(target.position, target.forward, center, camera, planeMover.DefaultFov);
		}
	}

	public void GoBackToPlaneMover()
	{
		if (_arcMoveState != ArcMoveState.MoveToPlane)
		{
			cameraInputManager.CurrentMover.Enable = false;
			UnregisterArcMover();
			arcMover.OnFinishMove += OnFinishArcMoveToPlane;
			_arcMoveState = ArcMoveState.MoveToPlane;
			// The saved offset is added to the plane mover's current target look point, so the
			// camera returns to the same relative position even if that point has moved.
			Vector3 arcCenter = planeMover.targetLookPoint + _delta;
			arcMover.enabled = true;
			arcMover.MoveToTargetAround(arcCenter, _savedCameraForward, null, camera, _savedCameraFov);
		}
	}

	public void FinishCameraAnimation()
	{
		arcMover.Finish();
	}

	public void DisableCurrentScreenInput()
	{
		viewInput.Listener.Enabled = false;
	}

	public void EnableCurrentScreenInput()
	{
		// Screen input stays off when the camera is missing or disabled.
		if (!(camera == null) && camera.enabled)
		{
			viewInput.Listener.Enabled = true;
		}
	}

	public void DisableCurrentCameraMover()
	{
		cameraInputManager.CurrentMover.Enable = false;
	}

	public void EnableCurrentCameraMover()
	{
		cameraInputManager.CurrentMover.Enable = true;
	}

	private void OnFinishArcMoveToSphere(ArcMover source)
	{
		_arcMoveState = ArcMoveState.Idle;
		UnregisterArcMover();
		source.enabled = false;
		SetSphereMover(source.Ceneter);
		cameraInputManager.CurrentMover.Enable = true;
	}

	private void OnFinishArcMoveToPlane(ArcMover source)
	{
		_arcMoveState = ArcMoveState.Idle;
		// Matches the disabler.Enable call in GoToSphereMover, which stays active for as long as
		// the sphere view is in use.
		disabler.Disable();
		UnregisterArcMover();
		source.enabled = false;
		SetPlaneMover();
		viewInput.Listener.Enabled = true;
		cameraInputManager.CurrentMover.Enable = true;
	}

	private void UnregisterArcMover()
	{
		arcMover.OnFinishMove -= OnFinishArcMoveToPlane;
		arcMover.OnFinishMove -= OnFinishArcMoveToSphere;
	}
}
