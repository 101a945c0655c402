/*
 * Gives dragon list elements a shared base. Properties common to a dragon type, such as type name,
 * elements, icons, rarity and weight, are read from the DragonDefinition that a subclass supplies,
 * while instance data is left abstract. The base also holds the selection flag and keeps the perk
 * type and filter passed in at construction, which subclasses read through PerkType and Filter.
 */
using System;
using System.Collections.Generic;

namespace Scripts.Gui.Dialog.Wrappers {
    public abstract class DragonElementBase : IDragonElementData {
        private bool _selected;
        private readonly string _perkType;
        private readonly IDragonSelectionFilter _filter;
        public event Action<IDragonElementData> OnSelectedChange;
        public event Action OnAvailabilityChange;

        protected DragonElementBase(IDragonSelectionFilter filter, string perkType) {
            _filter = filter;
            _perkType = perkType;
        }

        public string Type {
            get { return DragonDefinition.Name; }
        }

        public int Elements {
            get { return DragonDefinition.ElementTypes; }
        }

        public string Icon {
            get { return DragonDefinition.IconNameId; }
        }

        public string FullIcon {
            get { return DragonDefinition.IconId; }
        }

        public bool Selected {
            get { return _selected; }
            set {
                // Setting the same value returns early, so OnSelectedChange fires only on a real
                // change and receives this element.
                if (_selected == value) {
                    return;
                }
                _selected = value;
                if (OnSelectedChange != null) {
                    OnSelectedChange(this);
                }
            }
        }

        public DragonRarity Rarity {
            get {
                // The raw rarity is grouped by its integer value: 5 or more is Unique, 3 or 4 is
                // Rare, and anything lower is Normal. For example, 4 fails the first test and
                // passes the second, giving Rare.
                return (int) DragonDefinition.Rarity >= 5 ? DragonRarity.Unique :
                       (int) DragonDefinition.Rarity >= 3 ? DragonRarity.Rare : DragonRarity.Normal;
            }
        }

        public int Weight {
            get { return DragonDefinition.Weight; }
        }

        public string PerkType {
            get { return _perkType; }
        }

        protected IDragonSelectionFilter Filter {
            get { return _filter; }
        }

        public abstract int CurrentLocationId { get; }
        public abstract int LocationId { get; }
        public abstract int Level { get; }
        public abstract string Name { get; }
        public abstract string TypeId { get; }
        public abstract int EvolutionCounter { get; }
        public abstract DragonAvailability Availability { get; }
        public abstract int Id { get; }
        public abstract bool HasPerksToShow { get; }
        public abstract void OnShowPerks();
        public abstract int Rank { get; }
        public abstract bool HasArmor { get; }
        public abstract List<PerkDefinition> Perks { get; }
        /// <summary>
        /// Every shared getter above dereferences this, so a subclass has to return a non-null
        /// definition or those reads throw.
        /// </summary>
        protected abstract DragonDefinition DragonDefinition { get; }

        public abstract int StateId { get; }
    }
}
