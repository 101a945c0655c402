using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Runs scenarios: each yields steps that wait for a view to open or close, a custom condition or
/// the next frame; the service moves a scenario to its next step when the awaited thing happens
/// and disposes it when its steps run out or its own view is closed.
/// </summary>
public class ScenarioService : ServiceBase, IScenarioService
{
	private class Running
	{
		public IScenario Scenario;
		public IEnumerator<IScenarioStep> Steps;
	}

	private readonly List<Running> _running = new List<Running>();

	public void OnViewCreated(ViewBase res)
	{
		if (res != null)
		{
			Notify(new StepAffectCondition(StepCondition.ViewCreated, res.GetType()), res);
		}
	}

	public void OnViewDestroyed(ViewBase dialogToClose)
	{
		if (dialogToClose == null)
		{
			return;
		}
		var own = _running.FirstOrDefault(r => ReferenceEquals(r.Scenario, dialogToClose));
		if (own != null)
		{
			_running.Remove(own);
			return;
		}
		Notify(new StepAffectCondition(StepCondition.ViewClosed, dialogToClose.GetType()), dialogToClose);
	}

	public void StartScenario(IScenario view)
	{
		var running = new Running { Scenario = view, Steps = view.Scenario().GetEnumerator() };
		_running.Add(running);
		Advance(running);
	}

	public void StartScenario<T>(IViewModel viewModle = null) where T : ViewBase, IScenario
	{
		var scenario = Use<ClientGame.GameServices.IGuiManager>().CreateView<T>(null, null, viewModle);
		StartScenario(scenario);
	}

	/// <summary>
	/// True while a scenario of this type runs.
	/// </summary>
	public bool ScenarioIsReady(Type type)
	{
		return _running.Any(r => type.IsInstanceOfType(r.Scenario));
	}

	public void CheckCustomCondition()
	{
		Notify(new StepAffectCondition(StepCondition.Custom, typeof(ViewBase)), null);
	}

	public void StopScenario<T>()
	{
		foreach (var running in _running.Where(r => r.Scenario is T).ToList())
		{
			Finish(running);
		}
	}

	public void Reset()
	{
		foreach (var running in _running.ToList())
		{
			Finish(running);
		}
	}

	private void Notify(StepAffectCondition condition, ViewBase view)
	{
		foreach (var running in _running.ToList())
		{
			if (!_running.Contains(running))
			{
				continue;
			}
			var step = running.Steps.Current;
			if (step != null && step.IsStepAffected(condition))
			{
				step.SetViewForCondition(condition, view);
				Advance(running);
			}
		}
	}

	/// <summary>
	/// Runs the scenario up to its next step; a step that waits for the next frame is resumed by
	/// the coroutine dispatcher.
	/// </summary>
	private void Advance(Running running)
	{
		bool hasStep;
		try
		{
			hasStep = running.Steps.MoveNext();
		}
		catch (Exception e)
		{
			DebugLogs.D.LogError("Common", "Scenario " + running.Scenario.GetType().Name + " failed: " + e);
			hasStep = false;
		}
		if (!_running.Contains(running))
		{
			// The scenario stopped itself while running its step.
			return;
		}
		if (!hasStep)
		{
			Finish(running);
			return;
		}
		// An empty step, like a next-frame step, resumes on the next frame.
		var nextFrame = new StepAffectCondition(StepCondition.NextFrame, typeof(ViewBase));
		var step = running.Steps.Current;
		if (step == null || step.IsStepAffected(nextFrame))
		{
			Container.Use<CoroutineDispatcher>().InvokeMethod(this, () =>
			{
				if (_running.Contains(running) && running.Steps.Current == step)
				{
					if (step != null)
					{
						step.SetViewForCondition(nextFrame, null);
					}
					Advance(running);
				}
			});
		}
	}

	private void Finish(Running running)
	{
		if (!_running.Remove(running))
		{
			return;
		}
		running.Steps.Dispose();
		running.Scenario.Dispose();
	}
}
