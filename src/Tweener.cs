using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Simple tweener class.
/// </summary>
public class Tweener : IDisposable
{
    private List<Tween> tweens;
    private object target;
    private Stopwatch timer;

    /// <summary>
    /// Gets invoked when an tween completes. 
    /// </summary>
    public Action<Tween> TweenComplete = tw => { };

    /// <summary>
    /// Tween repeat callback.
    /// </summary>
    public Action<Tween> TweenRepeat = tw => { };
        
    /// <summary>
    /// Gets invoked when the tweener completes (all subtweens are complete).
    /// </summary>
    public Action<Tweener> Complete = tw => { };

    //--------------------------------------
    // Initialization
    //--------------------------------------

    public Tweener(object targetObject)
    {
        target = targetObject;
        tweens = new List<Tween>();
        timer = new Stopwatch();
    }

    //--------------------------------------
    // Getters / Setters
    //--------------------------------------

    internal object Target
    {
        get { return target; }
    }

    /// <summary>
    /// List of tweens held by this tweener.
    /// </summary>
    internal List<Tween> Tweens
    {
        get { return tweens; }
    }

    /// <summary>
    /// Gets if this tweener is running.
    /// </summary>
    public bool IsRunning
    {
        get { return timer != null && timer.IsRunning && !Completed; }
    }

    /// <summary>
    /// Gets if all tweens are complete.
    /// </summary>
    public bool Completed { get; private set; }

    public Tweener Add(Tween tween)
    {
        tweens.Add(tween);
        return this;
    }

    /// <summary>
    /// Starts running the tweens in this tweener.
    /// </summary>
    public Tweener Start()
    {
        timer.Start();

        return this;
    }

    /// <summary>
    /// Updates the state of the tweens in this tweener.
    /// </summary>
    public void Update()
    {
        if (!IsRunning) return;

        var timeNow = timer.ElapsedMilliseconds;

        var count = tweens.Count;
        // Runs backwards because a finished tween is removed from the list during the loop, and
        // going backwards keeps the remaining indexes valid.
        while (count-- > 0)
        {
            var tween = tweens[count];
            TryUpdateTween(tween, timeNow);
        }

        // Stop also fires Complete and disposes, so the tweener cannot be started again once every
        // tween has finished.
        if (tweens.Count == 0)
        {
            Completed = true;
            Stop();
        }
    }

    /// <summary>
    /// Stops the tweener
    /// </summary>
    public void Stop()
    {
        // Complete runs before Dispose, so handlers can still read Target and Tweens; afterwards
        // both are null.
        Complete(this);
        Dispose();
    }

    /// <summary>
    /// Disposes the instance.
    /// </summary>
    public void Dispose()
    {
        // A second Dispose is a no-op because the timer is already null.
        if (timer == null) return;

        timer.Stop();
        timer = null;
        tweens = null;
        target = null;
    }

    private void CompleteTween(Tween tween)
    {
        tweens.Remove(tween);
        TweenComplete(tween);
    }

    //--------------------------------------
    // Tween Updaters
    //--------------------------------------

    private void TryUpdateTween(Tween tween, long elapsedTime)
    {
        // Times are milliseconds since Start; a tween with delay 300 does nothing until 300 ms
        // have passed.
        if (elapsedTime < tween.delay) return;

        var tweenTime = elapsedTime - tween.delay;
        // The tween is applied before the completion check, so a late frame can pass a fraction
        // above 1. With duration 1000 and tweenTime 1016, frac is 1.016; Vector and Mathf Lerp
        // clamp that, but Bounce does not.
        UpdateTween(tween, tweenTime);
        // The tween is removed only once its time is strictly greater than duration. The repeat
        // and counter fields and TweenRepeat are never used here.
        if (tweenTime > tween.duration)
            CompleteTween(tween);
    }

    private void UpdateTween(Tween tween, long tweenTime)
    {
        switch (tween.type)
        {
            case TweenType.Lerp:
                Lerp(tween, tweenTime);
                break;
            case TweenType.Bounce:
                Bounce(tween, tweenTime);
                break;
            default:
                throw new Exception("Unknown TweenType running " + tween.type);
        }
    }

    // --- Lerp stuffs

    private void Lerp(Tween tween, long lostTime)
    {
        // Zero duration gives infinity or NaN. from and to must box the same type as the live
        // value, because they are unboxed with a direct cast.
        var frac = (float)lostTime / tween.duration;
        
        var paramValue = GetParamValue(tween.param);
        if (paramValue is Vector3)
            SetParamValue(tween.param, Vector3.Lerp((Vector3)tween.from, (Vector3)tween.to, frac));
        else if (paramValue is Vector2)
            SetParamValue(tween.param, Vector2.Lerp((Vector2)tween.from, (Vector2)tween.to, frac));
        else if (paramValue is float)
            SetParamValue(tween.param, Mathf.Lerp((float)tween.from, (float)tween.to, frac));
        else if (paramValue is int)
            SetParamValue(tween.param, (int)Mathf.Lerp((int)tween.from, (int)tween.to, frac));
        else if (paramValue is Color)
            LerpColor(tween, frac);
        else if (paramValue is Rect)
            LerpRect(tween, frac);
        else
            throw new Exception("Unknown field type to operate Lerp: " + paramValue.GetType());
    }

    private void LerpRect(Tween tween, float frac)
    {
        var from = (Rect)tween.from;
        var to = (Rect)tween.to;

        var x = Mathf.Lerp(from.x, to.x, frac);
        var y = Mathf.Lerp(from.y, to.y, frac);
        var width = Mathf.Lerp(from.width, to.width, frac);
        var height = Mathf.Lerp(from.height, to.height, frac);
        SetParamValue(tween.param, new Rect(x, y, width, height));
    }

    private void LerpColor(Tween tween, float frac)
    {
        var from = (Color)tween.from;
        var to = (Color)tween.to;

        var r = Mathf.Lerp(from.r, to.r, frac);
        var g = Mathf.Lerp(from.g, to.g, frac);
        var b = Mathf.Lerp(from.b, to.b, frac);
        var a = Mathf.Lerp(from.a, to.a, frac);
        SetParamValue(tween.param, new Color(r, g, b, a));
    }

    // --- Bounce stuffs

    private void Bounce(Tween tween, long lostTime)
    {
        var frac = (float)lostTime / tween.duration;
        // One full sine period over the duration: the value reaches "to" at a quarter, returns to
        // "from" at half, overshoots to from - (to - from) at three quarters, and ends near
        // "from".
        var mod = Mathf.Sin(Mathf.PI*2 * frac);

        var paramValue = GetParamValue(tween.param);
        if (paramValue is Vector3)
        {
            var currentVal = (Vector3)tween.from + ((Vector3)tween.to - (Vector3)tween.from)*mod;
            SetParamValue(tween.param, currentVal);
        }
        else if (paramValue is float)
        {
            var currentVal = (float)tween.from + ((float)tween.to - (float)tween.from) *mod;
            SetParamValue(tween.param, currentVal);
        }
        else if (paramValue is Rect)
        {
            var from = (Rect) tween.from;
            var to = (Rect) tween.to;
            var x = from.xMin + (to.xMin - from.xMin) * mod;
            var y = from.yMin + (to.yMin - from.yMin) * mod;
            var width = from.width + (to.width - from.width) * mod;
            var height = from.height + (to.height - from.height) * mod;
            SetParamValue(tween.param, new Rect(x, y, width, height));
        }
        else
            throw new Exception("Unknown field type to operate Bounce: " + paramValue.GetType());
    }

    /// <summary>
    /// Only public instance members are found. Fields are checked before properties.
    /// </summary>
    public object GetParamValue(string param)
    {
        var field = target.GetType().GetField(param);
        if (field != null)
            return field.GetValue(target);
        var property = target.GetType().GetProperty(param);
        if (property != null)
            return property.GetValue(target, null);

        throw new Exception("Unknown property " + param + " for target: " + target.ToString());
    }

    public void SetParamValue(string param, object value)
    {
        var field = target.GetType().GetField(param);
        if (field != null)
        {
            field.SetValue(target, value);
            return;
        }
        var property = target.GetType().GetProperty(param);
        if (property != null)
        {
            property.SetValue(target, value, null);
            return;
        }

        throw new Exception("Unknown property " + param + " for target: " + target.ToString());
    }
}

/// <summary>
/// Helper base structure to handle tween properties.
/// </summary>
public struct Tween
{
    /// <summary>
    /// Name of the target object's parameter to be tweened -- fields or properties. 
    /// Since it searches only field and properties, it's impossible to tween methods' results. 
    /// Use property for such cases.
    /// </summary>
    public string param;

    /// <summary>
    /// Delay to start tweening, counting from the start of the tweener parent object.
    /// </summary>
    public long delay;

    /// <summary>
    /// Tween duration, in miliseconds.
    /// </summary>
    public long duration;

    /// <summary>
    /// Starting value.
    /// </summary>
    public object from;

    /// <summary>
    /// Ending value.
    /// </summary>
    public object to;


    /// <summary>
    /// Tween type.
    /// </summary>
    public TweenType type;

    /// <summary>
    /// How many times the tween should be repeated this.duration * this.repeat
    /// </summary>
    public int repeat;  

    public int counter;

    public Tween(string param, TweenType type, object from, object to, long duration = 1000, long delay = 0, int repeat = 1)
    {
        this.param = param;
        this.delay = delay;
        this.duration = duration;
        this.from = from;
        this.to = to;
        this.type = type;
        this.repeat = repeat;

        counter = 0;
    }
}
