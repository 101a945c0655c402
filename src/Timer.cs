/*
 * Countdown component driven by subclass deltas: a subclass supplies CalculateDelta and calls
 * UpdateTimer. Each nonzero step raises OnTick, and outside endless mode OnTimeIsUp fires each
 * time the counter runs out, after which the counter is refilled so the timer repeats. Create adds
 * timers either to one shared GameObject, created on first use, or to a given object.
 */
using UnityEngine;
using System;

public abstract class Timer : MonoBehaviour
{
    private static GameObject timer;
    public const string TimerName = "Timer";
    private bool endless;
    private float timeCounter;
    private float time;

    public static T Create<T>() where T : Timer
    {
        if (timer == null)
        {
            timer = new GameObject(Timer.TimerName);
        }
		
        return timer.AddComponent<T>();
    }

    public static T Create<T>(GameObject go) where T : Timer
    {
        return go.AddComponent<T>();
    }
	
    public void SetTime(float time, float rate = 0)
    {
        this.endless = false;
        this.time = time;

        if (rate < 0 || rate > 1)
        {
            return;
        }

        // rate is the fraction already elapsed: time 10 and rate 0.3 leave 7 seconds; a rate
        // outside 0..1 keeps the old counter.
        this.timeCounter = (1 - rate) * time;
    }

    public void SetTimerEndless()
    {
        endless = true;
    }

    public void Pause(bool pause)
    {
        this.enabled = !pause;
    }
	
    public virtual void Stop()
    {
        if ((timer != null) && (timer.GetInstanceID() == GetInstanceID()))
        {
            UnityEngine.Object.Destroy(base.gameObject);
        } else
        {
            // This branch removes only the component, leaving the GameObject and any other timers
            // on it.
            UnityEngine.Object.Destroy(this);
        }
    }

    protected void UpdateTimer()
    {
        // A zero delta raises no tick and counts nothing.
        if (this.deltaTimeValue == 0f)
        {
            return;
        }

        if (this.endless)
        {
            if (this.OnTick != null)
            {
                this.OnTick(this, this.deltaTimeValue);
            }
        } else
        {
            this.timeCounter -= this.deltaTimeValue;

            if (this.OnTick != null)
            {
                this.OnTick(this, this.deltaTimeValue);
            }

            // A time of 0 never fires OnTimeIsUp.
            if (this.time == 0f)
            {
                return;
            }
            if (this.timeCounter > 0f)
            {
                return;
            }
            if (this.OnTimeIsUp != null)
            {
                this.OnTimeIsUp(this);
            }

            // Refilling rather than stopping makes the event repeat each full period until Stop is
            // called.
            this.timeCounter = this.time;
        }
    }

    protected abstract float CalculateDelta();

    public float timeValue
    {
        get
        {
            return time;
        }
    }

    public float rate
    {
        get
        {
            // Elapsed fraction: time 10 with 7 left gives 0.3.
            return Mathf.Clamp((1 - (this.timeCounter / this.time)), 0f, 1f);
        }
    }

    private float deltaTimeValue
    {
        get
        {
            return this.CalculateDelta();
        }
    }

    public float timeCounted
    {
        get
        {
            return this.time - this.timeCounter;
        }
    }

    public event Action<Timer, float> OnTick;
    public event Action<Timer> OnTimeIsUp;
}
