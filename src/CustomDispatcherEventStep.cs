/*
 * A scenario step that subscribes to events of type T for a view model through the dispatcher, and
 * becomes affected once one such event has arrived.
 */
using System;

public class CustomDispatcherEventStep<T> : IScenarioStep where T:IEvent {

    private readonly IScenarioService _service;

    public CustomDispatcherEventStep(IEventDispatcher dispatcher, IViewModel vm, IScenarioService service)
    {
        _service = service;
        dispatcher.Subscribe<T>(vm, CustomEventInvoked);
    }

    public bool _eventRaised;

    public void CustomEventInvoked(T e)
    {
        // The flag is set before CheckCustomCondition runs, so any IsStepAffected call made during
        // that check already returns true.
        _eventRaised = true;
        _service.CheckCustomCondition();
    }
    public bool IsStepAffected(StepAffectCondition condition)
    {
        // The condition argument is ignored; only whether an event has arrived counts.
        return _eventRaised;
    }

    public ViewBase View { get; private set; }

    public void SetViewForCondition(StepAffectCondition condition, ViewBase view) {
        
    }
}
