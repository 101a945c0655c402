/*
 * Adds a countdown text to ProgressBar. The text lives in a TextMesh on the child named "Effect"
 * and is refreshed every active frame from the remaining milliseconds, while mTimerObject is shown
 * or hidden with the effect state. If the TextMesh is lost or not yet found, each active frame
 * retries InitTimer instead of writing text.
 */
using System;
using UnityEngine;

public class ProgressBarTimer : ProgressBar {
    private TextMesh mTimer;
    private bool mTimerInited = false;
    public GameObject mTimerObject;
    public bool mActiveOnStart = false;
    /// <summary>
    /// Visibility requested through SetTimerVisible, reapplied when InitTimer runs again.
    /// </summary>
    private bool mPostInitActivate = false;

    private void Start() {
        base.Start();

        InitTimer();
        SetTimerValue();

        var parentScale = transform.lossyScale;
        // Cancels inherited scale: a parent scale of 2 with own scale 1 gives lossyScale 2 and
        // localScale 0.5, leaving world scale 1.
        transform.localScale = new Vector3(1.0f / parentScale.x, 1.0f / parentScale.y, 1.0f / parentScale.z);
    }

    private void Update() {
        base.Update();

        if (mIsActive) {
            SetTimerValue();
        }
    }

    private void InitTimer() {
        if (mTimerObject == null) {
            return;
        }

        mTimerObject.SetActive(mActiveOnStart);

        var effectContainer = transform.Find("Effect");
        if (effectContainer == null) {
            DebugLogs.D.LogWarning("Common", "Cant find for object : " + name);
            return;
        }

        mTimer = effectContainer.gameObject.GetComponent<TextMesh>();

        if (mTimer == null) {
            DebugLogs.D.LogWarning("Common", "Cant find TextMesh for Effect object : " + effectContainer.gameObject.name);
            return;
        }

        mTimerInited = true;

        // When not shown at start, the timer object takes the last visibility requested through
        // SetTimerVisible.
        if (!mActiveOnStart) {
            mTimerObject.SetActive(mPostInitActivate);
        }
    }

    private void SetTimerValue() {
        if (mTimer == null || !mTimerInited) {
            // mTimer reading null while marked initialised means the TextMesh object was
            // destroyed, so the flag is reset and setup retried.
            if (mTimerInited) // Это значит, что мы уже проиницилизировали, но сейчас скорее всего возник кэш
            {
                DebugLogs.D.LogWarning("Common", "Timer was destoryed");
                mTimerInited = false;
            }
            InitTimer();
            return;
        }

        // Remaining milliseconds since enabling, truncated to int: 10000 left and 2500 passed give
        // 7500.
        var dateTime = new TimeSpan(0, 0, 0, 0, (int)(mTimeLeft - mTimeUpdating));
        double ms = dateTime.TotalMilliseconds;
        // Negative remaining time leaves the last shown text unchanged.
        if (ms >= 0) {
            mTimer.text = ToolHelper.StringifyTime(ms, ToolHelper.SHORT_TIME_SCHEMA, 2);
        }
    }

    protected override void SetActiveState(bool _state) {
        base.SetActiveState(_state);

        // The timer object follows the effect's state; mTimerObject must be assigned, as it is
        // used without a null check.
        mTimerObject.SetActive(_state);
    }

    public void SetTimerVisible(bool _state) {
        // Ignored while inactive, so the requested visibility is not recorded either.
        if (!mIsActive) {
            return;
        }

        mPostInitActivate = _state;
        mTimerObject.SetActive(_state);
    }
}
