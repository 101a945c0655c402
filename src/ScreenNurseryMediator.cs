/*
 * Extends the map object screen for a nursery with one egg button per dragon id held by the
 * nursery model. The egg buttons are inserted into the layout before the info button. Init runs
 * the base binding, adds the buy-egg button, builds the eggs through ReInit and subscribes to
 * nursery events; OnDragonsIdChange rebuilds all eggs. Clicking an egg opens a hatch dialog once
 * it is complete, and otherwise offers a paid speed-up. ReleaseOldEvents detaches these handlers
 * and destroys the egg buttons before the base cleanup runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(ScreenNurseryMediator), "ScreenNursery")]
public class ScreenNurseryMediator : ScreenMapObjectMediator
{
    [SerializeField]
    private LabeledButton mBuyEggButton;

    [SerializeField]
    private GameObject mEggButtonPrefab;

    private readonly string BUTTON_BUY_EGG = "BuyEggButton";
    private readonly string BUTTON_EGG_ID_TEMPLATE = "EggButton_{0}";
    private readonly string BUTTON_EGG_BACK_ID_TEMPLATE = "EggButtonBack_{0}";

    private List<EggButtonMediator> _eggElements;

    private NurseryMapObjectModel Model { get { return mMapObjectModel as NurseryMapObjectModel; } }
    private NurseryDefinition Def { get { return mMapObjectModel.Definition as NurseryDefinition; } }
    public DialogResult Result { get; private set; }

    public override void Init(IMapObjectView mapObjectView)
    {
        // Rebinding to the view already shown is skipped, so the egg buttons are not torn down and
        // rebuilt.
        if (mapObjectView == mView)
        {
            return;
        }
        base.Init(mapObjectView);
        InitButton(mBuyEggButton, "buy_button", OnBuyEggClick);
        RegisterTutorialObject(BUTTON_BUY_EGG, mBuyEggButton.Button.gameObject);
        // Eggs are built here because the sell check in UpdateElements reads _eggElements, which
        // must not be null.
        ReInit();

        Model.OnUpgradeComplete += OnNurseryUpgradeComplete;
        Model.OnStateIdChanged += OnNurseryStateChangedHandler;

        Model.OnDragonsIdChange += ReInit;
    }

    public override void ReInit()
    {
        ClearEggElements();
        InitEggElements();
    }

    /// <summary>
    /// Builds the eggs on Unity start only when a model is bound and Init has not already built
    /// them.
    /// </summary>
    private void Start()
    {
        if (Model == null)
        {
            return;
        }
        if (_eggElements == null)
        {
            ReInit();
        }
    }

    /// <summary>
    /// One button per dragon id, in the model's order, followed by a refresh, since sell visibility
    /// depends on the egg count.
    /// </summary>
    private void InitEggElements()
    {
        _eggElements = new List<EggButtonMediator>();
        foreach (int id in Model.DragonsId)
        {
            AddEgg(id);
        }
        UpdateElements();
    }

    private void ClearEggElements()
    {
        if (_eggElements == null)
        {
            return;
        }
        // Walks backwards because DropEggButton removes each entry from the list; setting the list
        // to null afterwards lets Start know the eggs need rebuilding.
        int count = _eggElements.Count;
        while (count-- > 0)
        {
            DropEggButton(_eggElements[count], true);
        }
        _eggElements = null;
    }

    private void OnNurseryUpgradeComplete(MapObjectModelEvent e)
    {
        UpdateElements();
    }

    private void OnNurseryStateChangedHandler(ObjectModelEvent e)
    {
        UpdateElements();
    }

    /// <summary>
    /// Each egg is inserted at the info button's current index, so successive eggs stack before the
    /// info button in id order. Both the egg and its background are registered as tutorial objects,
    /// with ids formed from the dragon's type id.
    /// </summary>
    private void AddEgg(int dragonId)
    {
        DragonObjectModel dragon = DataCenter.ModelsPool.GetObjectModel(dragonId) as DragonObjectModel;
        GameObject eggButtonGo = NGUITools.AddChild(mLayout.gameObject, mEggButtonPrefab);
        mLayout.Insert(mLayout.IndexOf(mInfoButton.transform), eggButtonGo.transform);
        EggButtonMediator eggButton = eggButtonGo.GetComponent<EggButtonMediator>();
        eggButton.Init(dragon);
        eggButton.OnClick += OnEggButtonClick;

        _eggElements.Add(eggButton);

        RegisterTutorialObject(string.Format(BUTTON_EGG_BACK_ID_TEMPLATE, dragon.Definition.TypeId), eggButton.Background);
        RegisterTutorialObject(string.Format(BUTTON_EGG_ID_TEMPLATE, dragon.Definition.TypeId), eggButtonGo);
    }

    private void DropEggButton(EggButtonMediator eggButton, bool repositionButtons = false)
    {
        _eggElements.Remove(eggButton);
        mLayout.Remove(eggButton.transform);
        eggButton.OnClick -= OnEggButtonClick;
        NGUITools.Destroy(eggButton.gameObject);
        if (repositionButtons)
        {
            mLayout.Reposition();
        }
    }

    /// <summary>
    /// Nothing happens when the dragon has no view, and a loading notice is shown while the view is
    /// not initialized.
    /// </summary>
    private void OnEggButtonClick(EggButtonMediator eggButton)
    {
        Result = DialogResult.Selected;
        DragonObjectModel dragon = eggButton.Dragon;

        TutorialLogger.Instance.LogEvent(TutorialLogger.GetEventId("click_egg_button_{0}", dragon));

        IObjectView view = this.MapView.GetView(dragon.ItemId);

        if (view == null)
        {
            return;
        }

        if (!view.Initialized)
        {
            GuiManager.I.ShowDialog<DialogYesNoMediator>(this).InitOK(Locale.Instance.GetString("loading_0"),
                                                                        Locale.Instance.GetString("loading_in_progress"));
            return;
        }

        if (eggButton.Completed)
        {
            GuiManager.I.ShowDialog<DialogHatchActionMediator>(this).Init(dragon);
        }

        else
        {
            // The expiry minus the current time is divided by 1000 to get seconds, and a negative
            // result becomes zero.
            TimeSpan remainTime = TimeSpan.FromSeconds((dragon.StateExpiresDate - TimeProvider.Instance.GetTime()) / 1000d);
            if (remainTime.TotalSeconds < 0)
                remainTime = new TimeSpan();

            // One unit per started hour: 90 minutes left gives 1.5 and a cost of 2, while no time
            // left costs 0.
            int speedUpCost = Mathf.CeilToInt((float)remainTime.TotalHours);

            // With confirmation enabled, a dialog shows the cost, and its message is regenerated
            // from the dragon's remaining time while a watcher tracks the countdown; otherwise the
            // purchase runs immediately.
            if (PlayerPreferences.BuyConfirmation)
            {
                //Show speed up dialog with option "don't  ask me again"
                string itemTitle = Locale.Instance.GetString("speed_up_title");
                string itemDescription = string.Format(Locale.Instance.GetString("speed_up_hatch"), ToolHelper.StringifyTime(remainTime.TotalMilliseconds, ToolHelper.DIALOG_TIME_SCHEMA));
                string itemDescription2 = string.Format(Locale.Instance.GetString("speed_up_cost"));
                DialogYesNoMediator mediator = MarketController.CreateYesNoDialog(() => OnSpeedUpConfirm(dragon, speedUpCost), null, true);
                mediator.InitYesNo(itemTitle, itemDescription, itemDescription2, speedUpCost, DialogYesNoMediator.CostType.RealBalance, Locale.Instance.GetString("confirmation_ask_description"), true);
                mediator.InitDynamicMessage(itemTitle, itemDescription, () =>
                    {
                        return Locale.Instance.GetString("speed_up_hatch", ToolHelper.StringifyTime(eggButton.Dragon.TimeToNextState.TotalMilliseconds, ToolHelper.DIALOG_TIME_SCHEMA));
                    });
                
                mediator.UpdateComplexLabel();

                //add watcher
                SpeedUpWatcher.Create(remainTime, mediator);
            }

            else
            {
                OnSpeedUpConfirm(dragon, speedUpCost);
            }
        }
    }

    /// <summary>
    /// The confirmation can arrive after the screen has been disposed, so it is ignored then. The
    /// cost is wrapped as a real_balance currency: if the player can afford it the next state is
    /// bought, logged and the buttons refreshed, otherwise the not-enough-currency dialog opens.
    /// </summary>
    private void OnSpeedUpConfirm(DragonObjectModel dragon, int speedUpCost)
    {
        if (IsDisposed)
        {
            return;
        }

        var speedUpCurrency = new GameCurrency(new Dictionary<string, long> { { "real_balance", speedUpCost } });

        if (DataCenter.PlayerModel.CanBuy(speedUpCurrency))
        {
            ViewModel.BuyNextState(dragon);
            UserEventLog.LogEvent(UserEventType.speed_up, speedUpCost, "speed_up_hatch", dragon.TypeId);
            UpdateElements();
        }

        else
        {
            MarketController.I.ShowNotEnoughCurrencyDialog(speedUpCurrency);
        }
    }

    /// <summary>
    /// Button visibility is set first, then Redraw repositions the layout, and finally the timer is
    /// kept visible.
    /// </summary>
    protected override void UpdateElements()
    {
        CheckBuyEggButton();
        CheckSellButton();
        CheckUpgradeButton();
        CheckSpeedUpButton();
        Redraw();
        SetTimerVisible(true);
    }

    protected override void CheckSellButton()
    {
        // A nursery can be sold only when it holds no eggs and the base sell conditions hold.
        NGUITools.SetActive(mSellButton.gameObject, _eggElements.Count == 0 && CanSell());
    }

    private void CheckBuyEggButton()
    {
        NGUITools.SetActive(mBuyEggButton.gameObject, Model.CanPlaceEgg);
    }

    protected override void CheckSpeedUpButton()
    {
        // Unlike the base check, only the nursery's own state is considered, and only while its
        // state id is below 3.
        NGUITools.SetActive(mSpeedUpButton.gameObject, mMapObjectModel.StateId < 3 && mMapObjectModel.CanSpeedUpState());
    }
    
    public void OnBuyEggClick()
    {
        Use<IGuiManager>().ShowDialog<DialogMarketMediatorBase>()
                        .Init(MarketCategories.Dragons);
    }

    /// <summary>
    /// Called by base.Init on rebinding, so these handlers leave the old model before the base
    /// replaces it.
    /// </summary>
    protected override void ReleaseOldEvents()
    {
        Model.OnUpgradeComplete -= OnNurseryUpgradeComplete;
        Model.OnStateIdChanged -= OnNurseryStateChangedHandler;

        Model.OnDragonsIdChange -= ReInit;

        ClearEggElements();

        base.ReleaseOldEvents();
    }
}
