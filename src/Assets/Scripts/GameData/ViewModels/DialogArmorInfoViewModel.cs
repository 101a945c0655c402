/*
 * Shows one armor piece in a dialog: its name, icon, rarity, amulet slots and level and experience
 * figures, optionally comparing snapshots taken before and after a change. Init must run first,
 * because it stores the armor and the old and new snapshots, and most other members dereference
 * CurrentArmor and throw while it is still null. Which snapshots are non-null decides
 * ArmorViewState, and that state picks what CurrentExp, NeedExp and ArmorShowData report.
 * Experience needed per level comes from the shared logic query's armor rules, keyed by level and
 * rarity. ExpData and ArmorSnapshot are small holders built from a snapshot or from the live
 * model.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Scripts.Gui.Dialog.Wrappers;
using UnityEngine;

namespace Assets.Scripts.GameData.ViewModels
{
    public class DialogArmorInfoViewModel : ViewModelBase
    {
        public DialogArmorInfoViewModel(Container container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public ArmorModel CurrentArmor { get; private set; }

        public string ArmorName
        {
            get { return CurrentArmor.Definition.Name; }
        }

        public string ArmorIconId
        {
            get { return CurrentArmor.Definition.IconId; }
        }

        /// <summary>
        /// Yields one pair per visible slot index, pairing the inserted amulet (null for an empty
        /// slot) with its index. In battle the count is the number of filled slots; elsewhere it is
        /// AvailableSlots. E.g. with AvailableSlots 3 and only slot 1 filled, outside battle it
        /// yields (null,0), (amulet,1), (null,2). Being an iterator, it reads the scene and the
        /// slots again each time it is enumerated.
        /// </summary>
        public IEnumerable<KeyValuePair<ArmorModel.InsertedAmulet, int>> GetSlotsData
        {
            get
            {
                var availableSlots = this.Use<ISceneUpdater>().CurrentScene == GameScene.Battle
                    ? CurrentArmor.Slots.Count
                    : CurrentArmor.AvailableSlots;
                for (int i = 0; i < availableSlots; i++)
                {
                    ArmorModel.InsertedAmulet insertedAmulet = null;
                    // TryGetValue sets the out value to null when the index has no amulet, so
                    // empty slots are yielded as null keys.
                    CurrentArmor.Slots.TryGetValue(i, out insertedAmulet);
                    yield return new KeyValuePair<ArmorModel.InsertedAmulet, int>(insertedAmulet, i);
                }
            }
        }

        public Rarity Rarity
        {
            get { return CurrentArmor.Definition.Rarity; }
        }

        public bool IsMaxLevel
        {
            get { return CurrentArmor.Level >= CurrentArmor.MaxLevel; }
        }

        /// <summary>
        /// True only in battle with no amulet inserted, which is the case where GetSlotsData yields
        /// nothing.
        /// </summary>
        public bool NeedDeactivateAmuletList
        {
            get
            {
                return this.Use<ISceneUpdater>().CurrentScene == GameScene.Battle &&
                       CurrentArmor.Slots.Count == 0;
            }
        }

        /// <summary>
        /// Gets the number of element slots for the armor's element value and collects the type ids
        /// of amulets in slots below that index. The shared amulet rules then combine these ids
        /// with the defined elements. E.g. if the count is 2, amulets in slots 0 and 1 are used and
        /// one in slot 2 is left out.
        /// </summary>
        public int CurrentElement()
        {
            var elementsSlotsCount = this.Use<ISharedLogicQuery>().Armors.GetElementSlotsCount(DefinedElements);
            var amuletsList =
                CurrentArmor.Slots.Where(amulet => amulet.Key < elementsSlotsCount).Select(
                    amulet => amulet.Value.TypeId).ToList();
            var amulets = this.Use<ISharedLogicQuery>().Amulets.ApplyAmuletElements(DefinedElements, amuletsList);
            return amulets;
        }

        /// <summary>
        /// With no snapshots this shows live experience; with one or two it shows the old
        /// snapshot's experience. In the one-snapshot state, OldSnapshot must therefore be the
        /// non-null one.
        /// </summary>
        public int CurrentExp
        {
            get
            {
                switch (ArmorViewState)
                {
                    case ArmorViewState.NoCompareData:
                        return CurrentArmor.Experience;
                    case (ArmorViewState.OneCompareData):
                    case (ArmorViewState.TwoCompareData):
                        return OldSnapshot.Experience;
                    default:
                        // ArmorViewState returns only the three handled values, so this is reached
                        // only if that getter changes.
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Builds a new ExpData on each read, so NewSnapshot must be set; its NextExp is the
        /// requirement at that snapshot's level.
        /// </summary>
        public ExpData NewExpData
        {
            get { return new ExpData(NewSnapshot, CurrentArmor, this.Use<ISharedLogicQuery>()); }
        }

        public ExpData OldExpData
        {
            get { return new ExpData(OldSnapshot, CurrentArmor, this.Use<ISharedLogicQuery>()); }
        }

        /// <summary>
        /// Total experience gained between the snapshots: adds the requirement of every level
        /// crossed, then subtracts old progress and adds new progress. E.g. old level 2 with 30 xp,
        /// new level 3 with 10 xp, and 100 needed at level 2: 100 - 30 + 10 = 80. Both snapshots
        /// must be set.
        /// </summary>
        public int GetExperienceDelta()
        {
            int delta = 0;
            for (int i = OldSnapshot.Level; i < NewSnapshot.Level; i++)
            {
                var need = this.Use<ISharedLogicQuery>().Armors.CalculateRequiredXP(i, CurrentArmor.Definition.Rarity);
                delta += need;
            }
            delta -= OldSnapshot.Experience;
            delta += NewSnapshot.Experience;
            return delta;
        }

        /// <summary>
        /// Gives the requirement for the level on display. That is the live level with no
        /// snapshots. With snapshots it is the live level in battle and the old snapshot's level
        /// elsewhere, matching the level FillADL prints.
        /// </summary>
        public int NeedExp
        {
            get
            {
                switch (ArmorViewState)
                {
                    case ArmorViewState.NoCompareData:
                        return
                            this.Use<ISharedLogicQuery>()
                                .Armors.CalculateRequiredXP(CurrentArmor.Level, CurrentArmor.Definition.Rarity);
                    case (ArmorViewState.OneCompareData):
                    case (ArmorViewState.TwoCompareData):
                        return
                            this.Use<ISharedLogicQuery>()
                                .Armors.CalculateRequiredXP(
                                    this.Use<ISceneUpdater>().CurrentScene == GameScene.Battle
                                        ? CurrentArmor.Level
                                        : OldSnapshot.Level, CurrentArmor.Definition.Rarity);
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Requirement at the new snapshot's level, so NewSnapshot must be set.
        /// </summary>
        public int NextExp
        {
            get
            {
                return
                    this.Use<ISharedLogicQuery>()
                        .Armors.CalculateRequiredXP(NewSnapshot.Level, CurrentArmor.Definition.Rarity);
            }
        }

        /// <summary>
        /// Builds the display strings for the current state. With no snapshots it uses live values.
        /// With one snapshot it uses old-snapshot values and a change of "0". With two snapshots it
        /// uses old values, adds flags for whichever stats changed and the gained experience, and
        /// leaves Progress null.
        /// </summary>
        public ArmorShowData ArmorShowData
        {
            get
            {
                var res = new ArmorShowData();
                switch (ArmorViewState)
                {
                    case ArmorViewState.NoCompareData:
                        res.ArmorLevel = Locale.Get("level_label", CurrentArmor.Level);
                        res.ArmorAttack = CurrentArmor.Attack.ToString(CultureInfo.InvariantCulture);
                        res.ArmorDefence = CurrentArmor.Defense.ToString(CultureInfo.InvariantCulture);
                        res.Progress = string.Format("{0}/{1}", CurrentExp, NeedExp);
                        break;
                    case ArmorViewState.OneCompareData:
                        FillADL(res);
                        res.Progress = string.Format("{0}/{1}", CurrentExp, NeedExp);
                        res.ChangeExp = "0";
                        break;
                    case (ArmorViewState.TwoCompareData):
                        FillADL(res);
                        res.ShowLevelUp = !(OldSnapshot.Level == NewSnapshot.Level);
                        // Attack and defense are doubles, so a stat counts as changed only when
                        // the two values differ by more than 0.0001.
                        res.ShowAtckUp = (System.Math.Abs(OldSnapshot.Attack - NewSnapshot.Attack) > 0.0001);
                        res.ShowDefUp = (System.Math.Abs(OldSnapshot.Defense - NewSnapshot.Defense) > 0.0001);
                        var exp = GetExpCount();
                        res.ChangeExp = exp.ToString(CultureInfo.InvariantCulture);
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
                return res;
            }
        }

        /// <summary>
        /// Starts from the raw experience difference and adds the requirement of every level from
        /// the old level up to the new one. With equal levels it is just the difference, e.g. 40 to
        /// 25 gives -15.
        /// </summary>
        private int GetExpCount()
        {
            var count = NewSnapshot.Experience - OldSnapshot.Experience;
            for (int i = OldSnapshot.Level; i < NewSnapshot.Level; i++)
            {
                var need = this.Use<ISharedLogicQuery>().Armors.CalculateRequiredXP(i, CurrentArmor.Definition.Rarity);
                count += need;
            }
            return count;
        }

        /// <summary>
        /// Fills level, attack and defense for both comparison states. The level is the live one in
        /// battle and the old snapshot's elsewhere, while attack and defense always come from the
        /// old snapshot.
        /// </summary>
        private void FillADL(ArmorShowData res)
        {
            var scene = this.Use<ISceneUpdater>().CurrentScene;
            res.ArmorLevel = string.Format(Locale.Instance.GetString("level_label")
                , scene == GameScene.Battle
                    ? CurrentArmor.Level
                    : OldSnapshot.Level);
            res.ArmorAttack = OldSnapshot.Attack.ToString(CultureInfo.InvariantCulture);
            res.ArmorDefence = OldSnapshot.Defense.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Asks the models pool whether the player owns dragons matching this armor's element
        /// value.
        /// </summary>
        public bool IsSuitableDragonOwned
        {
            get { return this.Use<IDataCenter>().ModelsPool.DoWeOwnDragonsOfElements(CurrentArmor.Definition.Elements); }
        }


        public SmelteryMapObjectModel SmelteryMapObjectModel
        {
            get { return this.Use<IDataCenter>().ModelsPool.GetSmeltery(); }
        }

        /// <summary>
        /// Stores both snapshots and the armor, then raises change notices for four properties
        /// only; other properties raise none here. Passing null for both snapshots selects
        /// NoCompareData.
        /// </summary>
        public void Init(ArmorModel armor, ArmorSnapshot oldSnapshot, ArmorSnapshot newSnapshot)
        {
            NewSnapshot = newSnapshot;
            OldSnapshot = oldSnapshot;
            CurrentArmor = armor;
            PropertyChanged(() => ArmorName);
            PropertyChanged(() => ArmorIconId);
            PropertyChanged(() => Rarity);
            PropertyChanged(() => IsMaxLevel);
        }

        public int DefinedElements
        {
            get { return CurrentArmor.Definition.Elements; }
        }

        /// <summary>
        /// Derived on each read: both snapshots null gives NoCompareData, both set gives
        /// TwoCompareData, and exactly one set gives OneCompareData.
        /// </summary>
        public ArmorViewState ArmorViewState
        {
            get
            {
                if (OldSnapshot == null && NewSnapshot == null)
                    return ArmorViewState.NoCompareData;
                if (OldSnapshot != null && NewSnapshot != null)
                    return ArmorViewState.TwoCompareData;
                return ArmorViewState.OneCompareData;
            }
        }

        public ArmorSnapshot OldSnapshot { get; private set; }

        public ArmorSnapshot NewSnapshot { get; private set; }

        public int ItemId
        {
            get { return CurrentArmor.ItemId; }
        }

        /// <summary>
        /// Returns null for an empty slot, such as a null key from GetSlotsData; otherwise looks up
        /// the definition by the amulet's type id.
        /// </summary>
        public AmuletDefinition GetAmuletDef(ArmorModel.InsertedAmulet amuletModel)
        {
            if (amuletModel == null)
                return null;
            return this.Use<IDataCenter>().Definitions.Amulets.GetAmulet(amuletModel.TypeId);
        }
    }

    /// <summary>
    /// Holds preformatted strings and change flags filled by
    /// DialogArmorInfoViewModel.ArmorShowData; anything a state does not set stays null or false.
    /// </summary>
    public class ArmorShowData
    {
        public string ArmorLevel { get; set; }

        public string ArmorAttack { get; set; }

        public string ArmorDefence { get; set; }
        
        public string Progress { get; set; }
        
        public string ChangeExp { get; set; }

        public bool ShowLevelUp { get; set; }

        public bool ShowAtckUp { get; set; }

        public bool ShowDefUp { get; set; }
    }

    /// <summary>
    /// Holds a level, the progress within it and that level's requirement, and advances them
    /// through AddExp using the same shared requirement rule.
    /// </summary>
    public class ExpData
    {
        private readonly ISharedLogicQuery _sharedLogicQuery;

        public ExpData(ArmorSnapshot snapshot, ArmorModel model, ISharedLogicQuery sharedLogicQuery)
        {
            _sharedLogicQuery = sharedLogicQuery;
            CurrentExp = snapshot.Experience;
            NextExp = _sharedLogicQuery.Armors.CalculateRequiredXP(snapshot.Level, model.Definition.Rarity);
            Level = snapshot.Level;
            Rarity = model.Definition.Rarity;
        }

        /// <summary>
        /// Takes the shared logic query from the published instance.
        /// </summary>
        public ExpData(ArmorModel model)
        {
            _sharedLogicQuery = SharedLogicQuery.Instance;
            CurrentExp = model.Experience;
            NextExp = _sharedLogicQuery.Armors.CalculateRequiredXP(model.Level, model.Definition.Rarity);
            Level = model.Level;
            Rarity = model.Definition.Rarity;
        }

        private Rarity Rarity { get; set; }

        /// <summary>
        /// Each call does one of two things. If progress already meets the current level's
        /// requirement, it moves up one level, carries the surplus over and recomputes NextExp.
        /// Otherwise it adds exp to progress. E.g. with a requirement of 100: at 90, adding 20
        /// gives 110, and the next call levels up and leaves 10.
        /// </summary>
        public void AddExp(int exp)
        {
            var neededExp = _sharedLogicQuery.Armors.CalculateRequiredXP(Level, Rarity);
            
            if (CurrentExp>= neededExp )
            {
                Level++;
                CurrentExp -= neededExp;
                NextExp = _sharedLogicQuery.Armors.CalculateRequiredXP(Level, Rarity);
            }
            else
            {
                CurrentExp += exp;
            }

        }

        public int Level { get; private set; }

        public int CurrentExp { get; private set; }

        public int NextExp { get; private set; }

        public string ProgressText
        {
            get { return string.Format("{0}/{1}", CurrentExp, NextExp); }
        }
    }

    /// <summary>
    /// Fixed copy of an armor's level, experience, attack and defense, made through
    /// GetArmorSnapshot so that before and after values can be compared.
    /// </summary>
    public class ArmorSnapshot
    {
        public int Level { get; private set; }
        public int Experience { get; private set; }
        public double Attack { get; private set; }
        public double Defense { get; private set; }

        public static ArmorSnapshot GetArmorSnapshot(ArmorModel armor)
        {
            return new ArmorSnapshot(armor.Level, armor.Experience, armor.Attack, armor.Defense);
        }

        public ArmorSnapshot(int level, int experience, double attack, double defense)
        {
            Level = level;
            Experience = experience;
            Attack = attack;
            Defense = defense;
        }
    }
}
