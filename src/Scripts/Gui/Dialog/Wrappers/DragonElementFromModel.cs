/*
 * Adapts a live DragonObjectModel to the common element interface. Per-dragon values are read from
 * the model on each access, and the definition the base class needs comes from the model's
 * Definition. Availability and perk display depend on the filter and perk type passed to the base
 * constructor.
 */
using System.Collections.Generic;

namespace Scripts.Gui.Dialog.Wrappers {
    public class DragonElementFromModel : DragonElementBase {
        private readonly DragonObjectModel _dragon;

        public DragonElementFromModel(DragonObjectModel model, IDragonSelectionFilter filter, string perkType) : base(filter, perkType) {
            _dragon = model;
        }

        public override int StateId {
            get { return _dragon.StateId; }
        }

        public override int Rank {
            get { return DLFUtils.DLFUtility.CalcRang(_dragon.VictoryCount); }
        }

        public override List<PerkDefinition> Perks {
            get { return _dragon.Perks; }
        }

        protected override DragonDefinition DragonDefinition {
            get { return _dragon.Definition; }
        }

        public override int Id {
            get { return _dragon.ItemId; }
        }

        public override int Level {
            get { return _dragon.Level; }
        }

        public override string Name {
            get { return _dragon.Name; }
        }

        public override string TypeId {
            // The model's own TypeId takes priority. When it is null, the definition's TypeId is
            // used.
            get { return _dragon.TypeId ?? _dragon.Definition.TypeId; }
        }

        public override int CurrentLocationId {
            get { return _dragon.CurrentLocationId; }
        }

        public override int LocationId {
            get { return _dragon.LocationId; }
        }

        public override int EvolutionCounter {
            get { return _dragon.EvolutionCounter; }
        }

        public override DragonAvailability Availability {
            // With no filter the dragon is always available. Otherwise the filter decides for this
            // model on every read.
            get { return Filter == null ? DragonAvailability.Available : Filter.CheckDragon(_dragon); }
        }

        public override bool HasPerksToShow {
            get { return _dragon.CheckIfHasPerksToShow(PerkType); }
        }

        public override bool HasArmor {
            get { return _dragon.ArmorId.HasValue; }
        }

        public override void OnShowPerks() {
            // Opens the perk info dialog and passes it this dragon and the element's perk type.
            var mediator = GuiManager.I.ShowDialog<DialogPerkInfoMediator>();
            mediator.Init(_dragon, PerkType);
        }
    }
}
