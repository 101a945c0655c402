/*
 * Presents a dragon type that exists only as a definition, with no owned dragon behind it, through
 * the common element interface. Name, TypeId and the base class's shared fields come from the
 * stored definition. Every per-dragon value is a fixed zero, false or empty result.
 */
using System.Collections.Generic;

namespace Scripts.Gui.Dialog.Wrappers {
    internal class DragonElementFromDefinition : DragonElementBase {
        private readonly DragonDefinition _dragonDefinition;
        public DragonElementFromDefinition(DragonDefinition dragonDefinition, IDragonSelectionFilter filter, string perkType) : base(filter, perkType) {
            _dragonDefinition = dragonDefinition;
        }

        public override int Level {
            get { return 0; }
        }

        public override string Name {
            get { return _dragonDefinition.Name; }
        }

        public override string TypeId {
            get { return _dragonDefinition.TypeId; }
        }

        public override int EvolutionCounter {
            get { return 0; }
        }

        public override DragonAvailability Availability {
            // Without a filter the type is offered as available. Once any filter is set it is
            // always unavailable, because there is no dragon model to check against it.
            get { return Filter == null ? DragonAvailability.Available : DragonAvailability.Unavailable; }
        }

        public override int Id {
            get { return 0; }
        }

        public override bool HasPerksToShow {
            get { return false; }
        }

        public override void OnShowPerks() {
        }

        public override int Rank {
            get { return 0; }
        }

        public override bool HasArmor {
            get { return false; }
        }

        public override List<PerkDefinition> Perks {
            // A new empty list is built on each read, so anything a caller adds does not carry
            // over to the next read.
            get { return new List<PerkDefinition>(); }
        }

        protected override DragonDefinition DragonDefinition {
            get { return _dragonDefinition; }
        }

        public override int StateId {
            get { return 0; }
        }

        public override int CurrentLocationId {
            get { return 0; }
        }

        public override int LocationId {
            get { return 0; }
        }
    }
}
