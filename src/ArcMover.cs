/*
 * Moves the attached transform, and optionally a camera's field of view, from its current pose to
 * a target pose along an arc. MoveToTargetAround records the start and target poses and resets the
 * progress value mT to 0. Update then advances mT each frame and calls ApplyTransform, which
 * blends facing, position and field of view. When mT reaches 1, OnFinishMove is raised once.
 * Finish jumps straight to the end pose and also raises the event.
 */
using UnityEngine;
using System;
using Utils.Geometry;
using System.Runtime.InteropServices;

[RequireComponent(typeof(Camera))]
public class ArcMover : MonoBehaviour
{
    public event Action<ArcMover> OnFinishMove;

    [SerializeField] private Vector3 mCenter;
    public Vector3 Ceneter { get { return mCenter; } }
    [SerializeField] private float mSpeed = 1;
    [SerializeField] private float mTime = 1;
    private PositionData mFromPositionData;
    private PositionData mToPositionData;
    /// <summary>
    /// Progress from 0 to 1. It starts at 1, so Update does nothing until MoveToTargetAround is
    /// called.
    /// </summary>
    private float mT = 1;
    private Camera mCamera;

    /// <summary>
    /// The start field of view is the passed camera's current value, or 0 if no camera is given.
    /// The target field of view is _fov. Omitting _center keeps the last mCenter.
    /// </summary>
    public void MoveToTargetAround(Vector3 _poistion, Vector3 _forward, Vector3? _center = null, Camera _camera = null, float _fov = 0)
    {
        if (_center != null)
        {
            mCenter = _center.Value;
        }
        mCamera = _camera;
        mToPositionData = new PositionData(_poistion, _forward, mCenter, _fov);
        mFromPositionData = new PositionData(transform.position, transform.forward, mCenter, _camera != null ? _camera.fieldOfView : 0);
        mT = 0;
    }

    private void Update()
    {
        if (mT >= 1)
        {
            return;
        }
        // Progress per second is mSpeed / mTime. For example, with mSpeed 1 and mTime 2, mT gains
        // 0.5 each second and the move ends after about two seconds.
        mT += Time.deltaTime * mSpeed / mTime;
        bool isFinish = false;
        if (mT > 1)
        {
            mT = 1;
            isFinish = true;
        }
        ApplyTransform();
        if (isFinish && OnFinishMove != null)
        {
            OnFinishMove(this);
        }
    }

    public void Finish()
    {
        mT = 1;
        ApplyTransform();
        if (OnFinishMove != null)
        {
            OnFinishMove(this);
        }
    }

    /// <summary>
    /// The spheres are blended with the eased weight (e^t − 1) / (e − 1), so the sphere changes
    /// slowly at first and catches up at the end. At t = 0.5 the weight is about 0.38, while the
    /// direction still uses plain t.
    /// </summary>
    private void ApplyTransform()
    {
        transform.forward = LerpForward(mFromPositionData.Forward, mToPositionData.Forward, mT);
        transform.position = LerpSphere(
            Sphere.Lerp(mFromPositionData.Shape, mToPositionData.Shape, (Mathf.Exp(mT) - 1) / (Mathf.Exp(1) - 1)), 
            mFromPositionData.Position, 
            mToPositionData.Position, 
            mT);
        if (mCamera != null)
        {
            mCamera.fieldOfView = Mathf.Lerp(mFromPositionData.Fov, mToPositionData.Fov, mT);
        }
    }

    /// <summary>
    /// Blends the vertical component on its own and the horizontal part separately after zeroing y.
    /// The result is not normalized.
    /// </summary>
    public static Vector3 LerpForward(Vector3 _from, Vector3 _to, float _t)
    {
        float h = Mathf.Lerp(_from.y, _to.y, _t);
        _from.y = _to.y = 0;
        return Vector3.Lerp(_from, _to, _t) + Vector3.up * h;
    }

    /// <summary>
    /// Linearly blends the two offsets from the sphere center. It then takes the point at the
    /// sphere's radius along that blended direction, so the path follows the sphere's surface.
    /// </summary>
    public static Vector3 LerpSphere(Sphere _sphere, Vector3 _from, Vector3 _to, float _t)
    {
        return new Ray(_sphere.Center, Vector3.Lerp(_from - _sphere.Center, _to - _sphere.Center, _t)).GetPoint(_sphere.Radius);
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct PositionData
    {
        public PositionData(Vector3 _position, Vector3 _forward, Vector3 _center, float _fov = 0)
        {
            Position = _position;
            Forward = _forward;
            Shape = Sphere.Create(_center, _position);
            Fov = _fov;
        }

        public Vector3 Position { get; private set; }
        public Vector3 Forward { get; private set; }
        public Sphere Shape { get; private set; }
        public float Fov { get; private set; }
    }
}
