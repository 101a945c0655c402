/// <summary>
/// A scenario step that reacts only to next-frame conditions and never carries a view.
/// </summary>
internal class WaitFrameStep : IScenarioStep
{
	public WaitFrameStep()
	{
	}

	public bool IsStepAffected(StepAffectCondition condition)
	{
		return condition.Condition == StepCondition.NextFrame;
	}

	public ViewBase View
	{
		get
		{
			return null;
		}
	}

	public void SetViewForCondition(StepAffectCondition condition, ViewBase view)
	{
	}
}
