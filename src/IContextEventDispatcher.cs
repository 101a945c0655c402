/*
 * Registers handlers by context event prefix, optionally for inner changes only (false by
 * default), and dispatches storage changes given as an AJSValue. It also raises Changing and
 * Changed events and has a call that allows GUI event processing.
 */
using System;

public interface IContextEventDispatcher : IResettable, IServiceBase, IModelService
{
    event Action Changing;

    event Action Changed;

    void DispatchStorageEvents(AJSValue changes);

    void AllowGuiEventProcessing();

    void AddHandler(string contextEventPrefix, AContextEventHandler handler, bool onlyInnerChanges = false);

    void RemoveHandler(string contextEventPrefix, AContextEventHandler handler);
}
