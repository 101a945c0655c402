/*
 * Exposes active events and hidden events as ReadOnlyCollection views, with hidden models split
 * into active and inactive lists. UpdateCurrentEvents is its only method.
 */
using System.Collections.ObjectModel;

public interface IActiveEventsHolder : IServiceBase, IModelService
{
    ReadOnlyCollection<HiddenEventDefinition> ActiveHiddenEvents { get; }

    ReadOnlyCollection<HiddenEventModel> ActiveHiddenModels { get; }

    ReadOnlyCollection<HiddenEventModel> InactiveHiddenModels { get; }

    ReadOnlyCollection<EventDefinition> ActiveEvents { get; }

    void UpdateCurrentEvents();
}
