/*
 * Exposes read-only lists of active hidden event definitions, active and inactive hidden event
 * models, and active events, along with UpdateCurrentEvents.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;

public interface IActiveEnentHolder : IServiceBase, IModelService {
    ReadOnlyCollection<HiddenEventDefinition> ActiveHiddenEvents { get; }
    ReadOnlyCollection<HiddenEventModel> ActiveHiddenModels { get; }
    ReadOnlyCollection<HiddenEventModel> InactiveHiddenModels{ get; }
    ReadOnlyCollection<EventDefinition> ActiveEvents { get; }

    void UpdateCurrentEvents();
}
