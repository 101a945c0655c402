/*
 * Holds the state of one dragon slot in the quest dialog and raises Changed whenever a dragon is
 * set or the substitution flag is set. A slot counts as selected exactly when it has a dragon id.
 */
using System;
using Scripts.Gui.Dialog.Wrappers;

namespace Assets.Scripts.GameData.ViewModels
{
    internal class DragonSlotData : IDragonSlotData
    {
        public event Action Changed;

        public bool IsSelected
        {
            get { return DragonId.HasValue; }
        }

        public string DragonName { get; set; }

        public string IconId { get; set; }

        public int DragonElements { get; set; }

        public int Id { get; set; }

        public int? DragonId { get; set; }

        public bool IsSubstituted { get; set; }

        public CostDefinition SubstitutionCost { get; set; }

        public void SetDragon(IDragonElementData dragonData)
        {
            DragonId = dragonData.Id;
            DragonName = dragonData.Name;
            IconId = dragonData.FullIcon;
            ApplyChanges();
        }

        /// <summary>
        /// Substituting clears the chosen dragon id, so this call never leaves a slot both selected
        /// and substituted; unsetting the flag keeps DragonId as it was.
        /// </summary>
        public void SetSubstituted(bool substituted)
        {
            IsSubstituted = substituted;
            if (IsSubstituted)
            {
                DragonId = null;
            }
            ApplyChanges();
        }

        private void ApplyChanges()
        {
            if (Changed != null)
                Changed();
        }
    }
}
