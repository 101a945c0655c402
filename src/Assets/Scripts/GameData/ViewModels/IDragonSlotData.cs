/*
 * Read-only data for one dragon slot: identity, name, icon, elements, selection and substitution
 * state, substitution cost, and a Changed event.
 */
using System;

namespace Assets.Scripts.GameData.ViewModels
{
    public interface IDragonSlotData
    {
        event Action Changed;
        int Id { get; }
        bool IsSelected { get; }
        bool IsSubstituted { get; }
        string DragonName { get; }
        string IconId { get; }
        int DragonElements { get; }
        CostDefinition SubstitutionCost { get; }
    }
}
