/*
 * A scenario step that waits for a view of type T under one step condition. IsStepAffected matches
 * a condition, and SetViewForCondition stores the matching view for the scenario to read.
 */
using System;

public class SimpleScenarioStep<T> : IScenarioStep where T : ViewBase
{
	public SimpleScenarioStep(StepCondition condition)
	{
		this.Condition = condition;
	}

	ViewBase IScenarioStep.View
	{
		get
		{
			return this.View;
		}
	}

	public StepCondition Condition { get; private set; }

	public T View { get; set; }

	public void SetViewForCondition(StepAffectCondition condition, ViewBase view)
	{
		if (!this.IsStepAffected(condition))
		{
			throw new ArgumentException("try set view which dont match for condition");
		}
		this.View = (T)((object)view);
	}

	public bool IsStepAffected(StepAffectCondition condition)
	{
		// The condition's view type must be T or derive from it, so a step for ViewBase matches
		// any view.
		return this.Condition == condition.Condition && this.ViewType.IsAssignableFrom(condition.ViewType);
	}

	public Type ViewType
	{
		get
		{
			return typeof(T);
		}
	}
}
