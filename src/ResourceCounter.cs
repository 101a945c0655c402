/*
 * Animates a numeric label toward a target. Setting Value records the target and the start time,
 * and Update moves the displayed number linearly from what was shown at that moment to the target
 * over mCounterTime seconds. SetInstantly jumps straight to the value.
 */
using UnityEngine;

public class ResourceCounter : MonoBehaviour
{
    [SerializeField]
    private UILabel mLabel;
    [SerializeField]
    private float mCounterTime = 0.3f;

    private long mCurrent;
    private long mFinal;
    private float mTimeSet;
    private long mCached;

    
    public long Value
    {
        set
        {
            mFinal = value;
            mTimeSet = Time.time;
            // Starting from the displayed number means a retarget in mid-count carries on from
            // where the label currently is.
            mCached = Current;
        }
    }

    public void SetInstantly(long _value)
    {
        Current = _value;
        mFinal = Current;
        mTimeSet = Time.time;
        mCached = Current;
    }

    private long Current
    {
        get { return mCurrent; }

        set
        {
            mCurrent = value;
            mLabel.text = ToolHelper.StringifyValue(mCurrent);
        }
    }

    private void Awake()
    {
        if (mLabel == null) mLabel = gameObject.GetComponent<UILabel>();
        if (mLabel == null)
            throw new System.Exception("ResourceCounter: no UILabel found");

        mLabel.text = "0";
    }

    private void Update()
    {
        if (Current == mFinal) return;

        var dTime = Time.time - mTimeSet;

        if (dTime <= mCounterTime)
        {
            // Example: counting from 100 to 200 over 0.3 s, at 0.15 s this gives 100 + 100 * 0.5 =
            // 150.
            var current = mCached + (mFinal - mCached)*(dTime/mCounterTime);
            Current = (long)Mathf.Clamp(
                current,
                Mathf.Min(mCached, mFinal),
                Mathf.Max(mCached, mFinal));
        }
        else
        {
            Current = mFinal;
        }
    }
}
