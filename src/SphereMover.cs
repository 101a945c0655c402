/*
 * Orbits the camera around a center point using a state of radius, tilt angle and rotation angle.
 * Input changes only the target state mNextState, and each update eases mCurrentState toward it
 * and rebuilds the camera position and facing from it. SetCenter must run before movement is
 * meaningful, because Init seeds both states from the camera's current offset. Until then both
 * states are zero and the camera sits on the center. Tilt and radius targets are kept within the
 * serialized limits, while rotation is unbounded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameInput;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SphereMover : CameraMover
{
    public const string TYPE = "sphere";

    private const float ERROR = 0.001f;
    /// <summary>
    /// Rotation angle 0 with tilt 0 places the camera along +Z from the center.
    /// </summary>
    private static readonly Vector3 SphereBase = Vector3.forward;

    [SerializeField]
    private Vector3 mCenter;

    [SerializeField]
    private float mSpeed = 1f;

    [SerializeField]
    private float mMinDistance;

    [SerializeField]
    private float mMaxDistance;

    [SerializeField]
    private float mMinTiltAngle;

    [SerializeField]
    private float mMaxTiltAngle;

    private State mCurrentState;
    private State mNextState;
    /// <summary>
    /// This is the rotation from the straight-at-center direction to the camera's forward at Init.
    /// It is reapplied after every LookAt so the initial aim offset is kept.
    /// </summary>
    private Quaternion mForwardDelta;
    private InputDetection mInputDetection;

    public override string Type { get { return TYPE; } }

    protected override void OnAwake()
    {
        // Replaces any center set in the inspector with the camera's own position.
        mCenter = this.transform.position;
        mInputDetection = InputDetectionFactory.GetInputDetection();
    }

    protected override void OnUpdate()
    {
        // Mathf.Lerp clamps its t to 0..1, so a large deltaTime * mSpeed jumps straight to the
        // target instead of overshooting.
        mCurrentState = State.Lerp(mCurrentState, mNextState, Time.deltaTime * mSpeed);

        Vector3 relation = SphereBase;
        // A negative angle about X lifts the base direction upward, so a positive tilt places the
        // camera above the center.
        relation = Quaternion.AngleAxis(-mCurrentState.TiltAngle, Vector3.right) * relation;
        relation = Quaternion.AngleAxis(mCurrentState.RotateAngle, Vector3.up) * relation;

        Vector3 targetPos = mCenter + relation * mCurrentState.Radius;
        this.transform.position = targetPos;

        this.transform.LookAt(mCenter);
        this.transform.forward = mForwardDelta * this.transform.forward;
    }

    public void SetCenter(Vector3 _center)
    {
        mCenter = _center;
        Init();
    }

    protected override void OnReset()
    {
        mInputDetection.Reset();
    }

    /// <summary>
    /// Returning false leaves the input unhandled. Any other batch is applied as zoom, rotation and
    /// tilt according to the active filter flags, and reported as handled.
    /// </summary>
    protected override bool ProcessInput(IEnumerable<InputEvent> _input)
    {
        InputDetection.Movement movement = mInputDetection.Detect(_input);

        // filter tap and double tap
        if (movement.HasDoubleTap || movement.HasTap)
        {
            // When the tap and double-tap events account for the whole batch, as CountIs checks,
            // the batch is passed on instead of moving the camera.
            if (_input.CountIs(_input.WithInputType(InputEvent.Type.Tap, InputEvent.Type.DoubleTap).Count()))
            {
                return false;
            }
        }

        if ((Filters & InputFilter.Zoom) == InputFilter.Zoom)
        {
            Zoom(movement.ZoomValue);
        }

        if ((Filters & InputFilter.Rotate) == InputFilter.Rotate)
        {
            Rotate(movement.DragValue.Delta.x);
        }

        if ((Filters & InputFilter.Tilt) == InputFilter.Tilt)
        {
            Tilt(movement.DragValue.Delta.y);
        }

        return true;
    }

    private void Init()
    {
        // Worked example: a camera at center + (-10, 10, 0) gives a radius of about 14.14, a tilt
        // of 45 and an angle of -90.
        Vector3 relation = this.transform.position - mCenter;
        float radius = relation.magnitude;

        Vector3 base_l = Vector3.Scale(relation, new Vector3(1f, 0f, 1f));

        // This is the angle between the offset and its horizontal projection. It is unsigned, so
        // it never exceeds 90.
        float tilt = Vector3.Angle(base_l, relation);
        float angle = Vector3.Angle(base_l, SphereBase);
        // Vector3.Angle is unsigned, so the sign comes from the x side. That matches the positive
        // yaw toward +X used in OnUpdate.
        if (base_l.x < 0f)
        {
            angle *= -1f;
        }

        // The current state keeps the true, unclamped offset, while the target is clamped. An
        // out-of-range camera therefore eases into range instead of snapping.
        mCurrentState = new State(radius, tilt, angle);

        tilt = Mathf.Clamp(tilt, mMinTiltAngle, mMaxTiltAngle);
        radius = Mathf.Clamp(radius, mMinDistance, mMaxDistance);
        mNextState = new State(radius, tilt, angle);

        mForwardDelta = Quaternion.FromToRotation(-relation, this.transform.forward);
    }

    public void Rotate(float _value)
    {
        if (_value == 0f)
        {
            return;
        }

        const float DEGREE_PER_PIX = 180f;
        // A horizontal drag of 0.5 turns the target by 90 degrees.
        float delta = _value * DEGREE_PER_PIX;

        // mNextState is a mutable struct field, so SetData changes it in place. Calling it on a
        // copied local would have no effect on the camera.
        mNextState.SetData(null, null, mNextState.RotateAngle + delta);
    }

    public void Tilt(float _value)
    {
        if (_value == 0f)
        {
            return;
        }

        float delta = GetDeltaFromInterval(mMinTiltAngle, mMaxTiltAngle, _value);

        mNextState.SetData(null, Mathf.Clamp(mNextState.TiltAngle + delta, mMinTiltAngle, mMaxTiltAngle), null);
    }

    public void Zoom(float _value)
    {
        if (_value == 0f)
        {
            return;
        }

        float delta = GetDeltaFromInterval(mMinDistance, mMaxDistance, _value);
        // A positive zoom value shrinks the radius and moves the camera closer.
        mNextState.SetData(Mathf.Clamp(mNextState.Radius - delta, mMinDistance, mMaxDistance));
    }

    private struct State
    {
        public State(float _radius, float _tiltAngle, float _rotateAngle)
            : this()
        {
            Radius = _radius;
            TiltAngle = _tiltAngle;
            RotateAngle = _rotateAngle;
        }

        public float Radius { get; private set; }
        public float TiltAngle { get; private set; }
        public float RotateAngle { get; private set; }

        /// <summary>
        /// A null argument leaves that component unchanged, so callers set only what they pass.
        /// </summary>
        public void SetData(float? _radius = null,
                                                float? _tiltAngle = null,
                                                float? _rotateAngle = null)
        {
            if (_radius != null)
            {
                Radius = (float)_radius;
            }

            if (_tiltAngle != null)
            {
                TiltAngle = (float)_tiltAngle;
            }

            if (_rotateAngle != null)
            {
                RotateAngle = (float)_rotateAngle;
            }
        }

        public override string ToString()
        {
            return string.Format("[State: Radius={0}, TiltAngle={1}, RotateAngle={2}]", Radius, TiltAngle, RotateAngle);
        }

        /// <summary>
        /// Interpolates each component separately. The rotation angle is not wrapped, so it follows
        /// the numeric difference.
        /// </summary>
        public static State Lerp(State _from, State _to, float _t)
        {
            return new State(Mathf.Lerp(_from.Radius, _to.Radius, _t),
                                       Mathf.Lerp(_from.TiltAngle, _to.TiltAngle, _t),
                                       Mathf.Lerp(_from.RotateAngle, _to.RotateAngle, _t));
        }
    }

}
