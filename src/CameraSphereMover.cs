/*
 * Orbits the game camera around a center point on a sphere described by a radius, a tilt angle and
 * a rotate angle. SetCenter, called with the camera position once the container is set, derives
 * the current sphere state from where the camera already is and a clamped target state. Each
 * update eases the current state toward the target, rebuilds the camera transform from it and then
 * runs head tracking. Drag input changes only the target, so motion is always smoothed.
 */
using UnityEngine;
using System.Collections.Generic;
using GameInput;

[CreateMonoObject("CameraMovers", true)]
public class CameraSphereMover : CameraMover, ICameraSphereMover 
{

	public class Settings
	{
		public string TYPE = "sphere";
		public float Speed = 10.0f;
		public float MinDistance = 7.0f;
		public float MaxDistance = 50.0f;
		public float MinTiltAngle = 30.0f;
		public float MaxTiltAngle = 80.0f;
	}

	public static readonly string TYPE = "sphere";

	protected Settings _settings;

	private Vector3 _center;

	/// <summary>
	/// Sphere coordinates in degrees plus distance, interpolated field by field.
	/// </summary>
	private struct State
	{
		public float Radius;
		public float TiltAngle;
		public float RotateAngle;

		public override string ToString()
		{
			return string.Format("[State: Radius={0}, TiltAngle={1}, RotateAngle={2}]", Radius, TiltAngle, RotateAngle);
		}

		public static State Lerp(State from, State to, float t)
		{
			return new State()
			{
				Radius = Mathf.Lerp(from.Radius, to.Radius, t),
				TiltAngle = Mathf.Lerp(from.TiltAngle, to.TiltAngle, t),
				RotateAngle = Mathf.Lerp(from.RotateAngle, to.RotateAngle, t),
			};
		}
	}

	private State _currentState;
	private State _nextState;

	private Quaternion _forwardDelta;

	private static readonly Vector3 SphereBase = Vector3.forward;

	protected Camera _camera { get { return Use<IGameCamera>().Camera; } }

	public override string Type { get { return _settings.TYPE; } }

	public CameraSphereMover()
	{

	}

	public override void OnContainerSet()
	{
		base.OnContainerSet();

		_settings = new Settings();

		SetCenter(_camera.transform.position);
	}

	public void SetCenter(Vector3 center)
	{
		_center = center;
		Init();
	}

	private void Init()
	{
		Vector3 deltaPos = _camera.transform.position - _center;

		float radius = deltaPos.magnitude;
		
		// Tilt is the angle between the offset and its horizontal projection; offset (0,10,-10)
		// gives 45.
		Vector3 tiltVectorNoY = Vector3.Scale(deltaPos, new Vector3(1, 0, 1));
		float tiltAngle = Vector3.Angle(tiltVectorNoY, deltaPos);

		float rotateAngle = Vector3.Angle(tiltVectorNoY, SphereBase);
		// Vector3.Angle is unsigned, so the sign is taken from x to tell left from right.
		if(tiltVectorNoY.x < 0.0f)
		{
			rotateAngle *= -1.0f;
		}

		_currentState = new State()
		{
			Radius = radius,
			TiltAngle = tiltAngle,
			RotateAngle = rotateAngle,
		};

		// Only the target is clamped, so a camera starting outside the limits eases back inside
		// instead of jumping.
		tiltAngle = Mathf.Clamp(tiltAngle, _settings.MinTiltAngle, _settings.MaxTiltAngle);
		radius = Mathf.Clamp(radius, _settings.MinDistance, _settings.MaxDistance);

		_nextState = new State()
		{
			Radius = radius,
			TiltAngle = tiltAngle,
			RotateAngle = rotateAngle,
		};

		// Keeps any initial offset between the camera's view and the direction to the center,
		// reapplied after LookAt.
		_forwardDelta = Quaternion.FromToRotation(-deltaPos, _camera.transform.forward);
	}

	protected override void HeadTracking()
	{
		Container.Use<IHeadTrackingService>().CameraSphereMoverHeadTracking();
	}

	protected override void OnUpdate()
	{
		// Mathf.Lerp clamps t to 1; at 60 fps with Speed 10, about a sixth of the remaining gap
		// closes per frame.
		_currentState = State.Lerp(_currentState, _nextState, Time.deltaTime * _settings.Speed);

		UpdateTransform();

		HeadTracking();
	}

	private void UpdateTransform()
	{
		Vector3 deltaPos = SphereBase;
		// A negative angle about the right axis lifts forward upward, so positive tilt places the
		// camera above the center.
		deltaPos = Quaternion.AngleAxis(-_currentState.TiltAngle, Vector3.right) * deltaPos;
		deltaPos = Quaternion.AngleAxis(_currentState.RotateAngle, Vector3.up) * deltaPos;
		
		Vector3 pos = _center + deltaPos * _currentState.Radius;

		_camera.transform.position = pos;
		_camera.transform.LookAt(_center);

		_camera.transform.forward = _forwardDelta * _camera.transform.forward;
	}

	protected override void OnReset()
	{
		InputDetection.Reset();
	}

	protected override bool ProcessInput(IEnumerable<InputEvent> input)
	{
		InputDetection.Movement m = InputDetection.Detect(input);

		if(m.HasDoubleTap || m.HasTap)
		{
			// Returns false before any filter runs when a tap is detected and this check on the
			// Tap and DoubleTap events holds.
			if(input.CountIs(input.WithInputType(InputEvent.Type.Tap, InputEvent.Type.DoubleTap).Count()))
			{
				return false;
			}
		}

		if(InputFilterContaince(InputFilter.Zoom))
		{
			Zoom(m.ZoomValue);
		}

		if(InputFilterContaince(InputFilter.Rotate))
		{
			Rotate(m.DragValue.Delta.x);
		}

		if(InputFilterContaince(InputFilter.Tilt))
		{
			Tilt(m.DragValue.Delta.y);
		}

		return true;
	}

	public override void Zoom(float value)
	{
	}

	public override void Rotate(float value)
	{
		// A value of 1 adds a half turn; the rotate angle is never clamped and keeps accumulating.
		float v = value * 180.0f;
	
		_nextState.RotateAngle += v;
	}

	public override void Tilt(float value)
	{
		float v = ToolHelper.GetDeltaFromInterval(_settings.MinTiltAngle, _settings.MaxTiltAngle, value);

		float tiltAngle = Mathf.Clamp(_nextState.TiltAngle + v, _settings.MinTiltAngle, _settings.MaxTiltAngle);
		_nextState.TiltAngle = tiltAngle;
	}
}
