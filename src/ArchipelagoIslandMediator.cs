/*
 * Drives one island view on the archipelago map from an ArchipelagoIslandViewModel.
 * PrepareBindings ties each view property here to a view model property, so state changes there
 * toggle widgets, set texts, spawn or remove effects and start or stop the timer. Clicks on the
 * island or the speed-up button go through IslandClicked, which either shows a dialog or hands the
 * click to the view model. When the view model raises OnTransfer, the map object placement screen
 * opens. Enabling the object schedules a refresh one frame later.
 */
using Assets.Scripts.GameData.ViewModels;
using Garsatia.Core.Config;
using Garsatia.Gui;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

 
[PlatformSpecificView(RunPlatform.All, typeof(ArchipelagoIslandMediator), "ArchipelagIsland")]
public class ArchipelagoIslandMediator : ViewBaseForViewModel<ArchipelagoIslandViewModel>, IDisposable {

    [SerializeField]
    private UITexture mIslandSprite;   

    [SerializeField]
    private UITexture mCloud;

    [SerializeField]
    private UILabel mLevelName;

    [SerializeField]
    private UILabel mBuyLabel;

    [SerializeField]
    private UISprite mLock;

    [SerializeField]
    private FilledProgressBar mTimer;

    [SerializeField]
    private GameObject mNoPlace;

    [SerializeField]
    private UIButton mSpeedUpButton;

    [SerializeField]
    private UILabel mSpeedUpBtnLabel;

    [SerializeField]
    private ColoredButton mBuyButton;

    [SerializeField]
    private UIDeepButtonColor mIslandColor;

    /// <summary>
    /// Filled in Awake from this object; its enabled flag is what IsIslandButtonEnabled reads and
    /// writes.
    /// </summary>
    private BoxCollider mIslandCollider;

    [SerializeField]
    private GameObject mYouHereGO;

    /// <summary>
    /// Parents for effect instances; an effect counts as shown while its pivot has any child.
    /// </summary>
    public Transform SummoningEffectPivot;

    public Transform BuyEffectPivot;

    public Transform WaitClickEffectPivot;

    /// <summary>
    /// Replaces whatever the inspector assigned to mIslandColor and mIslandSprite with components
    /// on this same object; if one is absent the field becomes null, and the members that test it
    /// for null then skip it.
    /// </summary>
    public void Awake() {
        mIslandColor = gameObject.GetComponent<UIDeepButtonColor>();
        mIslandSprite = gameObject.GetComponent<UITexture>();
        mIslandCollider = gameObject.GetComponent<BoxCollider>();
    }

    public void CheckStatus() {
        ViewModel.UpdateIslandState();
    }

    public override void OnCreate() {
        base.OnCreate();       

        // The speed-up button shares the island's click path, so it passes the same lock,
        // summoning and restriction checks in IslandClicked.
        if(mSpeedUpButton != null) {
            EventDelegate.Add(mSpeedUpButton.onClick, ClickIsland);
        }

        if(mBuyButton != null) {
            EventDelegate.Add(mBuyButton.onClick, OnSummonClick);
            // Initial caption only; the BuyButtonText binding can write over it when the view
            // model supplies a value.
            mBuyButton.Text = Locale.Instance.GetString("summon");
        }

        ViewModel.OnTransfer += ViewModelOnOnTransfer;
    }

    void ViewModelOnOnTransfer(MapObjectDefinition mapObjectDefinition)
    {
        var buttonType = ToolButton.CONFIRM | ToolButton.CANCEL | ToolButton.ROTATE | ToolButton.TO_ARCHIPELAGO;
        GuiManager.I.ShowScreen<ScreenPlaceMapObjectMediator>(false).Init(buttonType, mapObjectDefinition);
    }

    public void OnSummonClick() {
        ViewModel.SummonIsland();
    }

    public void ClickIsland() {
        IslandClicked();
    }

    private void OnEnable() {
        StartCoroutine(RefreshCoroutine());
    }

    private IEnumerator RefreshCoroutine() {
        // Yields one frame so the refresh runs on the frame after enabling, not inside OnEnable;
        // move state is refreshed before island state is recomputed.
        yield return null;
        ViewModel.RefreshMoveState();
        ViewModel.UpdateIslandState();
    }
    
    protected override void PrepareBindings() {
        base.PrepareBindings();
        // Each line pairs a view property with the view model property that feeds it. Two names
        // differ: ShowTimer drives ShowTimerValueChanged, and IsAvailableInTransferMode drives
        // ShowAvailableIsland.
        Bind(() => ShowClouds,                          model => model.ShowClouds);
        Bind(() => ShowLock,                            model => model.ShowLock);
        Bind(() => UnlockIslandOnlyLevelText,           model => model.UnlockIslandOnlyLevelText);
        Bind(() => ShowLevelLabel,                      model => model.ShowLevelLabel);                
        Bind(() => ShowTimerValueChanged,               model => model.ShowTimer);
        Bind(() => ShowSummoningFx,                     model => model.ShowSummoningFx);
        Bind(() => ShowBuyFx,                           model => model.ShowBuyFx);
        Bind(() => ShowWaitClickFx,                     model => model.ShowWaitClickFx);
        Bind(() => BuyLabelText,                        model => model.BuyLabelText);
        Bind(() => ShowBuyLabel,                        model => model.ShowBuyLabel);
        Bind(() => SpeedUpButtonText,                   model => model.SpeedUpButtonText);
        Bind(() => BuyButtonText,                       model => model.BuyButtonText);
        Bind(() => ShowBuyButton,                       model => model.ShowBuyButton);
        Bind(() => YouHerePointerVisibility,            model => model.YouHerePointerVisibility);
        Bind(() => ShowAvailableIsland,                 model => model.IsAvailableInTransferMode);
        Bind(() => IsIslandButtonEnabled,               model => model.IsIslandButtonEnabled);
    }

    /// <summary>
    /// Reports false when Awake found no BoxCollider on this object.
    /// </summary>
    public bool IsIslandButtonEnabled {
        get {
            return mIslandCollider != null && mIslandCollider.enabled;
        }

        set {           
            mIslandCollider.enabled = value;
        }
    }

    public bool YouHerePointerVisibility {
        get {
            return mYouHereGO != null && mYouHereGO.activeSelf;
        }

        set {
            NGUITools.SetActive(mYouHereGO, value);
        }
    }

    /// <summary>
    /// From here through UnlockIslandOnlyLevelText, a missing widget makes the getter return false
    /// or null and the setter return without change, so a prefab lacking that widget still binds.
    /// </summary>
    public bool ShowBuyButton {        
        get {
            return mBuyButton != null && mBuyButton.gameObject.activeSelf;
        }

        set {
            if(mBuyButton != null) {
                NGUITools.SetActive(mBuyButton.gameObject, value);
            }
        }
    }

    public String BuyButtonText {

        get {
            return mBuyButton != null ? mBuyButton.Text : null;
        }

        set {
            if(mBuyButton == null) {
                return;
            }
            mBuyButton.Text = value;
        }
    }
    
    public String SpeedUpButtonText {
        get {
            return mSpeedUpBtnLabel != null ? mSpeedUpBtnLabel.text : null;
        }

        set {
            if(mSpeedUpBtnLabel == null) {
                return;
            }
            mSpeedUpBtnLabel.text = value;
        }
    }

    public bool ShowBuyLabel {
        get {
            return mBuyLabel != null && mBuyLabel.gameObject.activeSelf;
        }
        
        set {
            if(mBuyLabel == null) {
                return;
            }

            NGUITools.SetActive(mBuyLabel.gameObject, value);            
        }
    }

    public String BuyLabelText {
        get {
            return mBuyLabel != null ? mBuyLabel.text : null;
        }

        set {
            if(mBuyLabel == null) {
                return;
            }

            mBuyLabel.text = value;            
        }
    }
    
    public bool ShowLevelLabel {
        get {
            return mLevelName != null && mLevelName.gameObject.activeSelf;
        }

        set {
            if(mLevelName == null) {
                return;
            }
            
            NGUITools.SetActive(mLevelName.gameObject, value);            
        }
    }

    /// <summary>
    /// Shares mLevelName with ShowLevelLabel: this property sets its text, that one its visibility.
    /// </summary>
    public String UnlockIslandOnlyLevelText {
        get {
            return mLevelName != null ? mLevelName.text : null;
        }

        set {
            if(mLevelName == null) {
                return;
            }
            mLevelName.text = value;            
        }
    }    
            
    public bool ShowLock {
        get {
            return mLock != null && mLock.gameObject.activeSelf;
        }

        set {
            NGUITools.SetActive(mLock.gameObject, value);
        }
    }

    public bool ShowClouds {
        get {
            return mCloud != null && mCloud.gameObject.activeSelf;
        }

        set {
            if(mCloud == null) {
                return;
            }
            NGUITools.SetActive(mCloud.gameObject, value);
        }
    }

    /// <summary>
    /// Setting true spawns the prefab through CreateEffect, which does nothing if the pivot already
    /// has a child, so repeated true values never stack; setting false destroys only the first
    /// child.
    /// </summary>
    private bool ShowSummoningFx {
        get {
            return SummoningEffectPivot != null && SummoningEffectPivot.childCount > 0;
        }

        set {
            if(value) {
                // Render queue delta is 1 here and -1 for the two BuyLabelFX effects; it is passed
                // on to NGUIRenderQueueSynch.delta.
                CreateEffect("SummoningFX", SummoningEffectPivot.gameObject, 1);
            } else {
                CheckChildAndDestroy(SummoningEffectPivot);
            }
        }
    }

    private bool ShowBuyFx {
        get {
            return BuyEffectPivot != null && BuyEffectPivot.childCount > 0;
        }

        set {
            if(value) {
                CreateEffect("BuyLabelFX", BuyEffectPivot.gameObject, -1);
            } else {
                CheckChildAndDestroy(BuyEffectPivot);
            }
        }
    }

    private bool ShowWaitClickFx {
        get {
            return WaitClickEffectPivot != null && WaitClickEffectPivot.childCount > 0;
        }

        set {
            if(value) {
                CreateEffect("BuyLabelFX", WaitClickEffectPivot.gameObject, -1);
            } else {
                CheckChildAndDestroy(WaitClickEffectPivot);
            }
        }
    }

    /// <summary>
    /// Removes only child 0. Destroy takes effect at the end of the frame, so childCount stays the
    /// same until then, and a true value set later in the same frame still sees the old child and
    /// spawns nothing.
    /// </summary>
    void CheckChildAndDestroy(Transform transform) {
        if(transform.transform.childCount > 0) {
            GameObject.Destroy(transform.transform.GetChild(0).gameObject);
        }        
    }

    private bool ShowAvailableIsland {
        get {
            return mIslandColor != null && mIslandColor.enabled;
        }

        set {
            mIslandColor.enabled = value;
            // Enabling the color component selects its defaultColor, disabling it selects hover;
            // the chosen color is then copied to both the island texture and the cloud.
            var color = mIslandColor.enabled ? mIslandColor.defaultColor : mIslandColor.hover;

            if(mIslandSprite != null) {
                mIslandSprite.color = color;
            }

            if(mCloud != null) {
                mCloud.color = color;
            }
        }
    }

    /// <summary>
    /// The first matching check wins: ignore the click when CanProcessClick is false, then the
    /// locked dialog, then the already-summoning dialog, then the restriction dialog; only when
    /// none applies does the click reach ViewModel.ClickIsland.
    /// </summary>
    private void IslandClicked() {
        if(!ViewModel.CanProcessClick)
            return;
        
        if(ViewModel.NeedShowLockInfo) {
            ShowLockedDialog();
            return;
        }

        if(ViewModel.ShowOtherIslandSummonDialog) {
            ShowAlreadySummoningDialog();
            return;
        }

        if(ViewModel.NeedShowRestrictionInfo) {
            // Only the first restriction's Value becomes the dialog text, so GetRestrictions must
            // hold at least one entry whenever NeedShowRestrictionInfo is true.
            ShowRestrictionDialog(ViewModel.GetRestrictions()[0].Value);
            return;
        }

        ViewModel.ClickIsland();
        return;
    }

    private void ShowRestrictionDialog(string description) {
        string title = Locale.Instance.GetString("island_not_available");
        string desc = description;
        string confirm = Locale.Instance.GetString("buy_button");
        string cancel = Locale.Instance.GetString("close");
        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(this);
            // Confirming still forwards the click to ViewModel.ClickIsland, the same call an
            // unrestricted click makes; cancel only closes the dialog.
            dialog.OnConfirm  += ask => {
            DebugLogs.D.Log("Common", "Confirm restriction");
            ViewModel.ClickIsland();
            };
        dialog.InitYesNo(title, desc, confirm, cancel);
    }

    private void ShowAlreadySummoningDialog() {
        string title = Locale.Instance.GetString("island_not_available");
        string desc = Locale.Instance.GetString("some_island_already_summoning");
        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(this);
        dialog.InitOK(title, desc, "close", false);
    }

    private void ShowLockedDialog() {
        string title = Locale.Instance.GetString("island_not_available");
        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(this);
        dialog.InitOK(title, ViewModel.LockedDialogDesription, "close", false);
    }

    private bool ShowTimerValueChanged {
        get {
            return mTimer != null && mTimer.gameObject.activeSelf;
        }

        set {
            if(mTimer == null) {
                return;
            }
            // Shows or hides the progress bar and, in the same step, has the view model start
            // driving mTimer or stop its timer; with no mTimer nothing starts.
            mTimer.gameObject.SetActive(value);

            if(value) {
                ViewModel.StartTimer(mTimer);
            } else {
                ViewModel.StopTimer();
            }
        }
    }

    private void CreateEffect(string prefub, GameObject pivot, int queueDelta)
    {
        // Spawns only into an empty pivot. The prefab is looked up by name in IResourceStorage,
        // and nothing is created if it is not found. The instance is parented to the pivot with
        // scale reset to 1. An NGUIRenderQueueSynch is added to this island's GameObject rather
        // than the pivot and filled with the pivot, this object and queueDelta, so each spawned
        // effect adds one more such component.
        if(pivot.transform.childCount == 0) {
            var effPref = Use<IResourceStorage>().Get<GameObject>(prefub);
            if(effPref != null) {
                var emitter = Use<Instantiator>().InstantiateAtParent(pivot.transform, effPref);
                emitter.transform.localScale = new Vector3(1f, 1f, 1f);
                var sync = transform.gameObject.AddComponent<NGUIRenderQueueSynch>();
                sync.objectWithQueue = pivot;
                sync.objectWithMaterial = gameObject;
                sync.delta = queueDelta;
            }
        }
    }

    private void IslandSummonComplete() {
        ViewModel.UpdateIslandState();
    }

    public override ViewType ViewType {
        get {
            return global::ViewType.ChildComponent;
        }
    }
}
