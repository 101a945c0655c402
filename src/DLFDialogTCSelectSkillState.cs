/*
 * Lets the player pick which skill to train into the chosen slot. It filters skill definitions to
 * those within the maximum level and in the dragon's available list, and has TCMatrixComposer lay
 * them out as a matrix. It then shows either that matrix or a "no skills" label. A header item
 * shows the skill being replaced or an empty slot, and clicking it or the back button returns to
 * ReplaceSkillState. Choosing a skill stores its id and moves to ConfirmState. Available-skill
 * events raise a static flag that Update consumes to rebuild. The panel's alpha is set to zero on
 * activation and restored once content is drawn.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DLFDialogTCSelectSkillState : DLFDialogTCState 
{
    [SerializeField]
    private DLFSkillItemMediator mSkillSelectedToLearn;

    [SerializeField]
    private GameObject mSkillSelectedPosition;

    [SerializeField]
    private UILabel mNoSkillsAvailableInfoLabel;

    [SerializeField]
    private UIButton mBackButton;

    [SerializeField]
    private DLFSkillSelectionPanelMediator mSkillSelectionPanel;

    [SerializeField]
    private UIAnchor mSkillsSelectedAnchor;

    [SerializeField]
    private UIAnchor mSkillsMatrixAnchor;

    [SerializeField]
    private List<UIStretch> mMatrixStretch;

    /// <summary>
    /// Static, so it is shared across instances; set by the event handler and cleared in Update
    /// after the rebuild.
    /// </summary>
    private static bool mAvailableSkillUpdated = false;

    /// <summary>
    /// With 448, sets the matrix anchor offset: a matrix 500 wide gives 20 + (500 - 380) / 2 = 80,
    /// and a 380-wide matrix keeps 20.
    /// </summary>
    private int mDefaultMatrixOffset = 20;
    private int mDefaultMatrixWidth = 380;

    public override void ActivateState(DLFTrainingInfo _info)
    {
        base.ActivateState(_info);

        Events.Map(mBackButton.onClick, this.OnBackButtonClicked);

        // Removed again in DeactivateState while the target dragon is still set.
        mCurrentTrainingInfo.TargetDragon.OnAvailableSkillsChanged += OnAvailableSkillsChanged;

        //Set the alpha to zero because otherwise strange things happen
        mSkillSelectionPanel.GetComponent<UIPanel>().alpha = 0;
    }

    public override void DeactivateState()
    {
        base.DeactivateState();

        if (mCurrentTrainingInfo.TargetDragon != null)
        {
            mCurrentTrainingInfo.TargetDragon.OnAvailableSkillsChanged -= OnAvailableSkillsChanged;
        }
    }

    public override void DrawState()
    {
        base.DrawState();

        // Rebuilds only when the state is fresh, the replaced skill changed or the dragon changed;
        // otherwise the existing items are reused.
        if (!mInited ||
            mLastSkillToReplace != mCurrentTrainingInfo.ReplacedSkillID ||
            mLastDragonId != mCurrentTrainingInfo.TargetDragon.ItemId)
        {
            mInited = true;
            mLastSkillToReplace = mCurrentTrainingInfo.ReplacedSkillID;
            mLastDragonId = mCurrentTrainingInfo.TargetDragon.ItemId;
            SetSkillBarItems();
        }

        // The panel is made visible only after the content may have been rebuilt, matching the
        // zero alpha set on activation.
        UpdatePanelVisibility();
    }

    private void SetSkillBarItems()
    {
        // Clears earlier item event mappings before new items are created.
        UnmapItemsEvents();

        DragonCombatSkillsHelper.CreateTCSkillGO(mDialogTC.SkillItemPrefab, mSkillSelectedPosition, ref mSkillSelectedToLearn);

        // A skill is offered only if it is within MaxSkillLevel and its id is in the dragon's
        // AvailableSkills.
        var skills = Locator.Def.DLFSkillsDefinition.Skills.Values.Where(
            skill => skill.SkillLevel <= Locator.Def.DLFCommonDefinition.MaxSkillLevel).ToList();

        var skillsForDragon = skills.Where(
            skill => mCurrentTrainingInfo.TargetDragon.AvailableSkills.Contains(skill.SkillId)).ToList();

        DLFSkillDefiition skillToReplace = null; 
        // -1 means the chosen slot was empty, so skillToReplace stays null and the header shows a
        // vacant slot.
        if (mCurrentTrainingInfo.ReplacedSkillID != -1)
        {
            skillToReplace = Locator.Def.DLFSkillsDefinition.Skills.Values.FirstOrDefault(
                                    x => x.SkillId == mCurrentTrainingInfo.ReplacedSkillID);
        }

        var composer = new TCMatrixComposer(skillsForDragon, skillToReplace, mCurrentTrainingInfo.TargetDragon);
        var matrix = composer.ComposeMatrix();

        // Stays true when the matrix has no rows or every row is empty.
        bool no_skills = true;
        foreach (var row in matrix)
        {
            if (row.Count > 0)
            {
                no_skills = false;
                break;
            }
        }
        mNoSkillsAvailableInfoLabel.gameObject.SetActive(no_skills);
        mSkillSelectionPanel.gameObject.SetActive(!no_skills);
       
        if (!no_skills)
        {
            mSkillSelectionPanel.SetContent(matrix, this.OnSkillItemClick, this.OnSkillInfoClicked);                
            mSkillsSelectedAnchor.enabled = true;
            // The anchors and stretches recompute at once so the matrix offset below is based on
            // the new layout; DontRequireReceiver avoids errors when no component handles the
            // message.
            mSkillsSelectedAnchor.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
            foreach (var item in mMatrixStretch)
            {
                item.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
            }

            float offset = mDefaultMatrixOffset + (mSkillSelectionPanel.MatrixWidth - mDefaultMatrixWidth)/2f;
            mSkillsMatrixAnchor.pixelOffset = new Vector2(offset, mSkillsMatrixAnchor.pixelOffset.y);

            mSkillsMatrixAnchor.enabled = true;                
            mSkillsMatrixAnchor.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
        }

        bool nothingReplaced = (skillToReplace == null);
        var skillItem = mSkillSelectedToLearn as  DLFTrainingCenterSkillItem;
        if (!nothingReplaced)
        {
            DragonCombatSkillsHelper.FillSkillItem(mCurrentTrainingInfo.ReplacedSkillID, mSkillSelectedToLearn, true);

            skillItem.SetVacantInfoPanel(false);
            skillItem.SetSkillLevel(skillToReplace.SkillLevel);
            skillItem.SetButtonForTexture();

            // The element panel is shown only for skills that have an element.
            if (skillToReplace.ElementType == DragonElement.NONE)
            {
                skillItem.SetSkillElementPanelActive(false);
            }
            else
            {
                skillItem.SetSkillElementPanelActive(true);
            }

            ActivateInfoButton(mCurrentTrainingInfo.ReplacedSkillID, skillItem);
        }
        else
        {
            DragonCombatSkillsHelper.FillVacantSlotItem(mSkillSelectedToLearn, false);
            skillItem.DisableSkillLevel();
            skillItem.SetVacantInfoPanel(true);
            skillItem.SetButtonForBackground();
            skillItem.SetSkillElementPanelActive(false);
        }

        // Clicking the header item works the same as the back button.
        UIEventListener.Get(skillItem.gameObject).onClick += (_obj) =>
        {
            OnBackButtonClicked();
        };
        // The info button is shown only when an actual skill is being replaced.
        skillItem.SetInfoButtonActive(!nothingReplaced);
    }

    public void OnBackButtonClicked()
    {
        UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, 
                                                                           "choose_skill_back",
                                                                           "choose_skill"));

        // Only activation is needed here, because ReplaceSkillState draws its bar inside
        // ActivateState when it is not initialised.
        mDialogTC.ReplaceSkillState.ActivateState(mCurrentTrainingInfo);
        DeactivateState();
    }

    private void OnSkillItemClick(GameObject _clickedObject)
    {
        UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training,
                                                                           "choose_skill_choice",
                                                                           "choose_skill"));

        DLFSkillItemMediator newLearningSkill = _clickedObject.GetComponent<DLFSkillItemMediator>();

        // Stored on the shared training info for ConfirmState, which is then activated and drawn
        // before this state deactivates.
        mCurrentTrainingInfo.LearningSkillID = newLearningSkill.SkillID;

        mDialogTC.ConfirmState.ActivateState(mCurrentTrainingInfo);
        mDialogTC.ConfirmState.DrawState();
        DeactivateState();
    }

    private void UpdatePanelVisibility()
    {
        // Only changes alpha from 0 to 1, so other alpha values are left untouched.
        if (mSkillSelectionPanel.GetComponent<UIPanel>().alpha == 0)
        {
            mSkillSelectionPanel.GetComponent<UIPanel>().alpha = 1;
        }
    }
    
    public override void Update()
    {
        base.Update();

        if (mAvailableSkillUpdated)
        {
            // The rebuild runs before the flag is cleared and the panel shown, so the panel
            // becomes visible with fresh content.
            SetSkillBarItems();
            mAvailableSkillUpdated = false;

            UpdatePanelVisibility();
        }
    }

    private void OnAvailableSkillsChanged(GameModelEvent _model)
    {
        mAvailableSkillUpdated = true;
    }
}
