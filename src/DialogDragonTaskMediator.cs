/*
 * Dialog for a dragon quest obstacle where the player picks dragons for slots, looks at or rerolls
 * the rewards, and starts clearing. OnCreate is empty, so Init must run after creation to map the
 * buttons, build one element per dragon slot, fill the labels, load the NPC texture and start the
 * reward views. Slot changes and constant reward changes from the view model redraw the start
 * button and the reward list. A binding closes the dialog when the obstacle's state id becomes
 * non-zero. Disposal unsubscribes, disposes the view model, destroys the created elements and
 * closes all dialogs.
 */
using System.Collections.Generic;
using Assets.Scripts.GameData.ViewModels;
using Assets.Scripts.Rewards;
using Core;
using Garsatia.Core;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Scripts.Gui.Dialog.Wrappers;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogDragonTaskMediator), "DialogDragonTask")]
public class DialogDragonTaskMediator : ViewBaseForViewModel<DialogDragonTaskViewModel>
{
    [SerializeField]
    private UILabel mHeaderLabel;

    [SerializeField]
    private UILabel mEstimateLabel;

    [SerializeField]
    private UILabel mTimerLabel;

    [SerializeField]
    private UILabel mRerandomCostLabel;

    [SerializeField]
    private UILabel mButtonLabel;

    [SerializeField]
    private UIButton mRerandomButton;

    [SerializeField]
    private UIButton mStartButton;

    [SerializeField]
    private UIButton mCloseButton;

    [SerializeField]
    private UITexture mNpcPanel;

    [SerializeField]
    private Layout mSelectDragonElements;

    [SerializeField]
    private Layout mRewardGroup;

    [SerializeField]
    private RandomRewardDrumMediator mRandomRewardGroup;
    private List<DialogDragonTaskElementMediator> dragonSlots = new List<DialogDragonTaskElementMediator>();
    private List<RewardElementMediator> rewardItems = new List<RewardElementMediator>();

    private int NeedCloseByStateId
    {
        get
        {
            return ViewModel.ObstacleStateIdChanged;
        }
        set
        {
            // A zero value, such as the first bound value before any change, leaves the dialog
            // open.
            if (value != 0)
            {
                base.Close();
            }
        }
    }

    public override void OnCreate()
    {
    }

    protected override void PrepareBindings()
    {
        Bind(() => NeedCloseByStateId, (DialogDragonTaskViewModel vm) => vm.ObstacleStateIdChanged);
    }

    protected override void OnDispose()
    {
        // Unsubscribes before the view model is disposed, so later reward changes cannot reach a
        // destroyed layout.
        ViewModel.RewardGroupData.ConstRewardChanged -= RedrawConstRewardElements;
        ViewModel.Dispose();
        base.OnDispose();
        // The slot and reward elements were created under this dialog's layouts in code, so they
        // are destroyed here one by one.
        foreach (DialogDragonTaskElementMediator dragonSlot in dragonSlots)
        {
            NGUITools.Destroy(dragonSlot.gameObject);
        }
        foreach (RewardElementMediator rewardItem in rewardItems)
        {
            NGUITools.Destroy(rewardItem.gameObject);
        }
        dragonSlots.Clear();
        rewardItems.Clear();
        GuiManager.I.Dialog.CloseAll();
    }

    public void Init(DragonQuestObstacleMapObjectModel dragonQuestObstacle)
    {
        ViewModel.Init(dragonQuestObstacle);
        Events.Map(mCloseButton.onClick, Close);
        Events.Map(mStartButton.onClick, OnStartButtonClick);
        Events.Map(mRerandomButton.onClick, OnRefreshRewardButtonClick);
        foreach (IDragonSlotData dragonSlot in ViewModel.DragonSlots)
        {
            AddDragonElement(dragonSlot);
        }
        RedrawLabels();
        LoadNpcIcon();
        // The reroll button is passed to the drum as well as mapped to OnRefreshRewardButtonClick
        // above.
        mRandomRewardGroup.Init(ViewModel.RewardGroupData, mRerandomButton, ViewModel.GetCurrentReward());
        ViewModel.RewardGroupData.ConstRewardChanged += RedrawConstRewardElements;
        // Draws the constant rewards once now, since the subscription only reacts to later
        // changes.
        RedrawConstRewardElements();
        UpdateStartButton();
    }

    private void AddDragonElement(IDragonSlotData dragonSlot)
    {
        GameObject prefab = Use<IResourceStorage>().Get<GameObject>("DialogDragonTaskElement");
        GameObject item = NGUITools.AddChild(mSelectDragonElements.gameObject, prefab);
        DialogDragonTaskElementMediator taskElement = item.GetComponent<DialogDragonTaskElementMediator>();
        taskElement.Init(dragonSlot);
        // The delegate captures this slot, so each element opens selection for its own slot id.
        taskElement.ListenSelectButton(Events, delegate
        {
            OnSelectButtonClick(dragonSlot);
        });
        mSelectDragonElements.AddLast(item.transform);
        dragonSlots.Add(taskElement);
        // Any change in a slot rechecks whether clearing can start.
        dragonSlot.Changed += UpdateStartButton;
    }

    private void OnSelectButtonClick(IDragonSlotData dragonSlot)
    {
        DragonSelectionFilter itemsFilter = DragonSelectionFilter.From(ViewModel.GetDragonFilter(dragonSlot.Id));
        // AddFront shows the selection dialog in front of this one without closing it.
        DialogDragonSelectionMediator dialogDragonSelectionMediator = GuiManager.I.ShowDialog<DialogDragonSelectionMediator>(null, null, ShowMethod.AddFront);
        // Passes the slot's substitution cost and the ids already chosen for other slots along
        // with the filter.
        dialogDragonSelectionMediator.Init(ViewModel.ObstacleName, Locale.Get("choose_dragon_for_cleaning"), itemsFilter, false, "dragon_obstacle", dragonSlot.SubstitutionCost, ViewModel.GetSelectedDragonIds(), DragonElementSortingHelper.QuestChestDragonSort);
        dialogDragonSelectionMediator.DragonBought += delegate(DialogDragonSelectionMediator dialog, CostDefinition cost)
        {
            // Buying and choosing both go through the slot id, and the view model then updates the
            // slot.
            ViewModel.BuyObstacleDragon(dragonSlot.Id);
        };
        dialogDragonSelectionMediator.OnSelected += delegate(DialogDragonSelectionMediator dialog)
        {
            ViewModel.SetDragonSlot(dragonSlot.Id, dialog.SelectedItem);
        };
    }

    private void RedrawConstRewardElements()
    {
        rewardItems.ForEach(delegate(RewardElementMediator item)
        {
            // Each old element leaves the layout before it is destroyed, so the layout holds no
            // destroyed transforms.
            mRewardGroup.Remove(item.transform);
            NGUITools.Destroy(item.gameObject);
        });
        rewardItems.Clear();
        RecievedRewardsData constReward = ViewModel.RewardGroupData.ConstReward;
        foreach (RecievedReward reward in constReward.Rewards)
        {
            rewardItems.Add(CreateRewardElement(reward));
        }
        // Positions the newly added elements again after the rebuild.
        mRewardGroup.ResetElements();
    }

    private RewardElementMediator CreateRewardElement(RecievedReward item)
    {
        GameObject prefab = Use<IResourceStorage>().Get<GameObject>("RewardElement");
        RewardElementMediator rewardElement = NGUITools.AddChild(mRewardGroup.gameObject, prefab).GetComponent<RewardElementMediator>();
        rewardElement.Init(item);
        return rewardElement;
    }

    private void RedrawLabels()
    {
        mEstimateLabel.text = Locale.Get("dragon_quest_subtitle");
        mButtonLabel.text = Locale.Get("start");
        mHeaderLabel.text = ViewModel.ObstacleName;
        mRerandomCostLabel.text = ToolHelper.StringifyValue(ViewModel.RewardRefreshCost, null);
        UpdateTimeLabel();
    }

    public override ViewType ViewType => ViewType.Dialog;

    public void Update()
    {
        base.Update();
        // Runs every frame so the quest timer text stays current.
        UpdateTimeLabel();
    }

    private void UpdateTimeLabel()
    {
        string questElapsedTimeText = ViewModel.QuestElapsedTimeText;
        // Assigns the label only when the text differs, so unchanged frames leave it alone.
        if (questElapsedTimeText != mTimerLabel.text)
        {
            mTimerLabel.text = questElapsedTimeText;
        }
    }

    private void LoadNpcIcon()
    {
        base.Use<IResourceStorage>().Get<Texture>(ViewModel.NpcIconId, this, delegate (Texture texture)
        {
            // The texture loads asynchronously, and the dialog may have been disposed by the time
            // it arrives.
            if (!base.IsDisposed)
            {
                mNpcPanel.mainTexture = texture;
                // The NPC panel becomes visible only after its texture is assigned.
                NGUITools.SetActive(mNpcPanel.gameObject, state: true);
            }
        });
    }

    public void OnInfoButtonClick()
    {
        GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this).Init("helper_elements_chest_description", ViewModel.ObstacleName);
    }

    private void OnRefreshRewardButtonClick()
    {
        // Checked in order: lacking currency opens the not-enough-resource dialog, otherwise a
        // confirmation may be required, otherwise the reward rerolls at once.
        if (!ViewModel.CanRefreshRandomReward)
        {
            ShowCantRefreshRewardDialog();
            return;
        }
        if (ViewModel.NeedConfirmRefreshingRandomReward)
        {
            ShowConfirmRefreshDialog();
            return;
        }
        ViewModel.ChooseNextReward();
    }

    private void ShowCantRefreshRewardDialog()
    {
        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        dialog.InitNotEnoughResource(ViewModel.RefreshRandomRewardCurrency);
        dialog.OnConfirm += delegate
        {
            // Confirming closes this dialog before opening the market on the Treasures category
            // with the Reals filter.
            Close();
            GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals);
        };
    }

    private void ShowConfirmRefreshDialog()
    {
        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        dialog.InitYesNo(Locale.Get("rerandom_reward_title"), Locale.Get("rerandom_reward_text_1"), Locale.Get("rerandom_reward_text_2"), ViewModel.RewardRefreshCost, DialogYesNoMediator.CostType.RealBalance, Locale.Get("confirmation_ask_description"), true);
        dialog.OnConfirm += delegate(bool dontAsk)
        {
            // Stores the "don't ask" choice, which may change NeedConfirmRefreshingRandomReward
            // for later rerolls.
            PlayerPreferences.BuyConfirmation = dontAsk;
            ViewModel.ChooseNextReward();
        };
    }

    private void UpdateStartButton()
    {
        NGUIHelper.ButtonEnable(mStartButton, ViewModel.CanCleanObstacle);
    }

    private void OnStartButtonClick()
    {
        // Does not close the dialog; closing happens only through the NeedCloseByStateId binding.
        ViewModel.CleanObstacle();
    }
}
