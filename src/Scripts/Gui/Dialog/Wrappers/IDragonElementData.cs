/*
 * The data a dragon list entry shows: identity, level, elements, icons, rarity, availability,
 * rank, weight, armor, perks and locations, with a settable selection flag and events for
 * selection and availability changes.
 */
using System.Collections.Generic;




namespace Scripts.Gui.Dialog.Wrappers
{
    public interface IDragonElementData
    {
        /// <summary>
        /// Passes the changed entry itself, so one handler can serve many entries.
        /// </summary>
        event System.Action<IDragonElementData> OnSelectedChange;
        event System.Action OnAvailabilityChange;

        int Level { get; }

        string Name { get; }

        string Type { get; }

        string TypeId { get; }

        int Elements { get; }

        int EvolutionCounter { get; }

        string Icon { get; }

        string FullIcon { get; }

        DragonAvailability Availability { get; }

        DragonRarity Rarity { get; }

        int Id { get; }

        string PerkType { get; }

        bool HasPerksToShow { get; }

        void OnShowPerks();

        bool Selected { get; set; }

        int Rank { get; }

        bool HasArmor { get; }

        int Weight { get; }

        List<PerkDefinition> Perks { get; }

        int LocationId { get; }
        
		int CurrentLocationId { get; }
    }
}
