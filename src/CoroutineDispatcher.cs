using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Runs actions later on its own object's coroutines, grouped by owner so that an owner's pending
/// actions can be dropped at once.
/// </summary>
[CreateMonoObject("CoroutineDispatcher")]
public class CoroutineDispatcher : ServiceBaseMonoBehaviour
{
	private readonly List<CoroutineObject> _coroutines = new List<CoroutineObject>();

	/// <summary>
	/// Runs the action after the delay in seconds; a zero delay runs it on the next frame.
	/// </summary>
	public void Invoke(object owner, Action action, float delay)
	{
		_coroutines.Add(new CoroutineObject(owner, action, delay, this));
	}

	public void InvokeMethod(object owner, Action action)
	{
		Invoke(owner, action, 0f);
	}

	public void InvokeMethod(object owner, Action action, float delay)
	{
		Invoke(owner, action, delay);
	}

	public void StopForObject(object owner)
	{
		foreach (var coroutine in _coroutines.Where(c => c.Target == owner).ToList())
		{
			coroutine.Stop();
			_coroutines.Remove(coroutine);
		}
	}

	public void StopAll()
	{
		foreach (var coroutine in _coroutines.ToList())
		{
			coroutine.Stop();
		}
		_coroutines.Clear();
	}

	public void Delete(CoroutineObject coroutine)
	{
		_coroutines.Remove(coroutine);
	}

	protected override void OnDispose()
	{
		StopAll();
		base.OnDispose();
	}
}
