/*
 * Builds the row of a dragon's skill slots in the training dialog and turns clicks on it into
 * moves to the next dialog state. On activation it subscribes to the dragon's slot changes and
 * rebuilds only when the state is fresh or the dragon differs. Slot change events only raise a
 * static flag, which Update consumes to redraw on the next frame. DrawSkillBar pairs the dragon's
 * selected skills with definitions and creates an item for each opened or closed slot. Filled
 * slots lead to the select state with the skill to replace, empty opened slots lead to it with no
 * replaced skill, and closed slots raise an unlock request through the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DLFDialogTCReplaceSkillState : DLFDialogTCState
{
    /// <summary>
    /// Static, so it is shared by every instance: any instance's event handler sets it and the
    /// first Update to see it clears it and redraws.
    /// </summary>
    private static bool mSlotsUpdated = false;

    [SerializeField]
    private UIGrid mSkillsForReplacement;

    [SerializeField]
    private GameObject mSkillsDraggablePanel;

    /// <summary>
    /// Items created by DrawSkillBar and owned by this state; ClearSkillBarItems destroys them
    /// before each rebuild.
    /// </summary>
    private List<DLFSkillItemMediator> mSkillBarItems = new List<DLFSkillItemMediator>();

    public override void ActivateState(DLFTrainingInfo _info)
    {
        base.ActivateState(_info);

        // Added on every activation and removed once in DeactivateState, so activations and
        // deactivations must stay paired.
        mCurrentTrainingInfo.TargetDragon.OnSkillSlotsChanged += OnSlotsAvailableChanged;
        if (!mInited || mLastDragonId != mCurrentTrainingInfo.TargetDragon.ItemId)
        {
            mInited = true;
            mLastDragonId = mCurrentTrainingInfo.TargetDragon.ItemId;
            // Refreshes the dragon's available skills before the bar is drawn.
            DLFSharedLogicCommands.UpdateDragonAvailableSkills(mCurrentTrainingInfo.TargetDragon);
            DrawSkillBar();
        }
    }

    public override void DeactivateState()
    {
        base.DeactivateState();

        if (mCurrentTrainingInfo.TargetDragon != null)
        {
            mCurrentTrainingInfo.TargetDragon.OnSkillSlotsChanged -= OnSlotsAvailableChanged;
        }

        // Cleared so the next activation rebuilds the bar even for the same dragon.
        mInited = false;
    }

    private void ClearSkillBarItems()
    {
        foreach (DLFSkillItemMediator skillBarItem in mSkillBarItems)
        {
            // Detached first because Destroy takes effect only at the end of the frame, and the
            // grid would otherwise still see the old children.
            skillBarItem.transform.parent = null;
            UIEventListener.Get(skillBarItem.gameObject).onClick = null;
            MonoBehaviour.Destroy(skillBarItem.gameObject);
        }

        mSkillBarItems.Clear();

        UnmapItemsEvents();
    }

    private void DrawSkillBar()
    {
        ClearSkillBarItems();

        // An entry is null when a selected id has no definition.
        List<DLFSkillDefiition> skills = new List<DLFSkillDefiition>();

        foreach (int selectedSkillId in mCurrentTrainingInfo.TargetDragon.SelectedSkills)
        {
            skills.Add(Locator.Def.DLFSkillsDefinition.Skills.Values.FirstOrDefault(x => x.SkillId == selectedSkillId));
        }

        List<DLFTrainingCenterSkillSlot> skillSlotsSorted = new List<DLFTrainingCenterSkillSlot>();

        // First pass adds one clickable entry for each distinct non-null definition, skipping
        // duplicates and nulls; selected [A, A, unknown] yields [A(true)].
        foreach (var skillDef in skills)
        {
            if (skillDef == null || skillSlotsSorted.FirstOrDefault(x => x.Definition == skillDef) != null)
            {
                
            }
            else
            {
                skillSlotsSorted.Add(new DLFTrainingCenterSkillSlot(skillDef, true));
            }
        }

        // Second pass can only match null definitions, and adds at most one (null, false)
        // placeholder, because a later null finds the first one; the example above becomes
        // [A(true), (null, false)].
        foreach (var skillDef in skills)
        {
            if (skillSlotsSorted.FirstOrDefault(x => x.Definition == skillDef) == null)
            {
                skillSlotsSorted.Add(new DLFTrainingCenterSkillSlot(null, false));
            }
        }

        // Only OPENED and CLOSED slots produce items; slots in any other state are left out of the
        // bar.
        var skillSlots = mCurrentTrainingInfo.TargetDragon.SkillSlots;

        foreach (var skillSlot in skillSlots)
        {
            if (skillSlot.State == DLFSkillSlotState.OPENED)
            {
                // A SkillId of -1 marks an opened slot with no skill in it.
                if (skillSlot.SkillId != -1)
                {
                    var skillSlotSorted = skillSlotsSorted.FirstOrDefault(x => (x.Definition.SkillId == skillSlot.SkillId));

                    GameObject skillButton = NGUITools.AddChild(mSkillsForReplacement.gameObject, mDialogTC.SkillItemPrefab);
                    skillButton.name = skillSlot.Id + "_" + skillButton.name;
                    DLFTrainingCenterSkillItem skillItem = skillButton.GetComponent<DLFTrainingCenterSkillItem>();
                    // The click handlers read SlotId back from the item to tell the next state
                    // which slot was chosen.
                    skillItem.SlotId = skillSlot.Id;

                    if (skillSlotSorted.Definition != null)
                    {
                        DragonCombatSkillsHelper.FillSkillItem(skillSlotSorted.Definition.SkillId, skillItem, skillSlotSorted.Status);
                    }
                    
                    mSkillBarItems.Add(skillItem);

                    // Only entries built from the dragon's selected skills get the replace
                    // handler.
                    if (skillSlotSorted.Status)
                    {
                        UIEventListener.Get(skillItem.gameObject).onClick += OnSkillItemClick;
                    }
                    if (skillItem.InfoButton != null)
                    {
                        skillItem.InfoButton.gameObject.SetActive(true);
                        ActivateInfoButton(skillSlotSorted.Definition.SkillId, skillItem);
                    }

                    // The level shown comes from a separate lookup by the slot's own skill id; if
                    // nothing is found, no level is set.
                    var skillDefinition = Locator.Def.DLFSkillsDefinition.Skills.FirstOrDefault(x => x.Value.SkillId == skillSlot.SkillId).Value;
                    if (skillDefinition != null)
                    {
                        skillItem.SetSkillLevel(skillDefinition.SkillLevel);
                    }
                }
                else
                {
                    GameObject skillButton = NGUITools.AddChild(mSkillsForReplacement.gameObject, mDialogTC.SkillItemPrefab);
                    skillButton.name = skillSlot.Id + "_" + skillButton.name;
                    DLFTrainingCenterSkillItem skillItem = skillButton.GetComponent<DLFTrainingCenterSkillItem>();
                    skillItem.SlotId = skillSlot.Id;
                    skillItem.SetSkillElementPanelActive(false);

                    DragonCombatSkillsHelper.FillVacantSlotItem(skillItem, false);

                    mSkillBarItems.Add(skillItem);
                    // An empty opened slot goes to skill selection with no skill to replace.
                    UIEventListener.Get(skillItem.gameObject).onClick += OnVacantSlotClicked;
                    skillItem.SetVacantInfoPanel(true);
                    skillItem.DisableSkillLevel();

                    if (skillItem.InfoButton != null)
                    {
                        skillItem.InfoButton.gameObject.SetActive(false);
                    }
                }
            }
            else if (skillSlot.State == DLFSkillSlotState.CLOSED)
            {
                // The availability table is indexed by slot Id, so every closed slot's Id must
                // exist in it.
                var skillSlotsAvailability = Locator.Def.DragonSlotsAvailabilityDefinition.GetSlotsAvailabilityForDragon(mCurrentTrainingInfo.TargetDragon);
                var skillSlotDef =  skillSlotsAvailability[skillSlot.Id];
                GameObject skillButton = NGUITools.AddChild(mSkillsForReplacement.gameObject, mDialogTC.SkillItemPrefab);
                skillButton.name = "Closed_" + skillSlot.Id + "_" + skillButton.name;
                DLFTrainingCenterSkillItem skillItem = skillButton.GetComponent<DLFTrainingCenterSkillItem>();
                skillItem.SlotId = skillSlot.Id;
                skillItem.SetSkillElementPanelActive(false);

                int requiredLevel = skillSlotDef.min_level;

                DragonCombatSkillsHelper.FillVacantSlotItem(skillItem, true);

                // If the dragon has reached the slot's evolution counter, an available slot shows
                // a level requirement and an unavailable one shows a plain cost. Otherwise an
                // available slot shows a merge requirement and an unavailable one a cost. For
                // example, counter 2 against a dragon at 1 takes the second branch.
                if (skillSlotDef.evolution_counter <= mCurrentTrainingInfo.TargetDragon.EvolutionCounter)
                {
                    if (skillSlotDef.available)
                    {
                        skillItem.SetUnlockInfoRequireLevel(skillSlotDef.unlock_price, skillSlot.Id, requiredLevel);
                    }
                    else
                    {
                        skillItem.SetUnlockInfoCost(skillSlotDef.unlock_price, skillSlot.Id);
                    }
                }
                else
                {
                    if (skillSlotDef.available)
                    {
                        skillItem.SetUnlockInfoRequireMergeDragon(skillSlotDef.unlock_price, skillSlot.Id);
                    }
                    else
                    {
                        skillItem.SetUnlockInfoCost(skillSlotDef.unlock_price, skillSlot.Id);
                    }
                }

                mSkillBarItems.Add(skillItem);
                UIEventListener.Get(skillItem.gameObject).onClick += OnLockedVacantSlotClicked;

                skillItem.DisableSkillLevel();

                if (skillItem.InfoButton != null)
                {
                    skillItem.InfoButton.gameObject.SetActive(false);
                }
            }
        }

        // Centres the grid: 4 items with cellWidth 130 give groupLength 520 and an x of -260 + 65
        // = -195.
        float groupLength = mSkillBarItems.Count * mSkillsForReplacement.cellWidth;
        mSkillsForReplacement.transform.localPosition = new Vector3(
            -(groupLength * 0.5f) + 65,
            mSkillsForReplacement.transform.localPosition.y,
            mSkillsForReplacement.transform.localPosition.z);
        mSkillsForReplacement.Reposition();
    }

    private void OnSkillItemClick(GameObject _clickedObject)
    {
        UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "main_window_skill_slot", "main_window"));

        DLFTrainingCenterSkillItem skillSlot = _clickedObject.GetComponent<DLFTrainingCenterSkillItem>();

        // Stored on the shared training info, which the select state reads when it rebuilds.
        mCurrentTrainingInfo.ReplacedSkillID = skillSlot.SkillID;
        mCurrentTrainingInfo.SlotId = skillSlot.SlotId;

        // The next state is activated and drawn before this one deactivates; that deactivation
        // clears mInited, so coming back redraws the bar.
        mDialogTC.SelectSkillState.ActivateState(mCurrentTrainingInfo);
        mDialogTC.SelectSkillState.DrawState();
        DeactivateState();
    }

    private void OnVacantSlotClicked(GameObject _clickedObject)
    {
        UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "main_window_free_slot", "main_window"));

        DLFTrainingCenterSkillItem skillSlot = _clickedObject.GetComponent<DLFTrainingCenterSkillItem>();

        // -1 tells the select state that no skill is being replaced.
        mCurrentTrainingInfo.ReplacedSkillID = -1;
        mCurrentTrainingInfo.SlotId = skillSlot.SlotId;

        mDialogTC.SelectSkillState.ActivateState(mCurrentTrainingInfo);
        mDialogTC.SelectSkillState.DrawState();
        DeactivateState();
    }

    private void OnVacantSlotForPhysicalClicked(GameObject _clickedObject)
    {

        UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "main_window_free_slot", "main_window"));

        var _dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront, null);
        _dialog.InitOK(Locale.Instance.GetString("dlf_training_center"),
           Locale.Instance.GetString("dlf_training_center_slot_locked_for_physical_skill"), "close", false);
    }

    void OnLockedVacantSlotClicked(GameObject _clickedObject)
    {
        DLFTrainingCenterSkillItem skillSlot = _clickedObject.GetComponent<DLFTrainingCenterSkillItem>();

        // The unlock cost, slot id and level are read from the clicked item rather than
        // recomputed.
        mDialogTC.OnUnlockSlotRequested(mCurrentTrainingInfo, skillSlot.UnlockCost, skillSlot.LockedSlotId, skillSlot.UnlockLevel);
    }

    public override void Update()
    {
        base.Update();

        // Several slot events within one frame collapse into a single redraw here.
        if (mSlotsUpdated)
        {
            mSlotsUpdated = false;
            DrawSkillBar();
        }
    }

    private void OnSlotsAvailableChanged(GameModelEvent _modelEvent)
    {
        mSlotsUpdated = true;
    }
}

/// <summary>
/// Pairs a skill definition with a flag. The flag is true for entries built from the dragon's
/// selected skills, which are the clickable ones, and false for the null placeholder.
/// </summary>
public class DLFTrainingCenterSkillSlot
{
    public DLFTrainingCenterSkillSlot(DLFSkillDefiition _definition, bool _status)
    {
        Definition = _definition;
        Status = _status;
    }

    public DLFSkillDefiition Definition { get; private set; }
    public bool Status { get; private set; }
}
