/*
 * A scenario step that matches an affect condition only when that condition carries the same
 * StepCondition it was built with, and accepts a view only for such a condition.
 */
using System;

public class AnyScenarioStep : IScenarioStep {

    public AnyScenarioStep(StepCondition condition) {
        Condition = condition;
    }

    public StepCondition Condition { get; private set; }

    public ViewBase View { get; set; }
    public void SetViewForCondition(StepAffectCondition condition, ViewBase view) {
        // A non-matching condition throws ArgumentException, so View is never replaced through
        // this method by a mismatched call.
        if (!IsStepAffected(condition))
            throw new ArgumentException("try set view which dont match for condition");
        View = view;
    }
    public bool IsStepAffected(StepAffectCondition condition) {
        return Condition == condition.Condition;
    }
}
