/*
 * Wraps a DragonObjectModel as a standalone IDragonElementData that does not derive from
 * DragonElementBase, with its perk type fixed to "breeding". The definition and the perks flag are
 * captured once in the constructor, while level, name, locations, evolution, rank and element
 * count are read from the live model on each access. Selection and availability are stored here
 * and raise their change events only when the value differs. No filter is involved, so
 * availability stays Available until a caller assigns another value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Gui.Dialog.Wrappers {
    /// <summary>
    /// Модель-обёртка для дракона.
    /// </summary>
    public class DragonModelData1 : IDragonElementData {
        public event Action<IDragonElementData> OnSelectedChange;
        public event Action OnAvailabilityChange;
        private readonly DragonObjectModel _dragon;
        private readonly DragonDefinition _def;
        private DragonAvailability _availability;
        private bool _selected;

        public DragonModelData1(DragonObjectModel dragon) {
            _dragon = dragon;
            // The definition is cached, so Weight, Type, TypeId, the icons, Elements and Rarity
            // keep using this one even if the model's Definition changes later.
            _def = dragon.Definition;
            // Going through the setter runs its change check. No handler can be attached yet, so
            // nothing is notified here.
            Availability = DragonAvailability.Available;
            // The perks flag is computed only here and is not refreshed if the dragon's perks
            // change later.
            HasPerksToShow = _dragon.CheckIfHasPerksToShow(PerkType);
        }

        #region IDragonElementData

        public int Id {
            get { return _dragon.ItemId; }
        }

        public string PerkType {
            get { return "breeding"; }
        }

        public List<PerkDefinition> Perks {
            get { return Dragon.Perks; }
        }

        /// <summary>
        /// Флаг, что у дракона откроются перки при клике на значок "!".
        /// </summary>
        public bool HasPerksToShow { get; private set; }

        /// <summary>
        /// Показать перки дракона.
        /// </summary>
        public void OnShowPerks() {
            var mediator = GuiManager.I.ShowDialog<DialogPerkInfoMediator>();
            mediator.Init(_dragon, PerkType);
        }

        #endregion IDragonElementData

        #region IDragonElementDataCoBox

        public bool Selected {
            get { return _selected; }
            set {
                if (_selected == value) {
                    return;
                }
                _selected = value;
                if (OnSelectedChange != null) {
                    OnSelectedChange(this);
                }
            }
        }

        public int Rank {
            // Rank is derived from the model's current victory count on each read.
            get { return DLFUtils.DLFUtility.CalcRang(Dragon.VictoryCount); }
        }

        public int Level {
            get { return _dragon.Level; }
        }

        public bool HasArmor {
            get { return _dragon.ArmorId.HasValue; }
        }

        public string Name {
            get { return _dragon.Name; }
        }

        public int Weight {
            get { return _def.Weight; }
        }

        public string Type {
            get { return _def.Name; }
        }

        /// <summary>
        /// ID типа дракона.
        /// </summary>
        public string TypeId {
            get { return _def.TypeId; }
        }

        /// <summary>
        /// ID места пребывания дракона.
        /// </summary>
        public int CurrentLocationId {
            get { return _dragon.CurrentLocationId; }
        }

        /// <summary>
        /// ID локации, где был найден дракон.
        /// </summary>
        public int LocationId {
            get { return _dragon.LocationId; }
        }

        /// <summary>
        /// Elements comes from the definition's element types, unlike ElementCount below, which is
        /// read from the model.
        /// </summary>
        public int Elements {
            get { return _def.ElementTypes; }
        }

        public int EvolutionCounter {
            get { return _dragon.EvolutionCounter; }
        }

        public int ElementCount {
            get { return _dragon.ElementCount; }
        }

        /// <summary>
        /// Иконка дракона.
        /// </summary>
        public string Icon {
            get { return _def.IconNameId; }
        }

        /// <summary>
        /// Иконка в полный размер.
        /// </summary>
        public string FullIcon {
            get { return _def.IconId; }
        }

        /// <summary>
        /// Редкость дракона.
        /// </summary>
        public DragonRarity Rarity {
            get {
                // Uses the same groups as the base element: integer rarity 5 or more is Unique, 3
                // or 4 is Rare, and lower is Normal. For example, a rarity of 2 fails both tests
                // and gives Normal.
                return (int) _def.Rarity >= 5 ? DragonRarity.Unique :
                       (int) _def.Rarity >= 3 ? DragonRarity.Rare : DragonRarity.Normal;
            }
        }

        public DragonAvailability Availability {
            get { return _availability; }
            set {
                // Equal values return early, so OnAvailabilityChange fires only on a real change.
                // It carries no arguments, so listeners have to read Availability themselves.
                if (_availability == value) {
                    return;
                }
                _availability = value;
                if (OnAvailabilityChange != null) {
                    OnAvailabilityChange();
                }
            }
        }

        #endregion IDragonElementDataCoBox

        public DragonObjectModel Dragon {
            get { return _dragon; }
        }

        public DragonDefinition Def {
            get { return _def; }
        }
    }
}
