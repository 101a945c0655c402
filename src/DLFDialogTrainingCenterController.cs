/*
 * Runs the confirmation step of the training-center dialog. For a chosen dragon, a skill to learn
 * and an optional skill to replace, it shows both skill cards, each non-zero cost, the training
 * time and the damage figure, then starts training. DLFTrainingInfo carries that selection between
 * states. ActivateState hides the form and wires Back and Confirm. DrawState rebuilds the content
 * only when the selection differs from the last one drawn, and the form becomes visible again once
 * the price layout reports a reposition. Clicking the replace card opens ReplaceSkillState, while
 * the learn card or Back opens SelectSkillState. Confirm goes through a purchase dialog when any
 * cost was collected and hands success to the dialog's OnTrainingConfirmed and OnTrainingStarted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Rewards;
using DLFUtils;
using UnityEngine;

/// <summary>
/// Selection shared between training-center states. A ReplacedSkillID of -1 means the learned skill
/// goes into a vacant slot, which is how DrawState tells the two layouts apart.
/// </summary>
public class DLFTrainingInfo
{
    public int LearningSkillID
    {
        get;
        set;
    }

    public int ReplacedSkillID
    {
        get;
        set;
    }

    public int SlotId
    {
        get;
        set;
    }

    public DragonObjectModel TargetDragon
    {
        get;
        set;
    }
}

public class DLFDialogTCConfirmationState : DLFDialogTCState
{
    /// <summary>
    /// Background sprite applied to every cost element created by AddCostElement.
    /// </summary>
    private const string ELEMENT_BACKGROUND = "bg_properties_bar_blue";
    private const string GAME_BALANCE = "game_balance";
    [SerializeField]
    private DLFSkillItemMediator mSkillSelectedToLearn;
    [SerializeField]
    private GameObject mSkillSelectedToLearnPosition;
    [SerializeField]
    private DLFSkillItemMediator mSkillSelectedToReplace;
    [SerializeField]
    private GameObject mSkillSelectedToReplacePosition;
    [SerializeField]
    private UIButton mButtonBack;
    [SerializeField]
    private UIButton mButtonConfirm;

    [SerializeField]
    private UILabel mTimeLabel;
    [SerializeField]
    private UILabel mTimeValueLabel;
    [SerializeField]
    private UILabel mImprovementInfoLabel;
    [SerializeField]
    private UILabel mPercentageImprovementLabel;
    [SerializeField]
    private UILabel mNoChangeLabel;
    [SerializeField]
    private GameObject mLearningAndReplacementPanel;
    [SerializeField]
    private Layout mSkillDamageChangeContainer;
    /// <summary>
    /// Applied to the damage container when a skill is replaced; mDamageOnlyOffset is used instead
    /// for a vacant slot.
    /// </summary>
    [SerializeField]
    private Vector3 mDamageChangeOffset = new Vector3(5.0f, 0.0f, 0.0f);
    [SerializeField]
    private Vector3 mDamageOnlyOffset = new Vector3(15.0f, 0.0f, 0.0f);
    [SerializeField]
    private Layout mPriceContainerLayout;

    [SerializeField]
    private UIAnchor mBackButtonAnchor;
    [SerializeField]
    private UIAnchor mSkillsAnchor;
    [SerializeField]
    private UISprite mSkillPanelForm;
    [SerializeField]
    private GameObject mConfirmationForm;

    /// <summary>
    /// Raised at the end of DrawState so the price layout is repositioned once more in the next
    /// LateUpdate.
    /// </summary>
    private bool needRepositionOnLateUpdate;
    /// <summary>
    /// Looked up in DrawState; its SkillName titles the purchase dialog.
    /// </summary>
    private DLFSkillDefiition mSkillToLearn;

    [SerializeField]
    private GameObject mRequiredElement;

    /// <summary>
    /// Keyed by resource type id, one entry per non-zero cost, and Dictionary.Add requires each
    /// type id to appear only once. An empty dictionary makes Confirm skip the purchase dialog.
    /// </summary>
    private Dictionary<string, GameCurrency> mCurrentCurrencies;
    /// <summary>
    /// Cost element mediators made by AddCostElement, destroyed by ClearElements before each
    /// rebuild.
    /// </summary>
    private List<RewardElementMediator> mNeededElements;

    public override void ActivateState(DLFTrainingInfo _info)
    {
        base.ActivateState(_info);
        // The form starts at alpha 0 and only becomes visible through OnRepositionDone or the
        // unchanged-selection path in DrawState.
        SetPanelVisibility(false);
        Events.Map(mButtonBack.onClick, OnBackButtonClicked);
        Events.Map(mButtonConfirm.onClick, OnConfirmButtonClicked);
    }

    public override void DrawState()
    {
        base.DrawState();
        // The content is rebuilt only on first draw or when the replaced skill, dragon id or
        // learned skill differs from the cached values. For example, coming back from another
        // state with the same three ids just makes the old content visible and returns.
        if (!mInited || mLastSkillToReplace != mCurrentTrainingInfo.ReplacedSkillID || mLastDragonId != mCurrentTrainingInfo.TargetDragon.ItemId || mLastSkillToLearn != mCurrentTrainingInfo.LearningSkillID)
        {
            mInited = true;
            mLastSkillToReplace = mCurrentTrainingInfo.ReplacedSkillID;
            mLastSkillToLearn = mCurrentTrainingInfo.LearningSkillID;
            mLastDragonId = mCurrentTrainingInfo.TargetDragon.ItemId;
            UnmapItemsEvents();
        } else
        {
            SetPanelVisibility(true);
            return;
        }
        ClearElements();
        // Fresh collections on each rebuild, so costs from an earlier selection never reach
        // Confirm.
        mCurrentCurrencies = new Dictionary<string, GameCurrency>();
        mNeededElements = new List<RewardElementMediator>();

        // Found by scanning every skill definition for a matching SkillId; the same definition
        // feeds the upgrade definition, the cost and the learn card's level.
        DLFSkillDefiition skill = Locator.Def.DLFSkillsDefinition.Skills.Values.FirstOrDefault(s => s.SkillId == mCurrentTrainingInfo.LearningSkillID);
        mSkillToLearn = skill;
        DLFSkillsUpgradeCostDefinition.DLFSkillUpgradeDefinition upgradeDefinition = Locator.Def.SkillsUpgradesDefinition.UpgradeDefinitionForSkill(skill);
        GameCurrency upgradeCost = Locator.Def.SkillsUpgradesDefinition.UpgradeCostForSkill(skill, upgradeDefinition);
        // The card fields are passed by ref so the helper can assign the instance it creates.
        DragonCombatSkillsHelper.CreateTCSkillGO(mDialogTC.SkillItemPrefab, mSkillSelectedToLearnPosition, ref mSkillSelectedToLearn);
        DragonCombatSkillsHelper.CreateTCSkillGO(mDialogTC.SkillItemPrefab, mSkillSelectedToReplacePosition, ref mSkillSelectedToReplace);
        // Replacing fills both cards with skill data and shows the replaced skill's level. A
        // vacant slot instead shows an empty-slot card without level, element panel or info
        // button. In both cases clicking that card goes to the replace-skill state.
        if (mCurrentTrainingInfo.ReplacedSkillID != -1)
        {
            DragonCombatSkillsHelper.FillSkillItem(mCurrentTrainingInfo.LearningSkillID, mSkillSelectedToLearn);
            DragonCombatSkillsHelper.FillSkillItem(mCurrentTrainingInfo.ReplacedSkillID, mSkillSelectedToReplace);
            ActivateInfoButton(mCurrentTrainingInfo.LearningSkillID, mSkillSelectedToLearn);
            ActivateInfoButton(mCurrentTrainingInfo.ReplacedSkillID, mSkillSelectedToReplace);
            DLFSkillDefiition replacedSkillDefinition = Locator.Def.DLFSkillsDefinition.Skills.Values.FirstOrDefault(s => s.SkillId == mCurrentTrainingInfo.ReplacedSkillID);
            DLFTrainingCenterSkillItem skillItem = (DLFTrainingCenterSkillItem)mSkillSelectedToReplace;
            skillItem.SetSkillLevel(replacedSkillDefinition.SkillLevel);
            UIEventListener.Get(skillItem.gameObject).onClick += (obj) =>
            {
                OnChangeSkillForReplacement();
            };
        } else
        {
            DragonCombatSkillsHelper.FillSkillItem(mCurrentTrainingInfo.LearningSkillID, mSkillSelectedToLearn);
            DragonCombatSkillsHelper.FillVacantSlotItem(mSkillSelectedToReplace);
            DLFTrainingCenterSkillItem skillItem = (DLFTrainingCenterSkillItem)mSkillSelectedToReplace;
            skillItem.DisableSkillLevel();
            skillItem.SetVacantInfoPanel(true);
            skillItem.SetSkillElementPanelActive(false);
            skillItem.SetInfoButtonActive(false);
            skillItem.SetButtonForBackground();
            UIEventListener.Get(skillItem.gameObject).onClick += (obj) =>
            {
                OnChangeSkillForReplacement();
            };
            ActivateInfoButton(mCurrentTrainingInfo.LearningSkillID, mSkillSelectedToLearn);
        }
        ResourcesDefinition rDef = Locator.Def.Resources;
        // The price layout stays inactive while cost elements are added and is reactivated once
        // the damage section is set.
        NGUITools.SetActive(mPriceContainerLayout.gameObject, false);
        foreach (var cost in upgradeCost)
        {
            // Zero entries produce neither an element nor a currency entry, so an all-zero cost
            // leaves mCurrentCurrencies empty.
            if (cost.Value == 0)
            {
                continue;
            }
            RewardElementMediator rElement = AddCostElement();
            // The Gold key becomes a game-balance reward. Any other key is resolved through the
            // resources definition and shown as ESSENCE for an EssenceDefinition, otherwise as
            // MATERIAL. The amount is cast to int for display while AddCurrency keeps the long
            // value.
            bool isGameBalance = MarketCategoriesFilters.Gold == cost.Key;
            RecievedReward receivedReward;
            if (isGameBalance)
            {
                SimpleResourceDefinition gameBalance = this.Use<IRewardsHelper>().GetSimpleResourceDefinition(RewardType.GAME_BALANCE);
                receivedReward = new RecievedReward(RewardType.GAME_BALANCE, (int)cost.Value, gameBalance);
            } else
            {
                ResourceDefinition rData = rDef[cost.Key];

                if (rData is EssenceDefinition)
                {
                    receivedReward = new RecievedReward(RewardType.ESSENCE, (int)cost.Value, rData);
                } else
                {
                    receivedReward = new RecievedReward(RewardType.MATERIAL, (int)cost.Value, rData);
                }
            }

            rElement.Init(receivedReward, false);
            // Both callbacks only log funnel events, one for the yes choice and one for the no
            // choice.
            rElement.SubscribeMaterialIconClick(() =>
            {
                UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "buy_skill_low_lab_yes", "buy_skill"));
            }, () =>
            {
                UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "buy_skill_low_lab_no", "buy_skill"));
            });
            // Stored under the resolved definition's TypeId rather than the raw cost key.
            AddCurrency(receivedReward.Definition.TypeId, cost.Value);
        }

        DLFTrainingCenterSkillItem sSkillItem = (DLFTrainingCenterSkillItem)mSkillSelectedToLearn;
        sSkillItem.SetSkillLevel(skill.SkillLevel);
        sSkillItem.SetGlowActive(true);
        // Clicking the glowing learn card logs a change-skill event and returns to skill
        // selection.
        UIEventListener.Get(sSkillItem.gameObject).onClick += (obj) =>
        {
            OnSkillToLearnClick();
        };

        bool sillReplacementNeeded = mCurrentTrainingInfo.ReplacedSkillID != -1;
        if (sillReplacementNeeded)
        {
            // A zero result shows the no-change label. Otherwise the value is shown with a sign
            // and percent, yellow when positive and red when negative; for example 8 gives "+8%"
            // in yellow and -12 gives "-12%" in red.
            int improvement = DragonCombatSkillsHelper.CalculateSkillsImprovement(mCurrentTrainingInfo.TargetDragon, mCurrentTrainingInfo.ReplacedSkillID, mCurrentTrainingInfo.LearningSkillID);
            bool haveChanges = improvement != 0;
            mImprovementInfoLabel.gameObject.SetActive(haveChanges);
            mImprovementInfoLabel.text = Locale.Instance.GetString("dlf_training_center_damage_change_to");
            mNoChangeLabel.gameObject.SetActive(!haveChanges);

            if (!haveChanges)
            {
                mPercentageImprovementLabel.gameObject.SetActive(false);
            } else
            {
                mPercentageImprovementLabel.gameObject.SetActive(true);
                mPercentageImprovementLabel.text = (improvement >= 0 ? "+" : string.Empty) + improvement + "%";
                mPercentageImprovementLabel.color = improvement >= 0 ? Color.yellow : Color.red;
            }
            mSkillDamageChangeContainer.offset = mDamageChangeOffset;
        } else
        {
            mNoChangeLabel.gameObject.SetActive(false);
            mImprovementInfoLabel.gameObject.SetActive(true);
            mImprovementInfoLabel.text = Locale.Instance.GetString("dlf_damage_caption");
            mPercentageImprovementLabel.gameObject.SetActive(true);
            // For a vacant slot the absolute damage is shown instead, truncated to int by the cast
            // and without sign or percent.
            int improvement = (int)mCurrentTrainingInfo.TargetDragon.ResultSkillDamage(skill);
            mPercentageImprovementLabel.text = "" + improvement;
            mPercentageImprovementLabel.color = Color.yellow;
            mSkillDamageChangeContainer.offset = mDamageOnlyOffset;
        }
        NGUITools.SetActive(mPriceContainerLayout.gameObject, true);
        // Repositioned after the offset is set so the new offset takes effect.
        mSkillDamageChangeContainer.Reposition();

        mTimeValueLabel.text = upgradeDefinition.time_hours.ToString();
        // The localized time string is formatted with an empty argument and then stripped of every
        // space, leaving only its caption text beside the hours value.
        mTimeLabel.text = string.Format(Locale.Instance.GetString("dlf_skill_upgrade_time_left_2"), string.Empty).Replace(" ", string.Empty);
        // Subscribed once per rebuild; OnRepositionDone removes itself, and it is the step that
        // makes the form visible.
        mPriceContainerLayout.OnReposition += OnRepositionDone;
        mPriceContainerLayout.Reposition();
        needRepositionOnLateUpdate = true;
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        if (needRepositionOnLateUpdate)
        {
            needRepositionOnLateUpdate = false;
            mPriceContainerLayout.Reposition();
        }
    }

    /// <summary>
    /// Unsubscribing here keeps later repositions, such as the one from LateUpdate, from calling
    /// this again.
    /// </summary>
    private void OnRepositionDone()
    {
        mPriceContainerLayout.OnReposition -= OnRepositionDone;
        SetPanelVisibility(true);
    }

    /// <summary>
    /// Clones the template, appends it to the price layout at unit scale, applies the blue
    /// background and records it for ClearElements. Returns null when no template is assigned.
    /// </summary>
    private RewardElementMediator AddCostElement()
    {
        if (mRequiredElement == null)
        {
            return null;
        }
        GameObject newElement = Instantiate(mRequiredElement);
        mPriceContainerLayout.AddLast(newElement.transform);
        newElement.transform.localScale = Vector3.one;
        RewardElementMediator elementMediator = newElement.GetComponent<RewardElementMediator>();
        elementMediator.SetItemBackground(ELEMENT_BACKGROUND);
        mNeededElements.Add(elementMediator);
        return elementMediator;

    }

    private void ClearElements()
    {
        if (mNeededElements != null)
        {
            foreach (RewardElementMediator element in mNeededElements)
            {
                // Removed from the layout before destruction so the layout drops its reference.
                mPriceContainerLayout.Remove(element.gameObject.transform);
                Destroy(element.gameObject);
            }
            mNeededElements.Clear();
        }
    }

    private void AddCurrency(string typeId, long amount)
    {
        GameCurrency currency = new GameCurrency();
        currency.Set(typeId, amount);
        mCurrentCurrencies.Add(typeId, currency);
    }

    public void OnChangeSkillForReplacement()
    {
        // Logs the same funnel event as the Back button before switching to the replace-skill
        // state.
        UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "start_window_back", "start_window"));
        mDialogTC.ReplaceSkillState.ActivateState(mCurrentTrainingInfo);
        mDialogTC.ReplaceSkillState.DrawState();
        DeactivateState();
    }

    public void OnBackButtonClicked()
    {
        UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "start_window_back", "start_window"));
        GoBackHandler();
    }

    private void OnSkillToLearnClick()
    {
        UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "start_window_change_skill", "start_window"));
        GoBackHandler();
    }

    /// <summary>
    /// The next state is activated and drawn with the same training info before this state
    /// deactivates.
    /// </summary>
    private void GoBackHandler()
    {
        mDialogTC.SelectSkillState.ActivateState(mCurrentTrainingInfo);
        mDialogTC.SelectSkillState.DrawState();
        DeactivateState();
    }

    private void OnConfirmButtonClicked()
    {
        UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "start_window_start", "start_window"));
        if (mCurrentCurrencies.Count > 0)
        {
            DialogBuyForEssencesMediator dialogBuy = GuiManager.I.ShowDialog<DialogBuyForEssencesMediator>();
            dialogBuy.InitForCustomPrice(mCurrentCurrencies, Locale.Instance.GetString(mSkillToLearn.SkillName), false, true);
            // A true result passes the purchase dialog's "real_balance" amount to
            // InitiateTraining. A false result logs the start of the purchase and starts training
            // with a real balance of 0, as does the branch with no costs.
            dialogBuy.OnBuySuccess += (_needRealBalance) =>
            {
                if (_needRealBalance)
                {
                    InitiateTraining(dialogBuy.Currency.Get("real_balance"));
                } else
                {
                    UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "buy_skill_start", "buy_skill"));
                    InitiateTrainingForGameBalance();
                }
            };
            dialogBuy.LogFunnelEvent += (_eventName) =>
            {
                UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, _eventName, "buy_skill"));
            };
        } else
        {
            InitiateTrainingForGameBalance();
        }
    }

    private void SetPanelVisibility(bool _is_visible)
    {
        // Visibility is done through the widget alpha, so the form stays active and can be laid
        // out while invisible.
        mConfirmationForm.GetComponent<UIWidget>().alpha = _is_visible ? 1 : 0;
    }

    private void InitiateTrainingForGameBalance()
    {
        InitiateTraining(0);
    }

    public override void DeactivateState()
    {
        base.DeactivateState();
        // Also unsubscribed here in case the state is left before the layout ever repositioned.
        mPriceContainerLayout.OnReposition -= OnRepositionDone;
    }

    private void InitiateTraining(long _realBalance)
    {
        UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "start_training", null));
        // Only when the dialog accepts is the learned skill's definition looked up, passed to
        // OnTrainingStarted, and this state closed. On refusal the confirmation stays open.
        if (mDialogTC.OnTrainingConfirmed(mCurrentTrainingInfo, _realBalance, mCurrentCurrencies))
        {
            DLFSkillDefiition trainedSkill = Locator.Def.DLFSkillsDefinition.Skills.FirstOrDefault(skill => skill.Value.SkillId == mCurrentTrainingInfo.LearningSkillID).Value;
            mDialogTC.OnTrainingStarted(trainedSkill);
            DeactivateState();
        }
    }
}
