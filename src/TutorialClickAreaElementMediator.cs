/*
 * Enlarges the first box collider found under a target by a factor, and shrinks it back by the
 * same factor when the target changes or this object is destroyed.
 */
using System;
using UnityEngine;

public class TutorialClickAreaElementMediator : MonoBehaviour
{
    #region Variables

    #region Inspector

    [SerializeField]
    private BoxCollider mTarget;

    [SerializeField]
    private float mFactor;

    #endregion

    #endregion

    #region Properties

    public float ScaleFactor
    {
        get { return mFactor; }
        private set { mFactor = value; }
    }

    #endregion

    #region Methods

    #region MonoBehaviour's
    private void OnDestroy()
    {
        if (mTarget != null)
        {
            ScaleDown();
        }
    }
    #endregion

    public void SetTarget(Transform _target, float _factor)
    {
        // A zero factor would make ScaleDown divide by zero, and negative factors are also
        // rejected.
        if (_factor <= 0)
        {
            throw new ArgumentException("_factor");
        }

        // The previous target's collider is restored before switching, so scaling does not pile
        // up.
        if (mTarget != null)
        {
            ScaleDown();
        }

        mTarget = GetComponent<BoxCollider>(_target);

        if (mTarget == null)
        {
            throw new Exception(string.Format("Object {0} doesn't contains Collider component", _target.name));
        }

        ScaleFactor = _factor;

        ScaleUp();
    }

    /// <summary>
    /// Returns the first component of type T on the target or its children, including inactive
    /// ones, or null if there is none.
    /// </summary>
    private T GetComponent<T>(Transform _target) where T : Component
    {
        foreach (var component in _target.GetComponentsInChildren<T>(true))
        {
            return component;
        }

        return null;
    }

    private void ScaleUp()
    {
        mTarget.size *= ScaleFactor;
    }

    private void ScaleDown()
    {
        mTarget.size /= ScaleFactor;
    }

    #endregion
}
