/*
 * Pairs a StepCondition with a view Type; both stay publicly settable after construction.
 */
using System;

public class StepAffectCondition
{


    public StepAffectCondition(StepCondition condition, Type viewType) {
        Condition = condition;
        ViewType = viewType;
    }


    public StepCondition Condition { get; set; }

    public Type ViewType { get; set; }
}
