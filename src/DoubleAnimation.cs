/*
 * Moves a double from From to To over Duration seconds, driven by outside Update calls that pass a
 * frame delta. Each update advances elapsed time, maps the fraction through an easing curve, and
 * reports fraction, value and linear step to an optional callback. Complete snaps the value to To
 * and fires both callbacks. Revert snaps the value back to From.
 */
using System;

public class DoubleAnimation
{
    public enum StopMode
    {
        Kill,
        Complete,
        Revert,
    }

    private readonly EasingMode _mode;
    private readonly Action _onComplete;
    private readonly DoubleAnimationEvent _onValueChanged;

    private double _currentTimeValue;
    private double _currentValue;

    public delegate void DoubleAnimationEvent(DoubleAnimation doubleAnimation, double t, double currentValue, double step);

    public DoubleAnimation(double from, double to, double duration, EasingMode mode, Action onComplete = null, DoubleAnimationEvent onValueChanged = null)
    {
        _mode = mode;
        _onComplete = onComplete;
        _onValueChanged = onValueChanged;
        From = from;
        To = to;
        Duration = duration;
        // Duration must be positive because t is elapsed time divided by Duration.
        if (duration <= 0)
        {
            throw new ArgumentException("Время анимации должно быть положительным числом");
        }
        _currentValue = From;
    }

    /// <summary>
    /// Delegates compare equal by target and method, which lets ViewBase.StopAnimation find
    /// animations by their value callback.
    /// </summary>
    public bool HasOnValueChanged(DoubleAnimationEvent onValueChanged)
    {
        return _onValueChanged == onValueChanged;
    }

    public double From { get; private set; }
    public double To { get; private set; }
    public double Duration { get; private set; }
    public bool IsComplete { get; private set; }
    public double Value { get { return _currentValue; } }

    public void Update(float deltaTime)
    {
        if (IsComplete)
        {
            return;
        }
        // Completion is only detected on the call after elapsed time reaches Duration, so the last
        // eased update can see t above 1. Example: Duration 1 with deltas 0.6 and 0.6 gives t 0.6,
        // then t 1.2, and the third call completes.
        if (_currentTimeValue >= Duration)
        {
            Complete();
            return;
        }
        _currentTimeValue += deltaTime;
        var t = _currentTimeValue / Duration;
        var f = EaseFunction(t);
        var diff = To - From;
        _currentValue = From + diff * f;

        // The step is the linear share of the range for this frame, not the eased change. Example:
        // From 0, To 10, Duration 2, delta 0.5 gives a step of 2.5.
        var step = deltaTime / Duration * diff;

        if (_onValueChanged != null)
        {
            _onValueChanged(this, t, _currentValue, step);
        }
    }

    public void Complete()
    {
        // Repeated calls return here, so onComplete runs once per completion. A Revert clears the
        // flag and allows it to run again.
        if (IsComplete)
        {
            return;
        }
        _currentValue = To;
        IsComplete = true;
        if (_onValueChanged != null)
        {
            _onValueChanged(this, 1, _currentValue, 0d);
        }
        if (_onComplete != null)
        {
            _onComplete();
        }
    }

    public void Revert()
    {
        // Elapsed time is not reset. A later Update resumes from the old elapsed time, or
        // completes at once if that time has reached Duration.
        _currentValue = From;
        IsComplete = false;
        if (_onValueChanged != null)
        {
            _onValueChanged(this, 0, _currentValue, 0d);
        }
    }

    /// <summary>
    /// Maps t to progress with f(0)=0 and f(1)=1. A positive exponent starts slowly, and -3 starts
    /// fast. EaseInOut joins two a=10 halves at t=0.5, where both give 0.5.
    /// </summary>
    private double EaseFunction(double t)
    {
        switch (_mode)
        {
            case EasingMode.Linear:
                return t;
            case EasingMode.EaseIn:
                return ExponentialFunction(2, t);
            case EasingMode.EaseOut:
                return ExponentialFunction(-3, t);
            case EasingMode.EaseInOut:
                return t < 0.5 ? 0.5 * ExponentialFunction(10, 2 * t) : 1 - 0.5 * ExponentialFunction(10, 2 - 2 * t);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Normalised exponential: 0 at t=0 and 1 at t=1 for nonzero a. Example: a=2, t=0.5 gives
    /// (e-1)/(e²-1) ≈ 1.718/6.389 ≈ 0.269.
    /// </summary>
    private double ExponentialFunction(int a, double t)
    {
        return (Math.Exp(a * t) - 1) / (Math.Exp(a) - 1);
    }
}
