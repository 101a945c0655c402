/*
 * Contract for publishing typed events and subscribing handlers per view model; Unsubscribe takes
 * only the view model and no event type.
 */
using System;

public interface IEventDispatcher : IViewService, IServiceBase, IModelService
{
	void Publish<T>(T anEvent) where T : IEvent;

	void Subscribe<T>(IViewModel target, Action<T> onAction) where T : IEvent;

	void Unsubscribe(IViewModel target);
}
