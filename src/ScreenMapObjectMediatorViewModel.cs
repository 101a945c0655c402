/*
 * Runs the screen shown for a selected map object. Init binds it to a map object view and fills
 * the name label. It wires each button that is present to a click handler, subscribes to the
 * model's upgrade-complete and state-change events, selects the view and registers the buttons for
 * the tutorial. Button visibility is recalculated through UpdateElements, which is empty here and
 * is where overrides call the Check*Button methods and Redraw. ReleaseOldEvents undoes Init's
 * subscriptions and selection, and Init calls it first when it is bound again while a model is
 * still held. Update drives the speed-up button's progress every frame from either the upgrade
 * timer or the active process timer.
 */
using Assets.Scripts.GameData.Definitions;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ScreenMapObjectMediatorViewModel<T> :
    ViewBaseForViewModel<T>, IScreenMapObject, INotifiable
    where T : MovableViewModel
{
    #region Constants
    /// <summary>
    /// Ids under which Init registers the matching buttons as tutorial objects, so tutorial steps
    /// can look them up by name.
    /// </summary>
    private const string SPEED_UP_BUTTON_ID = "SpeedUpButton";
    private const string MOVE_BUTTON_ID = "MoveButton";
    private const string UPGRADE_BUTTON_ID = "UpgradeButton";
    private const string INFO_BUTTON_ID = "InfoButton";
    private const string SELL_BUTTON_ID = "SellButton";
    #endregion


    #region Inspector Variables
    [SerializeField]
    protected Layout mLayout;

    [SerializeField]
    protected UILabel mNameLabel;

    [SerializeField]
    protected LabeledButton mCloneButton;

	[SerializeField]
	protected LabeledButton mInfoButton;

	[SerializeField]
	protected LabeledButton mUpgradeButton;

	[SerializeField]
	protected LabeledButton mMoveButton;

    [SerializeField]
    protected LabeledButton mSellButton;

    [SerializeField]
    protected ProgressButton mSpeedUpButton;
    #endregion


    #region Non-Inspector Variables
    /// <summary>
    /// Filled by InitButton with every button that is a ProgressButton, and iterated by Redraw;
    /// Init recreates it on each binding so buttons from an earlier binding are not kept.
    /// </summary>
    private List<ProgressButton> progressButtons;

    protected IMapObjectView mView;
	protected IMapObjectModel mMapObjectModel;
	/// <summary>
	/// Model whose process timing drives speed-up and HaveActiveProcess; Init points it at the same
	/// object as mMapObjectModel.
	/// </summary>
	protected IObjectModel mProcessingModel;

	protected SpeedUpHelper speedupHelper;
    #endregion


    #region Unity
    public virtual void Init(IMapObjectView mapObjectView)
    {
        // A disposed mediator ignores new bindings.
        if (IsDisposed)
        {
            return;
        }

        ViewModel.SelectResult = SelecectedMapObjectResult.None;
        ProcessingLocaleKey = "speed_up_building";
        
        // On rebinding, the previous model's handlers are removed and its view deselected before
        // the fields below are overwritten; without this the old model would keep calling
        // OnComplete and OnStateChanged on this screen.
        if ( mMapObjectModel != null || mProcessingModel != null )
        {
            ReleaseOldEvents();
        }

        mView = mapObjectView;
		mMapObjectModel = mapObjectView.Model;
        mProcessingModel = mMapObjectModel;

        ObjectDefinition def = mMapObjectModel.Definition;

        mNameLabel.text = def.Name;

        // Must exist before the InitButton calls, because InitButton appends progress buttons to
        // it.
        progressButtons = new List<ProgressButton>();

        // InitButton returns early for a null button, so any of these buttons may be absent from
        // the prefab.
        InitButton(mCloneButton, "clone_button", OnCloneClick);
        InitButton(mInfoButton, "info_button", OnInfoClick);
		InitButton(mUpgradeButton, "upgrade_button", OnUpgradeClick);
		InitButton(mMoveButton, "move_button", OnMoveClick);
        InitButton(mSellButton, "sell_button", OnSellClick);
        InitButton(mSpeedUpButton, "speed_up_button", OnSpeedUpClick);
        
        //subscribe to complete
        mMapObjectModel.OnUpgradeComplete += OnComplete;
        mMapObjectModel.OnStateIdChanged += OnStateChanged;

        // Highlights the bound view's clickable and shows its timer.
        Select();



        if (mSpeedUpButton != null)
        {
            RegisterTutorialObject(SPEED_UP_BUTTON_ID, mSpeedUpButton.gameObject);
        }

        if (mInfoButton != null)
        {
            RegisterTutorialObject(INFO_BUTTON_ID, mInfoButton.gameObject);
        }

        if (mMoveButton != null)
        {
            RegisterTutorialObject(MOVE_BUTTON_ID, mMoveButton.gameObject);
        }

        if (mUpgradeButton != null)
        {
            RegisterTutorialObject(UPGRADE_BUTTON_ID, mUpgradeButton.gameObject);
        }

        if (mSellButton != null)
        {
            RegisterTutorialObject(SELL_BUTTON_ID, mSellButton.gameObject);
        }

        // Registers for ITimeRangedEventListener notifications, which arrive in Notify and refresh
        // the clone button; ReleaseOldEvents removes the observer again.
        NotificationCenter.DefaultCenter.AddObserver(this, typeof(ITimeRangedEventListener));

        UpdateCloneButtonState();

        ViewModel.InitMapView(mView);
    }

    /// <summary>
    /// Shows the clone button only when the definitions report the object's type as buyable, then
    /// repositions the layout because toggling a child changes the spacing of the others.
    /// </summary>
    private void UpdateCloneButtonState()
    {
        if (mCloneButton != null)
        {
            mCloneButton.gameObject.SetActive(this.DataCenter.Definitions.IsBuyable(mView.Model.TypeId));
        }
        mLayout.Reposition();
    }

    protected void OnSpeedUpClick()
    {
        TutorialLogger.Instance.LogEvent(TutorialLogger.GetEventId("speed_up_{0}", mMapObjectModel));
        Debug.Log("SCR MAP OBJ MED: speed up!");

        ExecuteSpeedUp();
    }

    /// <summary>
    /// Refreshes the buttons first, then does nothing unless the map object can speed up its state.
    /// A running upgrade takes priority: it is sped up with the upgrade key, otherwise the active
    /// process model is sped up with ProcessingLocaleKey.
    /// </summary>
    protected virtual void ExecuteSpeedUp(bool forceConfirm = false)
    {
        UpdateElements();

        if (!mMapObjectModel.CanSpeedUpState())
            return;
        
        if (mMapObjectModel.IsUpgrading())
            StartSpeedup(mMapObjectModel, "speed_up_upgrade", forceConfirm);
        else if (HaveActiveProcess)
            StartSpeedup(mProcessingModel, ProcessingLocaleKey, forceConfirm);
    }
    
    /// <summary>
    /// Locale key used when speeding up a process rather than an upgrade; Init sets it to
    /// "speed_up_building".
    /// </summary>
    protected string ProcessingLocaleKey { get; set; }

    /// <summary>
    /// OnSpeedUpComplete is passed as the callback, so a finished speed-up buys the next state and
    /// returns to the main screen.
    /// </summary>
    protected void StartSpeedup(IObjectModel mModel, string localeKey, bool forceConfirm = false)
    {
        SpeedUpHelper.Start(localeKey, mModel, DataCenter.PlayerModel, OnSpeedUpComplete, this, forceConfirm);
    }
    #endregion


    #region Public Methods
    public int ItemId
    {
        get { return mMapObjectModel.ItemId; }
    }


    /// <summary>
    /// Some map object (i.e. Egg) have no predefined default action to make. So CanMakeAction() returns false.
    /// 
    /// In this case DefaultActionTool.OnClickUp() won't call MakeDefaultAction().
    /// </summary>
    protected virtual bool CanMakeAction()
    {
        return false;
    }

    /// <summary>
    /// With the base CanMakeAction returning false, this does nothing unless an override enables
    /// it.
    /// </summary>
    public void MakeDefaultAction()
    {
        if (CanMakeAction())
        {
            MakeAction();
        }
    }

    /// <summary>
    /// Reference comparison: true only for the exact view passed to Init.
    /// </summary>
    public bool IsOwnerOfView(IMapObjectView view)
    {
        return view == mView;
    }
    #endregion


    #region Protected Methods
    protected virtual void MakeAction()
    {
    }

    /// <summary>
    /// Does nothing while no view is bound.
    /// </summary>
    protected void Select()
    {
        IMapObjectView view = mView;

        if (view == null)
        {
            return;
        }

        Clickable clickable = view.Clickable;

        if (clickable != null)
        {
            clickable.Select();
        }

        SetTimerVisible(true);
    }

    protected void Deselect()
    {
        IMapObjectView view = mView;

        if (view == null)
        {
            return;
        }

        Clickable clickable = view.Clickable;

        if (clickable != null)
        {
            clickable.Deselect();
        }

        SetTimerVisible(false);
    }
    
	protected void SetTimerVisible(bool state)
	{
        IMapObjectView view = mView;

        if (view == null)
        {
            return;
        }

        view.SetTimerVisible(state);
    }
    
	public virtual void ReInit()
	{
		DebugLogs.D.LogError("Common", "reinit");
	}

    /// <summary>
    /// Sets the localized label and maps the click handler. A button that is also a ProgressButton
    /// is tracked so Redraw can refresh its progress sprites.
    /// </summary>
    protected virtual void InitButton(LabeledButton button, string labelKey, EventDelegate.Callback clickHandler)
    {
        if (button == null)
        {
            return;
        }

        button.Label.text = Locale.Instance.GetString(labelKey);
        Events.Map(button.Button.onClick, clickHandler);

        ProgressButton progressButton = button as ProgressButton;

        if (progressButton)
        {
            progressButtons.Add(progressButton);
        }
    }

	protected virtual void UpdateElements()
    {
	}

    /// <summary>
    /// The price is read before BuyNextState is issued, so the logged amount is the value taken
    /// before the purchase command. Afterwards the tool target is cleared and the main screen is
    /// shown, which leaves this screen.
    /// </summary>
    private void OnSpeedUpComplete(ISpeedUpCompatible speedUpComparable)
    {
        IObjectModel objectModel = speedUpComparable as IObjectModel;
        int speedUpPrice = objectModel.BuyNextStateCost;

        SharedLogicCommands.BuyNextState(objectModel.ItemId, objectModel.StateId, objectModel.TypeId);
        SpeedUpLogging(speedUpPrice, objectModel.TypeId);
        this.ToolManager.ResetTarget();
        GuiManager.I.Screen.ShowMainScreen();
    }

	protected virtual void SpeedUpLogging(int speedUpPrice, string typeId)
	{
        UserEventLog.LogEvent(UserEventType.speed_up, speedUpPrice, "real_balance", typeId);
	}

    /// <summary>
    /// The name label is reloaded from the event's model because a finished upgrade can change the
    /// definition's name.
    /// </summary>
    protected virtual void OnComplete(MapObjectModelEvent e)
    {
        mNameLabel.text = e.Model.DefinitionBase.Name;
        UpdateElements();
    }

    /// <summary>
    /// On any state change the buttons are recalculated and an open yes/no dialog is closed, so a
    /// prompt opened for the old state does not stay on screen.
    /// </summary>
    protected virtual void OnStateChanged(ObjectModelEvent e)
    {
        UpdateElements();
        DialogYesNoMediator dialog = GuiManager.I.Dialog.Find<DialogYesNoMediator>();

        if (dialog != null)
        {
            GuiManager.I.Dialog.CloseDialog(dialog);
        }
    }

    protected virtual void CheckSellButton()
    {
        NGUITools.SetActive(mSellButton.gameObject, CanSell());
    }

    protected virtual void CheckUpgradeButton()
    {
        if (mUpgradeButton == null)
        {
            return;
        }

        // Shown only when the definition is upgradable and the market controller allows the
        // upgrade for this model.
        bool isActive = mMapObjectModel.Definition.Upgradable && MarketController.I.CanUpgrade(mMapObjectModel);
        NGUITools.SetActive(mUpgradeButton.gameObject, isActive);
    }

    protected virtual void CheckSpeedUpButton()
    {
        if (mSpeedUpButton == null)
        {
            return;
        }

        // Visible when either the map object or the processing model can speed up; with the
        // default binding both refer to the same object.
        NGUITools.SetActive(mSpeedUpButton.gameObject, mMapObjectModel.CanSpeedUpState() || mProcessingModel.CanSpeedUpState());
    }

    /// <summary>
    /// Repositions the layout, then hides progress on every tracked button in one pass before
    /// updating their sprites in a second pass.
    /// </summary>
    protected virtual void Redraw()
    {
        mLayout.Reposition();

        foreach (ProgressButton button in progressButtons)
        {
            button.HideProgress();
        }

        foreach (ProgressButton button in progressButtons)
        {
            button.UpdateProgressSprites();
        }
    }

    /// <summary>
    /// Stores the object's type id as the buy tool's target before starting the purchase of that
    /// type.
    /// </summary>
    protected virtual void OnCloneClick()
    {
        ViewModel.SelectResult = SelecectedMapObjectResult.Clone;
        this.ToolManager.GetTool<BuyTool>("buy").TargetTypeId = mMapObjectModel.TypeId;
        MarketController.I.BuyItem(mMapObjectModel.TypeId);
    }

    protected virtual void OnInfoClick()
    {
        ViewModel.SelectResult = SelecectedMapObjectResult.Info;
        // The info dialog receives OnUpgradeClick, so upgrading from the dialog takes the same
        // path as the upgrade button.
        GuiManager.I.ShowDialog<DialogMapObjectInfoMediator>(this).Init(mMapObjectModel, OnUpgradeClick);
    }

    protected virtual void OnUpgradeClick()
    {
        ViewModel.SelectResult = SelecectedMapObjectResult.Upgrade;
        // UpdateElements is handed to the market controller as the callback for refreshing the
        // buttons.
        MarketController.I.InitUpgrade(mMapObjectModel, UpdateElements);
    }

    protected virtual void OnMoveClick()
    {
        ViewModel.SelectResult = SelecectedMapObjectResult.Move;

        // Confirm, cancel and rotate are always offered; TO_ARCHIPELAGO is added only when a
        // transfer is started below.
        ToolButton buttonsMask = ToolButton.CONFIRM | ToolButton.CANCEL | ToolButton.ROTATE;

        // Types missing from IMMOVABLE_BUILDING_TYPES start a transfer with no target archipelago.
        // Immovable types start one only when the view model requires the building to move, and
        // then to MigrationTargetArchipelago; otherwise the move tool opens without a transfer.
        if (!Constants.IMMOVABLE_BUILDING_TYPES.Contains(mView.Model.Definition.GetType()))
        {
            BeginTransfer();
            buttonsMask |= ToolButton.TO_ARCHIPELAGO;
        }
        else if (ViewModel.NeedToMoveBuilding)
        {
            BeginTransfer(ViewModel.MigrationTargetArchipelago);
            buttonsMask |= ToolButton.TO_ARCHIPELAGO;
        }

        ToolManager.SwitchTool("move");
        ToolManager.SetTarget(mView);
        this.Use<IGuiManager>()
            .ShowScreen<ScreenPlaceMapObjectMediator>(false)
            .Init(buttonsMask, mView.Model.Definition);
    }

    private void BeginTransfer(string toArchipelagoId = null)
    {
        ViewModel.PutObject(mView.Model as IMovableObject, toArchipelagoId);
    }

    protected virtual void OnSellClick()
    {
        ViewModel.SelectResult = SelecectedMapObjectResult.Sell;

        string title = Locale.Instance.GetString("sell_map_object_title");
        MapObjectDefinition def = mMapObjectModel.Definition;

        // Unsellable or blocked objects only get an OK dialog with the localized BlockedMessage
        // formatted with the object's name; the sell tool is not activated.
        if (!def.Sellable || mMapObjectModel.IsBlocked)
        {
            string message = string.Format(Locale.Instance.GetString(mMapObjectModel.BlockedMessage), def.Name);
            DialogYesNoMediator dialogOK = GuiManager.I.ShowDialog<DialogYesNoMediator>(this);
            dialogOK.InitOK(title, message);
            return;
        }

        // The sell tool targets the view before the dialog opens. Yes leads to OnSellConfirm,
        // which confirms the tool and closes the screen, and No leads to CancelTool; both paths
        // switch back to the click tool.
        ToolManager.SwitchTool("sell");
        ToolManager.SetTarget(mView);

        GameCurrency sellCurrency = def.SellCost.Cost;
        string message1 = string.Format(Locale.Instance.GetString("sell_map_object_1"), def.Name);
        string message2 = Locale.Instance.GetString("sell_map_object_2");

        DialogYesNoMediator dialog = MarketController.CreateYesNoDialog(OnSellConfirm, CancelTool, false);
        dialog.InitYesNo(title, message1, message2, sellCurrency, null, false);

        // Shows a warning when selling this type would lose any tokens, i.e. the reported count is
        // above zero.
        bool losingTokensOnSell =
            SharedLogicQuery.Instance.Tokens.GetTokensLostOnSellMapItem(def.TypeId) > 0;
        if (losingTokensOnSell)
        {
            dialog.ShowTokenSign(false);
            dialog.ShowWarningText(Locale.Get("tokens_lost_after_sale"));
        }
    }

    private void OnSellConfirm()
    {
        ConfirmTool();
        Close();
    }

    protected bool IsBeingBuilt()
    {
        // State id 0 is treated as the object still being built.
        return mMapObjectModel.StateId == 0;
    }

    protected virtual bool CanSell()
    {
        // Selling needs a sellable definition, no running process, no running upgrade and a
        // finished build.
        return mMapObjectModel.Definition.Sellable && !HaveActiveProcess && !mMapObjectModel.IsUpgrading() && !IsBeingBuilt();
    }

    protected bool HaveActiveProcess
    {
        get { return mProcessingModel != null && mProcessingModel.IsProcessing(); }
    }

    public override ViewType ViewType
    {
        get { return ViewType.Screen; }
    }

    /// <summary>
    /// Returns early when no model is bound or the speed-up button is missing or inactive in the
    /// hierarchy. An upgrade uses the first upgrade state's duration, falling back to int.MaxValue
    /// when it is null so the bar stays near empty. A process uses its expiry minus its start time.
    /// </summary>
    public virtual void Update()
    {
        if (mMapObjectModel == null)
        {
            return;
        }

        if (mSpeedUpButton == null || !mSpeedUpButton.gameObject.activeInHierarchy)
        { 
            return;
        }

        if (mMapObjectModel.IsUpgrading())
        {
            long timeLeft = (long)(mMapObjectModel.UpgradeExpiresDate - TimeProvider.Instance.GetTime());

            UpdateSpeedUpProgress(timeLeft, mMapObjectModel.Definition.UpgradeTypeDef.States[0].Duration ?? int.MaxValue);
        }

        else if (HaveActiveProcess)
        {
            long timeLeft = (long)(mProcessingModel.StateExpiresDate - TimeProvider.Instance.GetTime());

            UpdateSpeedUpProgress(timeLeft, mProcessingModel.StateExpiresDate - mProcessingModel.StateStartDate );
        }
    }

    /// <summary>
    /// Negative remaining time is clamped to zero so the bar never exceeds full. Example: duration
    /// 1000 and 250 left give progress 1 - 0.25 = 0.75.
    /// </summary>
    protected virtual void UpdateSpeedUpProgress(long timeLeft, long duration)
    {
        if (timeLeft < 0L)
        {
            timeLeft = 0L;
        }

        mSpeedUpButton.ProgressValue = 1.0f - (float)timeLeft / (float)duration;
        mSpeedUpButton.ProgressText = ToolHelper.StringifyTime(timeLeft, ToolHelper.SHORT_TIME_SCHEMA, 2);
    }

    /// <summary>
    /// Both confirm and cancel end by switching back to the click tool.
    /// </summary>
    protected virtual void ConfirmTool()
    {
        this.ToolManager.ConfirmTool();
        this.ToolManager.SwitchTool("click");
    }

    protected virtual void CancelTool()
    {
        ToolManager.CancelTool();
        ToolManager.SwitchTool("click");
    }

    /// <summary>
    /// Deselects the view, marks the result as Close, detaches model handlers and the notification
    /// observer, then lets the base release its own events.
    /// </summary>
    protected override void ReleaseOldEvents()
    {
        Deselect();

        ViewModel.SelectResult = SelecectedMapObjectResult.Close;

        if (mMapObjectModel != null)
        {
            mMapObjectModel.OnUpgradeComplete -= OnComplete;
            mMapObjectModel.OnStateIdChanged -= OnStateChanged;
        }

        NotificationCenter.DefaultCenter.RemoveObserver(this, typeof(ITimeRangedEventListener));

        base.ReleaseOldEvents();
    }


    /// <summary>
    /// The notification's content is ignored; any notification only refreshes the clone button.
    /// </summary>
    public void Notify(NotificationCenter.Notification notification)
    {
        UpdateCloneButtonState();
    }

    #endregion


    /// <summary>
    /// Highlights only the first component of type TComp under the current screen that matches the
    /// predicate; nothing happens when none matches.
    /// </summary>
    public void Highlight<TComp>(System.Func<TComp, bool> predicate) where TComp : MonoBehaviour
    {
        TComp[] comps = GuiManager.I.Screen.Current.GetComponentsInChildren<TComp>();

        foreach(TComp comp in comps.Where(predicate))
        {
            NGUIHelper.Highlight(comp.gameObject);
            break;
        }
    }
}
