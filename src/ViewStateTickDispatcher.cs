/*
 * Schedules a model's next view change within its current state, where each view covers a relative
 * share of the state's duration, and on firing advances the view by one.
 */
using System;
using System.Collections.Generic;


public class ViewStateTickDispatcher : TickDispatcher
{
    public ViewStateTickDispatcher(ITaskScheduler taskScheduler) : base(taskScheduler)
    {
    }

    protected override double CalculateTime(object data)
    {
        IObjectModel objectModel = data as IObjectModel;
        ITickable tickable = data as ITickable;

        if (objectModel == null || tickable == null)
        {
            throw new Exception("Is not ObjectModel!");
        }

        StateDefinition state = objectModel.DefinitionBase.States[objectModel.StateId];
        double startDate = objectModel.StateStartDate;
        double viewChangeTime = TickableHelper.GetExpiresDate(tickable);
        List<ViewStateLink> viewStates = state.Views;

        // With one view, or with progress past the last boundary, the due time falls back to the
        // tickable expiry. Example: duration 100, start 1000, shares 0.25, 0.25, 0.5, now 1030:
        // progress is 0.3, the sums 0.25 then 0.5 stop at view 1, so the tick is due at 1050. At
        // now 1060, progress 0.6 reaches the last view and the expiry is used.
        if (viewStates.Count > 1)
        {
            double sum = 0;
            int id = 0;
            double progress = ((TimeProvider.Instance.GetTime() - startDate) / (state.Duration ?? 1));

            for (id = 0; id < viewStates.Count; id++)
            {
                sum += viewStates[id].RelativeDuration;

                if (sum >= progress)
                {
                    break;
                }
            }

            if (id < viewStates.Count - 1)
            {
                viewChangeTime = sum * (state.Duration ?? 0) + startDate;
            }
        }

        return viewChangeTime;
    }

    protected override void OnTaskStartHandler(object data)
    {
        IObjectModel objectModel = data as IObjectModel;
        ITickable tickable = data as ITickable;

        if (objectModel == null)
        {
            throw new Exception("Is not ObjectModel!");
        }

        if (tickable == null)
        {
            throw new Exception("It's not ITickable");
        }

        if (!TickableHelper.GetIsTicking(tickable))
        {
            return;
        }

        // The view id never passes the last view of the state.
        if (objectModel.ViewStateId < objectModel.DefinitionBase.States[objectModel.StateId].Views.Count - 1)
        {
            objectModel.SetViewStateId(objectModel.ViewStateId + 1);
        }
    }
}
