/*
 * Fills a bar material's _Progress value over a timed interval. EnableEffect records the elapsed
 * and remaining milliseconds and grabs the first child renderer, and Update recomputes progress
 * from wall-clock time since enabling and turns the effect off at 100%. Redraws happen only after
 * progress grows by at least one percent.
 */
using System;
using UnityEngine;

public class ProgressBar : ViewStateEffectManager {
    protected Renderer mRenderer;

    /// <summary>
    /// Milliseconds since EnableEffect, recomputed each active frame; subclasses read it for
    /// remaining time.
    /// </summary>
    protected double mTimeUpdating = 0;

    protected DateTime mTimeEnabled;
    protected double mTimeElapsed = 0;
    protected double mTimeLeft = 0;
    protected double mTimeTotal = 0;
    protected float mPrevPct = 0;
    /// <summary>
    /// Fraction of the bar shown as already filled; RefreshBarValue maps progress 0..1 onto
    /// shift..1.
    /// </summary>
    public float mShiftPctValue = 0;

    protected void Start() {
        RefreshBarValue(0);
    }

    protected void Update() {
        if (!mIsActive) {
            return;
        }
        mTimeUpdating = (DateTime.Now - mTimeEnabled).TotalMilliseconds;

        // Elapsed 30000 ms and remaining 10000 ms give total 40000, so progress starts at 0.75 and
        // reaches 1 after 10 more seconds.
        var progressPct = (float)((mTimeElapsed + mTimeUpdating) / mTimeTotal);
        if (progressPct - mPrevPct >= 0.01) {
            mPrevPct = progressPct;
            RefreshBarValue(progressPct);
        }

        if (progressPct >= 1) {
            DisableEffect();
        }
    }

    protected void RefreshBarValue(float _percentage) {
        // With shift 0.2, progress 0.5 becomes 0.2 + 0.5 × 0.8 = 0.6.
        var _pct = mShiftPctValue + _percentage * (1f - mShiftPctValue);
        if (mRenderer != null && mRenderer.material != null) {
            mRenderer.material.SetFloat("_Progress", _pct);
        }
    }

    public override void EnableEffect(double _timeElapsed, double _timeLeft) {
        if (EffectObject == null) {
            return;
        }

        // Remaining time under 100 ms is ignored, so the bar never shows for nearly finished
        // intervals.
        if (_timeLeft < 100) {
            return;
        }

        SetActiveState(true);

        mTimeEnabled = DateTime.Now;
        mTimeElapsed = _timeElapsed;
        mTimeLeft = _timeLeft;
        mTimeTotal = mTimeElapsed + mTimeLeft;
        // Reset so the first Update after enabling redraws at once.
        mPrevPct = 0;

        var renderers = EffectObject.GetComponentsInChildren<Renderer>(true);
        if (renderers.Length > 0) {
            mRenderer = renderers[0];
            // The initial value is written directly and skips the shift, unlike RefreshBarValue.
            mRenderer.material.SetFloat("_Progress", (float)(mTimeElapsed / mTimeTotal));
        }
    }

    public override void DisableEffect() {
        if (EffectObject == null) {
            return;
        }

        SetActiveState(false);
    }
}
