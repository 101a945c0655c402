/*
 * Groups several scenario steps so the group counts as affected when any member is affected by a
 * condition. A view is handed only to the affected members.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class OrScenarioStep : IScenarioStep
{
    public List<IScenarioStep> Steps;

    public OrScenarioStep(params IScenarioStep[] steps)
    {
        Steps = steps.ToList();
    }

    public bool IsStepAffected(StepAffectCondition condition)
    {
        return Steps.Any(a => a.IsStepAffected(condition));
    }

    public void SetViewForCondition(StepAffectCondition condition, ViewBase view)
    {
        foreach (IScenarioStep step in Steps.Where(scenarioStep => scenarioStep.IsStepAffected(condition)))
        {
            step.SetViewForCondition(condition, view);
        }
    }

    /// <summary>
    /// Always null; views are held by the member steps.
    /// </summary>
    [Obsolete("dont use view for multiple conditional step")]
    public ViewBase View
    {
        get { return null; }
    }
}
