using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the progress of a time-limited object on a bar every frame and raises OnComplete once
/// its time has run out. The bar's object runs the loop, so it stops with the bar.
/// </summary>
public class TimeLimitHandler
{
	private readonly ITimeLimited _timeLimited;
	private readonly FilledProgressBar _bar;

	public event Action OnComplete;

	public TimeLimitHandler(ITimeLimited timeLimited, FilledProgressBar bar)
	{
		_timeLimited = timeLimited;
		_bar = bar;
		_bar.StartCoroutine(Tick());
	}

	private IEnumerator Tick()
	{
		while (_timeLimited.GetTimeLeft() > TimeSpan.Zero)
		{
			_bar.Progress = _timeLimited.GetProgress();
			yield return null;
		}
		_bar.Progress = 1f;
		if (OnComplete != null)
		{
			OnComplete();
		}
	}
}
