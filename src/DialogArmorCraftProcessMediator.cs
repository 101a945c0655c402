/*
 * Drives a dialog that shows one armor definition and acts on a forge's armor craft in one of
 * several states. Each public Init method calls InitCommon first, directly or through
 * InitWithForgeModel, which clears event mappings and fills the shared armor stats and icon; the
 * Init method then sets the state's labels and button handlers. UpdateView then shows or hides
 * widgets by mState and wires the submit or donate button. In the in-process state a
 * SpeedUpWatcher feeds UpdateTime to move the progress bar. A completed speed-up buys the next
 * forge state; when the forge's state changes, the dialog closes and work continues on whichever
 * screen is current.
 */
using Assets.Scripts.GameData.Definitions;
using System;
using UnityEngine;
using Garsatia.Gui;
using Garsatia.Core.Config;

[PlatformSpecificView(RunPlatform.All, typeof(DialogArmorCraftProcessMediator), "DialogArmorCraftProcess")]
public class DialogArmorCraftProcessMediator : ViewBase, IInfoView
{
    /// <summary>
    /// Picks which widgets UpdateView shows and what the submit button does; None, the value before
    /// any Init call, matches no case there.
    /// </summary>
    private enum State
    {
        None,
        Commence,
        InProcess,
        Ready,
        InfoRed,
        InfoGreen
    }

    private const string SPEED_UP_LOCALE = "speedup_for_real_balance";
    private const string CREATE_LOCALE = "armor_craft_process__commence_button";
    private const string READY_LOCALE = "armor_craft_process__ready_button";



    [SerializeField] private FilledProgressBar mProgressBar;
    [SerializeField] private UILabel mDefenseCountLabel;
    [SerializeField] private UILabel mAttackCountLabel;
    [SerializeField] private UIButton mCloseButton;

    [SerializeField] private OkDonateButton mActionButton;
    [SerializeField] private UILabel mActionButtonLabel;

    [SerializeField] private GameObject mDonateButtonAndLabelContainer;
    [SerializeField] private UIButton mDonateButton;
    [SerializeField] private UILabel mDonateLabel;

    [SerializeField] private GameObject mSubmitButtonAndLabelContainer;
    [SerializeField] private UIButton mSubmitButton;
    [SerializeField] private UILabel mSubmitLabel;

    [SerializeField] private UILabel mArmorNameLabel;
    [SerializeField] private UILabel mInfoLabel_1;
    [SerializeField] private UILabel mInfoLabel_2;

    [SerializeField] private UITexture _armorIconTexture;
    [SerializeField] private ThrobberMediator _throbber;

    [SerializeField]
    private CarouselElementList mElementListManager;

    [SerializeField]
    private RarityRatingElement mRarityRating;

    /// <summary>
    /// Item id of the finished armor, read by the Ready button handlers when clicked rather than
    /// when mapped.
    /// </summary>
    private int mArmorId;
    /// <summary>
    /// Item id of the armor added to forge storage after a speed-up from the dragon screen; the
    /// ItemAdded handler sets it and the wear step reads it.
    /// </summary>
    private int mArmorId_forCraft;
    private int mSpeedUpCost;
    private double mTimeLeft;
    /// <summary>
    /// Passed on to the forge screen's Init when a speed-up completes there.
    /// </summary>
    private bool mIsProposeWearOnReady;
    private ForgeMapObjectModel mForgeMOP;
    private ArmorDefinition mArmorDef;

    private State mState;

    /// <summary>
    /// Info and button text keys, grouped by suffix: _1 for Commence, _2 for InProcess, _3 for
    /// Ready.
    /// </summary>
    private string mLbl_1_1 = "armor_craft_process__commence_label_1";
    private string mLbl_1_2 = "armor_craft_process__commence_label_2";
    private string mLbl_2_1 = "armor_craft_process__in_process_label_1";
    private string mLbl_2_2 = "armor_craft_process__in_process_label_2";
    private string mLbl_3_1 = "armor_craft_process__ready_label_1";
    private string mLbl_3_2 = "armor_craft_process__ready_label_2";
    private string mBtnLbl_1 = "armor_craft_process__commence_button";
    private string mBtnLbl_2 = "armor_craft_process__in_process_button";
    private string mBtnLbl_3 = "armor_craft_process__ready_button";

    private string Lstr(string key)
    {
        return Locale.Instance.GetString(key);
    }

    /// <summary>
    /// Stores the forge and looks up the armor being crafted by the craft's type id, which
    /// InitCommon needs before it can fill the view.
    /// </summary>
    private void InitWithForgeModel(ForgeMapObjectModel _fmom)
    {
        mForgeMOP = _fmom;
        mArmorDef = DataCenter.Definitions.Armors.GetArmor(_fmom.Craft.TypeId);

        InitCommon();

        }

    private void InitCommon()
    {
        // Runs before any mapping, so handlers from an earlier Init call are dropped; the
        // state-specific Init methods therefore map their action button only after this has run.
        Events.UnmapAll();
        Events.Map(mCloseButton.onClick, Close);

        DragonDefinition d = null;
        // Only the lowest set element bit counts; the loop needs a dragon whose ElementTypes
        // equals exactly that bit, the last match winning, and throws when none does.
        int e = ToolHelper.GetFirstBit(mArmorDef.Elements);

        foreach (var dragonDef in DataCenter.Definitions.Dragons) {
            if (dragonDef.ElementTypes == e) {
                d = dragonDef;
            }
        }
        if (d == null) {
            throw new Exception("No dragon found for elements " + e + ". Unbelievable!");
        }

        mArmorNameLabel.text = mArmorDef.Name;
        mElementListManager.SetElements(mArmorDef.Elements, ElementIconType.MarketIcon);
        mDefenseCountLabel.text = mArmorDef.Defense.ToString();
        mAttackCountLabel.text = mArmorDef.Attack.ToString();
        mRarityRating.SetRarity(mArmorDef.Rarity);

        // The throbber covers the icon until the texture arrives; the callback returns early if
        // the dialog was disposed in the meantime, leaving its widgets untouched.
        _throbber.SetVisibility(true);

        Use<IResourceStorage>().Get<UnityEngine.Texture>(mArmorDef.IconId, this, texture => {
            if (IsDisposed) {
                return;
            }

            _armorIconTexture.mainTexture = texture;

            _throbber.SetVisibility(false);
        });

        SkipFirstCycle();
    }

    /// <summary>
    /// Info-only entry point: no forge model is stored, and the InfoGreen branch of UpdateView maps
    /// the submit button to Close.
    /// </summary>
    public void InitForInfo(IObjectDefinitionDescription def) {
        mState = State.InfoGreen;
        mArmorDef = (ArmorDefinition)def.InfoDefinition;
        InitCommon();
        UpdateView();

    }

    public void InitCommence(ForgeMapObjectModel _fmop)
    {
        InitWithForgeModel(_fmop);

        mInfoLabel_1.text =Lstr(mLbl_1_1);
        mInfoLabel_2.text =Lstr(mLbl_1_2);
        mActionButtonLabel.text = Lstr(mBtnLbl_1);
        // Mapped after InitWithForgeModel so its UnmapAll does not wipe this handler.
        Events.Map(mActionButton.onClick, CommenceArmorCreation);
        mState = State.Commence;

        UpdateView();
    }

    public void InitInProcess(ForgeMapObjectModel _fmop, bool _isProposeWearOnReady = true)
    {
        // The division turns the millisecond difference into seconds: a state ending 90,000 ms
        // from now gives 90 seconds.
        var time = TimeSpan.FromSeconds((_fmop.StateExpiresDate - TimeProvider.Instance.GetTime()) / 1000d);
        // UpdateTime is the watcher's callback that refreshes the bar, the time text and the price
        // label.
        SpeedUpWatcher.Create(time, this, UpdateTime, null);

        mIsProposeWearOnReady = _isProposeWearOnReady;

        // The initial price label shows ToolHelper.GetHours of the remaining seconds plus one, the
        // same formula UpdateTime applies on each update.
        double c = (_fmop.StateExpiresDate - TimeProvider.Instance.GetTime()) / 1000d;
        c = ToolHelper.GetHours(c);
        c = c + 1;
        mDonateLabel.text = Locale.Instance.GetString(SPEED_UP_LOCALE, c);

        InitWithForgeModel(_fmop);

        mInfoLabel_1.text = Lstr(mLbl_2_1);
        mInfoLabel_2.text = Lstr(mLbl_2_2);
        mActionButtonLabel.text = Lstr(mBtnLbl_2);
        Events.Map(mActionButton.onClick, ShowSpeedUpDialog);
        mState = State.InProcess;

        UpdateView();
    }

    public void InitReady(ForgeMapObjectModel _fmop, int _armorId)
    {
        InitWithForgeModel(_fmop);

        mInfoLabel_1.text = Lstr(mLbl_3_1);
        mInfoLabel_2.text = Lstr(mLbl_3_2);
        mActionButtonLabel.text = Lstr(mBtnLbl_3);
        // The lambda reads mArmorId when clicked, so setting it on the next line is still in time.
        Events.Map(mActionButton.onClick, () => WearArmorNow(mArmorId));
        mArmorId = _armorId;
        mState = State.Ready;

        UpdateView();
    }
    
    private bool CanCreateArmor()
    {
        return true;        
    }

    private void CommenceArmorCreation()
    {
        if (CanCreateArmor())
        {
            // The last argument is true when the missing resources cost a nonzero real-balance
            // amount: a shortfall costing 5 passes true, no shortfall passes false.
            SharedLogicCommands.StartCraftForgeItem(mForgeMOP.ItemId, mArmorDef.TypeId, ForgeItemTypes.Armor, !(SharedLogicQuery.Instance.CalculateMissingResourcesRealBalanceCost(mArmorDef.CraftCost) == 0));
            Close();
        }
    }

    public void ShowSpeedUpDialog()
    {
        // OnSpeedUpComplete is handed in as the completion callback, with this dialog as the
        // owner.
        SpeedUpHelper.Start("speedup_armor_craft", mForgeMOP, DataCenter.PlayerModel, OnSpeedUpComplete, this);
    }

    private void OnSpeedUpComplete(ISpeedUpCompatible _model)
    {
        // Follow-up work waits for the state change that BuyNextState causes, then runs on the
        // next tick. The handler unsubscribes itself on the first change.
        Action<ObjectModelStateChangedEvent> onStateIdChanged = null;
        onStateIdChanged = _ =>
        {
            mForgeMOP.OnStateIdChanged -= onStateIdChanged;
            ActionsForNextTick += () =>
            {
                Close();

                // Continuation depends on the screen open at the next tick: the smeltery just
                // clicks the forge, the dragon screen collects and wears the armor, the forge
                // screen is reopened, and any other screen throws.
                if (GuiManager.I.Screen.Current is ScreenSmelteryMediator) {
                    SharedLogicCommands.Click(mForgeMOP.ItemId);
                } else if (GuiManager.I.Screen.Current is ScreenDragonMediator) {

                    Action<string, System.Collections.Generic.Dictionary<string, object>> actionClickComplete = null;
                    actionClickComplete = (string name, System.Collections.Generic.Dictionary<string, object> param) =>
                                {
                                    Locator.SharedController.OnEventProcessingComplete -= actionClickComplete;

                                    SharedLogicCommands.WearArmor((GuiManager.I.Screen.Current as ScreenDragonMediator)._dragon.ItemId, mArmorId_forCraft);
                                };

                    // Subscribed before the Click below so the armor item added by collecting the
                    // forge is caught; it unsubscribes on the first addition.
                    Action<ForgeStorageItemModel> actionForgeStorageItemModel = null;
                    actionForgeStorageItemModel = (ForgeStorageItemModel item) =>
                        {
                            Locator.GlobalModel.ForgeStorage.ItemAdded -= actionForgeStorageItemModel;

                            mArmorId_forCraft = item.ItemId;

                            // A zero AND means the armor shares no element bit with the current
                            // dragon, e.g. armor 0b0100 against dragon 0b0011, so a Ready dialog
                            // is offered instead of wearing it.
                            if ((mArmorDef.Elements & (GuiManager.I.Screen.Current as ScreenDragonMediator)._dragonDef.ElementTypes) == 0)
                            {
                                var dialog = GuiManager.I.ShowDialog<DialogArmorCraftProcessMediator>(null, null, ShowMethod.AddFront);
                                dialog.InitReady(mForgeMOP, mArmorId_forCraft);
                            }
                            else
                            {
                                // Wearing waits until the shared controller finishes processing
                                // events, and that handler removes itself first so the armor is
                                // worn once.
                                Locator.SharedController.OnEventProcessingComplete += actionClickComplete;
                            }
                        };

                    Locator.GlobalModel.ForgeStorage.ItemAdded += actionForgeStorageItemModel;
                    
                    SharedLogicCommands.Click(mForgeMOP.ItemId);
                } else if (GuiManager.I.Screen.Current is ScreenForgeMediator) {
                    // The forge screen is closed and shown again so Init can bind it to the
                    // forge's map view with the wear-on-ready flag.
                    GuiManager.I.Screen.CloseScreen(GuiManager.I.Screen.Current);
                    var screen = GuiManager.I.ShowScreen<ScreenForgeMediator>(false);
                    screen.Init((MapView.GetView(mForgeMOP.ItemId) as IMapObjectView), mIsProposeWearOnReady);
                    SharedLogicCommands.Click(mForgeMOP.ItemId);
                }else{
                    throw new System.Exception("Trying craft from unknown screen. Попытка скрафтить армор из неведомого скрина.");
                }
            };
        };
        // Subscribing before BuyNextState means a state change raised during that call is still
        // seen.
        mForgeMOP.OnStateIdChanged += onStateIdChanged;
        SharedLogicCommands.BuyNextState(mForgeMOP.ItemId, mForgeMOP.StateId, mForgeMOP.TypeId);
        ToolManager.ResetTarget();
    }

    private void WearArmorNow(int _armorId)
    {
        // As in InitCommon, only the lowest element bit decides; if a dragon of it is owned, the
        // cloak room opens for this armor, otherwise a prompt to buy a dragon of that element
        // shows, and the dialog closes either way.
        var element = ToolHelper.GetFirstBit(mArmorDef.Elements);
        bool isDragonExist = Locator.GlobalModel.ModelsPool.DoWeOwnDragonsOfElements(element);
        if (isDragonExist) {
            var dialog = GuiManager.I.ShowDialog<DialogCloakRoomMediator>(null, null, ShowMethod.AddFront);
            dialog.Init(_armorId, null, ToolHelper.GetFirstBit(element));
        }
        else {
            DialogYesNoBuyAbsentItem.Init(MarketCategories.Dragons, element); 
        }
        Close();
    }

    override public ViewType ViewType {
        get { return ViewType.Dialog; }
    }


    private void UpdateTime(SpeedupTime _time)
    {
        // Remaining time and the state span share units, so progress is the used share: start 0,
        // expire 10,000, current 2,500 leaves 7,500 and gives 1 - 7,500/10,000 = 0.25.
        mTimeLeft = _time.Expire - _time.Current;

        mProgressBar.Progress =(float)(1d - mTimeLeft / (_time.Expire - mForgeMOP.StateStartDate));
        mProgressBar.SetText(ToolHelper.StringifyTime((long)mTimeLeft));

        mDonateLabel.text = Locale.Instance.GetString(SPEED_UP_LOCALE, ToolHelper.GetHours(mTimeLeft) + 1);
    }

    private void UpdateView()
    {
        
        // The progress bar shows only while crafting; the two info labels hide while crafting and
        // in both info states.
        NGUITools.SetActive(mProgressBar.gameObject, mState == State.InProcess);
        NGUITools.SetActive(mInfoLabel_1.gameObject, !(mState == State.InProcess || mState == State.InfoRed || mState == State.InfoGreen));
        NGUITools.SetActive(mInfoLabel_2.gameObject, !(mState == State.InProcess || mState == State.InfoRed || mState == State.InfoGreen));

        switch (mState)
        {
            case State.Commence:
                Disabler.SetActive(mDonateButtonAndLabelContainer, false);
                Disabler.SetActive(mSubmitButtonAndLabelContainer, true);
                mSubmitLabel.text = Locale.Instance.GetString(CREATE_LOCALE); 
                // Commence maps the submit button to the same action as the action button.
                Events.Map(mSubmitButton.onClick, CommenceArmorCreation);
                break;
            case State.InProcess:
                Disabler.SetActive(mDonateButtonAndLabelContainer, true);
                Disabler.SetActive(mSubmitButtonAndLabelContainer, false);
                Events.Map(mDonateButton.onClick, ShowSpeedUpDialog);
                break;
            case State.Ready:
                Disabler.SetActive(mDonateButtonAndLabelContainer, false);
                Disabler.SetActive(mSubmitButtonAndLabelContainer, true);
                mSubmitLabel.text = Locale.Instance.GetString(READY_LOCALE);
                Events.Map(mSubmitButton.onClick, () => WearArmorNow(mArmorId));
                break;
            case State.InfoRed:
                Disabler.SetActive(mDonateButtonAndLabelContainer, false);
                Disabler.SetActive(mSubmitButtonAndLabelContainer, true);
                mSubmitLabel.text = Locale.Get("close");
                // InfoRed is the only state that changes the sprite; InfoGreen leaves whatever
                // sprite is already set.
                mSubmitButton.normalSprite = "button_red";
                Events.Map(mSubmitButton.onClick, Close);
                break;
            case State.InfoGreen:
                Disabler.SetActive(mDonateButtonAndLabelContainer, false);
                Disabler.SetActive(mSubmitButtonAndLabelContainer, true);
                mSubmitLabel.text = Locale.Get("close");
                Events.Map(mSubmitButton.onClick, Close);
                break;
        }
    }
}
