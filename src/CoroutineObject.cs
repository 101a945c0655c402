/*
 * Runs an action once after a delay, on a coroutine started through a CoroutineDispatcher. The
 * coroutine begins as soon as the object is constructed. When the wait ends, it invokes the action
 * and then passes this object to the dispatcher's Delete. Stop cancels a pending run, so neither
 * the action nor Delete happens.
 */
using System;
using System.Collections;
using UnityEngine;

public class CoroutineObject
{
    private readonly object _owner;
    private readonly Action _action;
    private readonly float _delay;
    private readonly CoroutineDispatcher _dispatcher;

    private Coroutine _coroutine;

    public CoroutineObject(object owner, Action action, float delay, CoroutineDispatcher dispatcher)
    {
        if (action == null) {
            throw new ArgumentNullException("action coudnt be null");
        }

        _owner = owner;
        _action = action;
        _delay = delay;
        _dispatcher = dispatcher;

        Start();
    }

    public object Target
    {
        get { return _owner; }
    }

    private void Start()
    {
        _coroutine = _dispatcher.StartCoroutine(InnerInvokeWithDelay(_action, _delay));
    }

    IEnumerator InnerInvokeWithDelay(Action action, float delayInSeconds)
    {
        yield return new WaitForSeconds(delayInSeconds);

        action.Invoke();

        _dispatcher.Delete(this);
    }

    public void Stop()
    {
        if (_coroutine != null) {
            _dispatcher.StopCoroutine(_coroutine);
        }
    }
}
