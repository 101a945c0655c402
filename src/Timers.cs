/*
 * Three Timer components that differ in when they call UpdateTimer and what delta CalculateDelta
 * reports. DummyTimer ticks every frame with scaled frame time, reporting zero while paused;
 * RealTimeTimer measures unscaled real time between frames; TimerWithInterval ticks only after
 * Interval milliseconds of wall-clock time have passed since Start or its last tick.
 */
using UnityEngine;
using System;

public class DummyTimer : Timer
{
    private void Update()
    {
        var deltaTime = UnityEngine.Time.deltaTime;
        // Skips frames with no elapsed time, as when the time scale is zero.
        if (deltaTime != 0)
        {
            UpdateTimer();
        }
    }

    protected override float CalculateDelta()
    {
        return Time.timeScale == 0 ? 0 : Time.deltaTime;
    }
}

public class RealTimeTimer : Timer
{
    private float mLastTime;
    private float mLastDeltaTime;

    private void Awake()
    {
        mLastTime = Time.realtimeSinceStartup;
    }

    private void OnEnable()
    {
        // Resetting on enable keeps time spent disabled from arriving as one large delta.
        mLastTime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        var now = Time.realtimeSinceStartup;
        mLastDeltaTime = now - mLastTime;
        mLastTime = now;

        if (mLastDeltaTime > 0)
        {
            UpdateTimer();
        }
    }

    protected override float CalculateDelta()
    {
        return mLastDeltaTime;
    }
}

public class TimerWithInterval : Timer, IDisposable
{
    public int Interval { get; set; }

    private bool isWorking;
    private float mTickDelta;
    private DateTime lastTickTime = DateTime.Now;

    public void Start()
    {
        isWorking = true;
        lastTickTime = DateTime.Now;
        mTickDelta = Time.deltaTime;
        UpdateTimer();
    }

    public override void Stop()
    {
        isWorking = false;
    }

    protected override float CalculateDelta()
    {
        return Time.timeScale == 0 ? 0 : mTickDelta;
    }

    private void Update()
    {
        if (!isWorking)
            return;

        var now = DateTime.Now;
        // If the clock moved backwards, restart from now so elapsed time never goes negative.
        if (lastTickTime > now)
            lastTickTime = now;
        var ms = now.Subtract(lastTickTime).TotalMilliseconds;
        if (ms > Interval)
        {
            // The delta is the real elapsed seconds: 1500 ms with Interval 1000 gives 1.5.
            mTickDelta = (float)(ms / 1000.0);
            UpdateTimer();
            lastTickTime = now;
        }
    }

    public void Dispose()
    {
        Stop();
        // Destroys the whole game object, not only this component.
        Destroy(this.gameObject);
    }
}
