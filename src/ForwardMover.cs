/*
 * ForwardMover turns transform.forward from its direction at the time Rotate is called toward a
 * target direction. mT rises from 0 to 1 at Speed per second, so a Speed of 2 finishes in half a
 * second. When mT reaches 1, it is clamped and OnReachPosition fires once. Calling Rotate without
 * a speed keeps the previous one.
 */
using UnityEngine;
using System;

public class ForwardMover : MonoBehaviour
{
    /// <summary>'First' is this component.</summary>
    public event Action<ForwardMover> OnReachPosition;

    [SerializeField]
    private Vector3 mStartVector;
    [SerializeField]
    private Vector3 mTargetVector;

    [SerializeField]
    private float mSpeed;

    public float Speed
    {
        get { return mSpeed; }
        private set { mSpeed = value; }
    }

    [SerializeField]
    private float mT = 1;

    public void Rotate(Vector3 _target, float? _speed = null)
    {
        if (_speed != null)
        {
            Speed = (float)_speed;
        }
        mStartVector = transform.forward;
        mTargetVector = _target;
        mT = 0f;
    }


    void Update()
    {
        // An mT of 1 or more means the component is idle, which is the serialized default.
        if (mT >= 1) return;

        mT += Time.deltaTime * Speed;

        transform.forward = Vector3.Lerp(mStartVector, mTargetVector, mT);

        if (mT >= 1)
        {
            mT = 1;
            if (OnReachPosition != null)
            {
                OnReachPosition(this);
            }
        }
    }
}
