/*
 * Runs the dragon training center screen. OnCreate caches the main camera and adds a sky camera.
 * Init or InitLearningState then stores the model and dragon. The launcher set by InitLauncher
 * reports back through the loading bar hooks, OnTrainingArenaLoaded and OnSkillLoaded.
 * mTrainingInfo holds the chosen dragon, slot and skills for the four dialog states, and it is
 * rebuilt on each dragon selection. Purchases check the player's balances, issue shared logic
 * commands and log analytics, or open a not-enough-resources dialog that leads to the market.
 * OnDispose undoes the subscriptions, cameras, arena and dialogs set up along the way.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Garsatia.Gui;
using Garsatia.Core.Config;

[PlatformSpecificView(RunPlatform.All, typeof(DLFScreenTrainingCenterMediator), "DLFScreenTrainingCenter")]
public class DLFScreenTrainingCenterMediator : ViewBaseForViewModel<ScreenTrainingCenterVM>, ITrainingCenterDragonSelectionInitiator, IBackButtonHandler
{
    /// <summary>
    /// Currency key with three uses: the dictionary key and resource name when reading training
    /// costs, and the type tag passed to ShowNotEnoughResources.
    /// </summary>
    private const string GAME_BALANCE = "game_balance";

    /// <summary>
    /// Set by Init or InitLearningState. Its StateId decides in OnTrainingArenaLoaded whether a
    /// running training resumes or skill selection starts.
    /// </summary>
    private IObjectModel mTrainingCenterModel = null;
    /// <summary>
    /// Current dragon, slot and skill choice shared with the dialog states. It is null before the
    /// first selection and for a moment while ActivateDragonSkillSelection rebuilds it.
    /// </summary>
    private DLFTrainingInfo mTrainingInfo = null;

    /// <summary>
    /// Arena instance created at the scene root rather than under this screen, so OnDispose has to
    /// destroy it explicitly.
    /// </summary>
    private GameObject mTrainingCenterArenaGO = null;
    private DLFTrainingArenaController mTrainingArena = null;

    [SerializeField]
    private DLFTrainingCenterLoadingBar mLoadingBar = null;

    [SerializeField]
    private UIButton mCloseButton = null;
    [SerializeField]
    private UIButton mInfoButton = null;

    [SerializeField]
    private DLFDialogTCDragonInfo mDragonInfo = null;

    /// <summary>
    /// Camera.main as cached in OnCreate, reported to the launcher when the screen opens and
    /// closes.
    /// </summary>
    private Camera mMainGameCamera = null; 
    
    /// <summary>
    /// Spinner shown while skill effects load; Update rotates it only while it is active.
    /// </summary>
    [SerializeField]
    private UISprite mIconLoader = null;
    /// <summary>
    /// Scratch Euler angles that Update reuses each frame.
    /// </summary>
    Vector3 mRotation;

    [SerializeField]
    private DLFDialogTCSelectSkillState mSelectSkillState = null;
    [SerializeField]
    private DLFDialogTCReplaceSkillState mReplaceSkillState = null;
    [SerializeField]
    private DLFDialogTCConfirmationState mConfirmationState = null;
    [SerializeField]
    private DLFDialogTCLearningState mLearningState = null;

    /// <summary>
    /// Looked up from resource storage on every access rather than cached.
    /// </summary>
    public GameObject SkillItemPrefab
    {
        get { return Use<IResourceStorage>().Get<GameObject>("DLFTrainingCenterSkillItem"); }
    }

    public DLFDialogTCSelectSkillState SelectSkillState
    {
        get { return mSelectSkillState; }
    }

    public DLFDialogTCReplaceSkillState ReplaceSkillState
    {
        get { return mReplaceSkillState; }
    }

    public DLFDialogTCConfirmationState ConfirmState
    {
        get { return mConfirmationState; }
    }

    public DLFDialogTCLearningState LearningState
    {
        get { return mLearningState; }
    }

    [SerializeField]
    private bool mShowGUIBeforeLoading = true;
    public bool ShowGUIBeforeLoading
    {
        get { return mShowGUIBeforeLoading; }
    }

    public void DisplayDragonInfo(DragonObjectModel _dragonObjectModel)
    {
        mDragonInfo.DisplayDragonInfo(_dragonObjectModel);
    }

    /// <summary>
    /// Has to be set before Init, InitLearningState or OnDispose runs, since each of them calls it
    /// without a null check.
    /// </summary>
    private ITrainingCenterScreenController mLauncher;
    public void InitLauncher(ITrainingCenterScreenController _launcher)
    {
        mLauncher = _launcher;
    }

    [SerializeField]
    private ResourceCounter mGameBalanceLable = null;
    [SerializeField]
    private ResourceCounter mRealBalanceLable = null;
    [SerializeField]
    private UIButton mGameBalanceButton = null;
    [SerializeField]
    private UIButton mRealBalanceButton = null;

    /// <summary>
    /// Prepares normal skill selection. The dragon is only stored here; mTrainingInfo is built
    /// later by InitDragonSkillSelection, after the arena loads.
    /// </summary>
    public void Init(DLFTrainingCenterMapObjectModel tcModel, DragonObjectModel _dragonModel)
    {
        mTrainingCenterModel = tcModel;

        NGUITools.SetActive(mIconLoader.gameObject, false);

        mCurrentDragonObjModel = _dragonModel;
        // Opening is reported to the launcher together with the camera cached in OnCreate.
        mLauncher.ScreenOpened(mMainGameCamera);
    }

    /// <summary>
    /// Resumes a training already in progress. The learn, replace and slot ids kept on the map
    /// model are copied into a fresh DLFTrainingInfo, so the learning state can show the same
    /// choice once OnSkillLoaded runs.
    /// </summary>
    public void InitLearningState(DLFTrainingCenterMapObjectModel tcModel, DragonObjectModel _dragonModel)
    {
        mTrainingCenterModel = tcModel;

        NGUITools.SetActive(mIconLoader.gameObject, false);

        // Cast back from the IObjectModel field; the tcModel argument already has this type.
        DLFTrainingCenterMapObjectModel model = mTrainingCenterModel as DLFTrainingCenterMapObjectModel;
        DLFTrainingInfo info = new DLFTrainingInfo();
        info.LearningSkillID = model.LearnItemId;
        info.ReplacedSkillID = model.ReplaceItemId;
        info.SlotId = model.SlotId;
        info.TargetDragon = _dragonModel;

        mTrainingInfo = info;

        DisplayDragonInfo(info.TargetDragon);

        mLauncher.ScreenOpened(mMainGameCamera);
    }
    private GameObject mSkyCamera;
    private DialogYesNoMediator mPurchaseDialog;
    private DialogYesNoMediator mNotEnoughResourcesDialog;
    private DragonObjectModel mCurrentDragonObjModel;
    private bool mAllLoadedFirst;

    /// <summary>
    /// Called once the assets are ready. The arena is built with both dragons, then the model state
    /// picks the path: LEARNING_STATE loads the learning skill's effects through OnTrainingStarted,
    /// and any other state opens skill selection for the dragon stored by Init.
    /// </summary>
    public void OnTrainingArenaLoaded(GameObject _loadedObject, GameObject _loadedDragon, GameObject _loadedDummyDragon)
    {
        // The temporary sky camera is not needed once the arena exists.
        if (mSkyCamera != null)
            GameObject.Destroy(mSkyCamera);

        mTrainingCenterArenaGO = Use<Instantiator>().InstantiateAtRoot(_loadedObject);
        mTrainingArena = mTrainingCenterArenaGO.GetComponent<DLFTrainingArenaController>();
        mTrainingArena.InstantiateDragon(_loadedDragon);
        mTrainingArena.InstantiateEnemy(_loadedDummyDragon);

        mLoadingBar.OnStopTasks();

        if (mTrainingCenterModel.StateId == TrainingCenterState.LEARNING_STATE)
        {
            // FirstOrDefault on the skill dictionary returns a default pair when no skill id
            // matches, so learningSkill is then null.
            DLFSkillDefiition learningSkill = Locator.Def.DLFSkillsDefinition.Skills.FirstOrDefault(skill => skill.Value.SkillId == mTrainingInfo.LearningSkillID).Value;
            OnTrainingStarted(learningSkill);
        }

        // mAllLoadedFirst limits this to the first arena load, so a repeated load does not reset
        // the selection.
        if (!mAllLoadedFirst && mTrainingCenterModel.StateId != TrainingCenterState.LEARNING_STATE)
        {
            mAllLoadedFirst = true;
            InitDragonSkillSelection(mCurrentDragonObjModel);
        }
    }

    /// <summary>
    /// First half of starting the learning display: the spinner runs while the launcher loads the
    /// skill's effects, and OnSkillLoaded finishes the work.
    /// </summary>
    public void OnTrainingStarted(DLFSkillDefiition _skillDefinition)
    {
        NGUITools.SetActive(mIconLoader.gameObject, true);
        mLauncher.LoadFXForSkill(_skillDefinition);
    }

    /// <summary>
    /// Does nothing until the arena exists. After that it hides the spinner, shows the learning
    /// state for mTrainingInfo and starts the arena's learning animation for the same skill id.
    /// </summary>
    public void OnSkillLoaded()
    {
        if (mTrainingArena != null)
        {
            NGUITools.SetActive(mIconLoader.gameObject, false);

            LearningState.ActivateState(mTrainingInfo);
            LearningState.DrawState();

            mTrainingArena.InitiateDragonLearningProcess(Locator.Def.DLFSkillsDefinition.Skills.FirstOrDefault(x => x.Value.SkillId == mTrainingInfo.LearningSkillID).Value);
        }
    }

    /// <summary>
    /// Reverses OnCreate and the load callbacks. Dialog state events are unmapped, the cameras and
    /// arena are destroyed and the launcher is told the screen closed. The balance subscription is
    /// removed, open purchase dialogs are closed, and the player screen hidden by OnCreate is shown
    /// again.
    /// </summary>
    protected override void OnDispose()
    {
        base.OnDispose();

        mSelectSkillState.UnmapItemsEvents();
        mReplaceSkillState.UnmapItemsEvents();
        mConfirmationState.UnmapItemsEvents();
        mLearningState.UnmapItemsEvents();

        if (mSkyCamera != null)
        {
            GameObject.Destroy(mSkyCamera);
        }

        if (mTrainingArena != null)
        {
            mTrainingArena.SetAnimatingFinished();
        }

        mLauncher.ScreenClosed(mMainGameCamera);

        if (Locator.Player != null)
        {
            // Matches the subscription made in OnCreate, so the closed screen stops receiving
            // balance updates.
            Locator.Player.OnValueChanged -= OnValueChanged;
        }

        if (mTrainingCenterArenaGO != null)
        {
            GameObject.Destroy(mTrainingCenterArenaGO);
        }

        if (mPurchaseDialog != null)
        {
            mPurchaseDialog.Close();
        }
        mPurchaseDialog = null;

        if (mNotEnoughResourcesDialog != null)
        {
            mNotEnoughResourcesDialog.Close();
        }
        mNotEnoughResourcesDialog = null;

        ViewModel.ShowScreenPlayer();
    }

    /// <summary>
    /// Returns to skill selection after a training finishes. The dragon is looked up again in the
    /// model pool by ItemId, so the new selection uses the pool's current model of that dragon.
    /// </summary>
    public void ActivateDragonSkillSelection()
    {
        DragonObjectModel dragonModel = Locator.GlobalModel.ModelsPool.Dragons.FirstOrDefault(x => { return x.ItemId == mTrainingInfo.TargetDragon.ItemId; });

        //Close states what need to be closed
        if (mSelectSkillState.gameObject.activeSelf)
        {
            mSelectSkillState.DeactivateState();
        }

        if (mConfirmationState.gameObject.activeSelf)
        {
            mConfirmationState.DeactivateState();
        }

        if (mReplaceSkillState.gameObject.activeSelf)
        {
            mReplaceSkillState.DeactivateState();
        }

        // The learning state is closed here as well, because OnDragonSelected only closes the
        // other three.
        if (mLearningState.gameObject.activeSelf)
        {
            mLearningState.DeactivateState();
        }

        // Clearing mTrainingInfo is required: OnDragonSelected returns early when the same dragon
        // is already targeted and would otherwise skip rebuilding the states.
        mTrainingInfo.TargetDragon = null;
        mTrainingInfo = null;

        //Recreate states
        OnDragonSelected(dragonModel);

        if (mTrainingArena != null)
        {
            mTrainingArena.StopPlayingTrainingAnimation();
        }
    }

    /// <summary>
    /// Starts a new selection with only the dragon filled in; the replace skill state is the first
    /// state shown.
    /// </summary>
    private void InitDragonSkillSelection(DragonObjectModel _dragonModel)
    {
        DLFTrainingInfo info = new DLFTrainingInfo();
        info.TargetDragon = _dragonModel;

        mTrainingInfo = info;

        mReplaceSkillState.ActivateState(info);
        mReplaceSkillState.DrawState();

        DisplayDragonInfo(_dragonModel);
    }

    /// <summary>
    /// Caches Camera.main, adds a helper camera, hides the player screen, seeds the balance
    /// counters and wires the button clicks.
    /// </summary>
    public override void OnCreate()
    {
        mMainGameCamera = Camera.main;

        if (mSkyCamera == null)
        {
            // Parented to this screen and placed at the main camera's position;
            // OnTrainingArenaLoaded or OnDispose destroys it.
            mSkyCamera = new GameObject();
            mSkyCamera.name = "TrainingCenterSkyCamera";
            mSkyCamera.transform.parent = transform;
            mSkyCamera.transform.position = Camera.main.gameObject.transform.position;

            Camera newCamera = (mSkyCamera.AddComponent(typeof(Camera)) as Camera);
            // Bitmask with only bit 11 set, so this camera renders a single layer.
            newCamera.cullingMask = (1 << 11);
        }

        ViewModel.HideScreenPlayer();

        if (Locator.Player != null)
        {
            // SetInstantly shows the starting balances; later changes arrive through
            // OnValueChanged.
            if (mGameBalanceLable != null)
                mGameBalanceLable.SetInstantly(Locator.Player.GameBalance);

            if (mRealBalanceLable != null)
                mRealBalanceLable.SetInstantly(Locator.Player.RealBalance);

            Locator.Player.OnValueChanged += OnValueChanged;
        }

        Events.Map(mCloseButton.onClick, Close);
        Events.Map(mInfoButton.onClick, OnInfoButtonClick);
        // Balance buttons are optional in the prefab, so they are wired only when assigned.
        if (mGameBalanceButton != null)
        {
            Events.Map(mGameBalanceButton.onClick, GameBalanceButtonClickHandler);
        }

        if (mRealBalanceButton != null)
        {
            Events.Map(mRealBalanceButton.onClick, RealBalanceButtonClickHandler); 
        }
    }

    public override ViewType ViewType
    {
        get
        {
            return ViewType.Screen;
        }
    }

    public override void Update()
    {
        base.Update();

        // Turns the spinner in 30 degree steps, one step per tenth of a second. At Time.time 1.23
        // the factor is RoundToInt(12.3) = 12, giving z = -360.
        if (NGUITools.GetActive(mIconLoader.gameObject))
        {
            mRotation = mIconLoader.transform.localRotation.eulerAngles;
            mRotation.z = -30 * Mathf.RoundToInt(Time.time * 10);
            mIconLoader.transform.localRotation = Quaternion.Euler(mRotation);
        }
    }

    public void OnInfoButtonClick()
    {
        UserEventLog.LogEvent(UserEventType.Funnel, 1f, new FunnelEventType(FunnelObject.Training, "main_window_info", "main_window"));
        GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this, null, ShowMethod.AddFront).Init("helper_training_center_description", "dlf_training_center");
    }

    public void OnLoadingTasksStarted()
    {
        mLoadingBar.Initialize();
    }

    public void OnLoadingTaskFinished()
    {
        mLoadingBar.OnTaskFinished();
    }

    public IObjectModel TrainingCenterModel
    {
        get { return mTrainingCenterModel; }
    }

    /// <summary>
    /// Requires the arena to be loaded already; only the player's dragon is replaced.
    /// </summary>
    public void OnChangedDragonLoaded(GameObject _loadedDragon)
    {
        mTrainingArena.InstantiateDragon(_loadedDragon);
    }

    public void OnDragonChangeRequested()
    {
        UserEventLog.LogEvent(UserEventType.Funnel, 1f, new FunnelEventType(FunnelObject.Training, "main_window_change", "main_window"));
        // Passes this screen to the dialog as its selection initiator.
        GuiManager.I.ShowDialog<DLFDialogTrainingSelectDragonMeditor>().Init(this, 0);
    }

    /// <summary>
    /// Switching to a different dragon closes the open selection dialogs, removes the arena dragon,
    /// tells the launcher about the change and starts a fresh selection. Choosing the dragon that
    /// is already targeted does nothing.
    /// </summary>
    public void OnDragonSelected(DragonObjectModel _dragonModel)
    {
        if (mTrainingInfo != null && mTrainingInfo.TargetDragon == _dragonModel)
        {
            return;
        }

        //Close states what need to be closed
        if (mSelectSkillState.gameObject.activeSelf)
        {
            mSelectSkillState.DeactivateState();
        }

        if (mConfirmationState.gameObject.activeSelf)
        {
            mConfirmationState.DeactivateState();
        }

        if (mReplaceSkillState.gameObject.activeSelf)
        {
            mReplaceSkillState.DeactivateState();
        }

        if (mTrainingArena != null)
        {
            mTrainingArena.DeleteDragon();
        }

        mLauncher.DragonChanged(_dragonModel);

        //Recreate states
        InitDragonSkillSelection(_dragonModel);
    }

    /// <summary>
    /// Null while no selection exists, for example between Init and the first arena load.
    /// </summary>
    public DragonObjectModel CurrentDragon
    {
        get
        {
            if (mTrainingInfo != null)
                return mTrainingInfo.TargetDragon;

            return null;
        }
    }

    /// <summary>
    /// Checks and pays for a training. With _realBalanceCost zero, the player needs the gold in the
    /// game_balance entry and every essence amount. With a real balance cost, only that cost is
    /// checked. On success the training command is issued, spending is logged and true is returned;
    /// otherwise the gold not-enough-resources dialog opens and false is returned.
    /// </summary>
    public bool OnTrainingConfirmed(DLFTrainingInfo _trainingInfo, long _realBalanceCost, Dictionary<string, GameCurrency> _currentCurrencies)
    {
        bool haveResources = true;

        // The gold cost is zero when the dictionary has no game_balance entry.
        long gameBalanceCost = _currentCurrencies.ContainsKey(GAME_BALANCE) ? _currentCurrencies[GAME_BALANCE].Get(GAME_BALANCE) : 0;

        // Both costs are wrapped as currencies so the player model's CanBuy can test them.
        GameCurrency resources = new GameCurrency(new Dictionary<string, long>() { { GAME_BALANCE, gameBalanceCost } });
        GameCurrency realBalance = new GameCurrency(new Dictionary<string, long>() { { "real_balance", _realBalanceCost } });
        List<GameCurrency> essences = new List<GameCurrency>();

        // Every entry other than gold is treated as a bundle of essences. Needing 10 of an essence
        // while holding 6 clears haveResources, but only when no real balance is paid.
        foreach (string key in _currentCurrencies.Keys)
        {
            if (key != GAME_BALANCE)
            {
                foreach (var essenceKey in _currentCurrencies[key].Names)
                {
                    if (_currentCurrencies[key].Get(essenceKey) > 0 && _realBalanceCost == 0 && DataCenter.PlayerModel.Resources[essenceKey] < _currentCurrencies[key].Get(essenceKey))
                    {
                        haveResources = false;
                    }

                    // Each entry is added once for every name it contains.
                    essences.Add(_currentCurrencies[key]);
                }
            }
        }

        bool canBuy = false;

        if (_realBalanceCost == 0)
        {
            canBuy = DataCenter.PlayerModel.CanBuy(resources) && haveResources;
        }
        else
        {
            canBuy = DataCenter.PlayerModel.CanBuy(realBalance);
        }

        if (canBuy)
        {
            IPlayerModel playerModel = DataCenter.PlayerModel;
            // Balance and level are read before the training command is issued, so the comparisons
            // below use the values from before it.
            long currentGameBalance = playerModel.GameBalance;
            long currentPlayerLevel = playerModel.Level;

            DLFSharedLogicCommands.InitiateDragonTraining(
                    _trainingInfo.TargetDragon,
                    _trainingInfo.ReplacedSkillID,
                    _trainingInfo.LearningSkillID,
                    TrainingCenterModel.ItemId,
                    _trainingInfo.SlotId,
                    _realBalanceCost > 0);

            // Supplies the skill name used in every analytics event below.
            DLFSkillDefiition skillDefenition = Locator.Def.DLFSkillsDefinition.Skills.FirstOrDefault(x => x.Value.SkillId == mTrainingInfo.LearningSkillID).Value;
            long totalSkillRbCost = 0;
            long totalSkillGbCost = 0;
            // Analytics only. When real balance is paid, each essence cost is split into the part
            // the player holds and the shortfall priced in real balance. For cost 10 with 4 held,
            // 4 essence is logged as spent and 6 times the resource's RealBalanceCost is added to
            // totalSkillRbCost.
            foreach (var gameCurrency in essences)
            {
                foreach (var key in gameCurrency.Names)
                {
                    string resourceName = key;
                    long essenceCost = gameCurrency.Get(resourceName);
                    if (_realBalanceCost > 0)
                    {
                        long gb_cost = 0;
                        long re_cost = 0;

                        // The resource definition gives the real balance price for each missing
                        // unit.
                        ResourceDefinition resourceDef = DataCenter.Definitions.Resources[resourceName];
                        long playerEssenceValue = !string.IsNullOrEmpty(resourceName) ? playerModel.Resources[resourceName] : 0;

                        if (essenceCost > playerEssenceValue)
                        {
                            re_cost = playerEssenceValue;

                            {
                                totalSkillRbCost += (essenceCost - playerEssenceValue) * resourceDef.RealBalanceCost;
                            }

                        }
                        else
                        {
                            re_cost = essenceCost;
                        }

                        // Missing gold is converted through the exchange table at the player's
                        // level. This runs for every essence name processed.
                        if (gameBalanceCost > currentGameBalance)
                        {
                            gb_cost = currentGameBalance;

                            {
                                long gb_price = gameBalanceCost - currentGameBalance;

                                totalSkillGbCost += DataCenter.Definitions.ExchangeRateTable.GetRealBalanceExchangeResult(gb_price, (int)currentPlayerLevel);
                            }

                        }
                        else
                        {
                            gb_cost = gameBalanceCost;
                        }

                        if (gb_cost > 0)
                        {
                            UserEventLog.LogEvent(UserEventType.Fight_learn_ability, gb_cost, new string[] { "ability_name_" + skillDefenition.SkillName, "gold", "gold_cost" });
                        }

                        if (re_cost > 0 && !string.IsNullOrEmpty(resourceName))
                        {
                            UserEventLog.LogEvent(UserEventType.Fight_learn_ability, re_cost, new string[] { "ability_name_" + skillDefenition.SkillName, "essencies", resourceName + "_cost" });
                        }
                    }
                    else
                    {
                        // Without real balance, the full gold cost is logged for each essence
                        // name, followed by that essence's cost when it is positive.
                        UserEventLog.LogEvent(UserEventType.Fight_learn_ability, resources[GAME_BALANCE], new string[] { "ability_name_" + skillDefenition.SkillName, "gold", "gold_cost" });
                        if (essenceCost > 0 && !string.IsNullOrEmpty(resourceName))
                        {
                            UserEventLog.LogEvent(UserEventType.Fight_learn_ability, essenceCost, new string[] { "ability_name_" + skillDefenition.SkillName, "essencies", resourceName + "_cost" });
                        }
                    }
                }
            }

            // Totals of real balance spent on missing gold and essences are logged after the loop.
            if (_realBalanceCost > 0)
            {
                if (totalSkillGbCost > 0)
                {
                    UserEventLog.LogEvent(UserEventType.Fight_learn_ability, totalSkillGbCost, new string[] { "ability_name_" + skillDefenition.SkillName, "gold", "real_cost_gold" });
                }

                if (totalSkillRbCost > 0)
                {
                    UserEventLog.LogEvent(UserEventType.Fight_learn_ability, totalSkillRbCost, new string[] { "ability_name_" + skillDefenition.SkillName, "essencies", "real_cost_essencies" });
                }
            }

            UserEventLog.LogEvent(UserEventType.Fight_learn_ability, 1f, string.Format("ability_name_{0}_done", skillDefenition.SkillName));

            return true;
        }
        else
        {
            ShowNotEnoughResources(GAME_BALANCE);
            return false;
        }
    }

    /// <summary>
    /// Completes the training, stops the arena animation and the learning state, closes any yes/no
    /// dialog in front, then shows the study result. OnWindowClose returns to skill selection when
    /// that window closes.
    /// </summary>
    public void OnLearningFinished(DLFTrainingInfo _info)
    {
        DLFSharedLogicCommands.FinishDragonTraining(TrainingCenterModel.ItemId);
        if (mTrainingArena != null)
        {
            mTrainingArena.StopPlayingTrainingAnimation();
        }
        if (mLearningState != null)
        {
            mLearningState.DeactivateState();
        }

        // A yes/no dialog still in front, such as a speed up confirmation, is closed before the
        // result window opens.
        if (GuiManager.I.Dialog.Current is DialogYesNoMediator)
        {
            GuiManager.I.Dialog.Current.Close();
        }

        GuiManager.I.ShowDialog<DLFScreenTrainingStudySkillMediator>().Init(_info.TargetDragon.ItemId, _info.LearningSkillID, _info.ReplacedSkillID);
        // Subscribed each time a training finishes; OnWindowClose removes it after the matching
        // window closes.
        GuiManager.I.Dialog.OnCloseGuiMediator += OnWindowClose;
    }

    private void OnWindowClose(IGuiMediatorManager manager, ViewBase mediator)
    {
        // Other dialogs closing are ignored, so the handler stays subscribed until the study skill
        // window itself closes.
        if (mediator is DLFScreenTrainingStudySkillMediator)
        {
            GuiManager.I.Dialog.OnCloseGuiMediator -= OnWindowClose;
            ActivateDragonSkillSelection();
        }
    }

    /// <summary>
    /// Issues the training command alone, without the balance check or analytics done in
    /// OnTrainingConfirmed.
    /// </summary>
    public void OnTrainingConfirmedForRealBalance(DLFTrainingInfo _trainingInfo, long _realBalanceCost)
    {
        DLFSharedLogicCommands.InitiateDragonTraining(
                _trainingInfo.TargetDragon,
                _trainingInfo.ReplacedSkillID,
                _trainingInfo.LearningSkillID,
                TrainingCenterModel.ItemId,
                _trainingInfo.SlotId,
                _realBalanceCost > 0);
    }

    /// <summary>
    /// Requires enough real balance for _cost. With the buy confirmation preference on, the speed
    /// up runs only after the player confirms; otherwise it runs at once. In both paths
    /// _purchaseConfirmed runs after the speed up command.
    /// </summary>
    public void OnSpeedUpRequested(DLFTrainingInfo _trainingInfo, long _cost, Action _purchaseConfirmed)
    {
        if (CanBuy(_cost))
        {
            if (PlayerPreferences.BuyConfirmation)
            {
                ShowRealPurchaseConfirmDialog(_cost, Locale.Instance.GetString("speed_up_button"), Locale.Instance.GetString("dlf_training_center_skill_speed_up_confirmation"),
                    string.Format(Locale.Instance.GetString("speed_up_cost"), string.Empty),
                    (bool _result) =>
                    {
                        DLFSharedLogicCommands.SpeedUpDragonTraining(mTrainingCenterModel);
                        _purchaseConfirmed();
                    }, LogPurchasingCancel);
            }
            else
            {
                DLFSharedLogicCommands.SpeedUpDragonTraining(mTrainingCenterModel);
                _purchaseConfirmed();
            }
        }
        else
        {
            ShowNotEnoughResources("real_balance");
        }
    }

    /// <summary>
    /// The confirmation text depends on _unlockLevel: zero or less uses the plain unlocking text,
    /// and a positive level uses the level text. The slot unlocks only when the dialog is
    /// confirmed.
    /// </summary>
    public void OnUnlockSlotRequested(DLFTrainingInfo _trainingInfo, long _cost, int _lockedSlotId, int _unlockLevel)
    {
        UserEventLog.LogEvent(UserEventType.Funnel, 1f, new FunnelEventType(FunnelObject.Training, "main_window_buy_slot", "main_window"));

        if (CanBuy(_cost))
        {
            ShowRealPurchaseConfirmDialog(_cost, Locale.Instance.GetString("dlf_apply_super_skill_by_cristalls_title"),
                _unlockLevel <= 0 ? Locale.Instance.GetString("dlf_training_center_slot_unlocking") : string.Format(Locale.Instance.GetString("dlf_training_center_slot_unlock_confirmation", _unlockLevel)),
                Locale.Instance.GetString("dlf_apply_super_skill_by_cristalls"),
                (bool _result) =>
                {
                    DLFSharedLogicCommands.UnlockDragonSlot(_trainingInfo.TargetDragon, _lockedSlotId);
                    UserEventLog.LogEvent(UserEventType.unlock_ability_slot, _cost, new string[] { "real_balance" });
                    UserEventLog.LogEvent(UserEventType.Funnel, 1f, new FunnelEventType(FunnelObject.Training, "main_window_slot_yes", "main_window"));
                }, LogPurchasingCancel, false);
        }
        else
        {
            ShowNotEnoughResources("real_balance");
        }
    }

    /// <summary>
    /// Checks only the real_balance currency against the player model.
    /// </summary>
    private bool CanBuy(long _cost)
    {
        return DataCenter.PlayerModel.CanBuy(new GameCurrency(new Dictionary<string, long>() { { "real_balance", _cost } }));
    }

    private void LogPurchasingCancel()
    {
        UserEventLog.LogEvent(UserEventType.Funnel, 1f, new FunnelEventType(FunnelObject.Training, "main_window_slot_no", "main_window"));
    }

    /// <summary>
    /// Shows a real balance purchase dialog and keeps it in mPurchaseDialog, so OnDispose can close
    /// it if the screen closes first.
    /// </summary>
    private void ShowRealPurchaseConfirmDialog(long cost, string title, string name, string costText, Action<bool> purchaseConfirmed, Action purchaseCanceled, bool needQuestionLabel = true)
    {
        DialogYesNoMediator dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        dialog.OnConfirm += purchaseConfirmed;
        dialog.OnCancel += purchaseCanceled;
        dialog.InitYesNo(title,
            name,
            costText,
            cost,
            DialogYesNoMediator.CostType.RealBalance,
            Locale.Instance.GetString("confirmation_ask_description"),
            needQuestionLabel,
            "yes",
            "no",
            true);
        mPurchaseDialog = dialog;
    }

    /// <summary>
    /// _type picks the market tab opened on confirm: Gold for game_balance, Reals for real_balance.
    /// Any other value gets no extra handler.
    /// </summary>
    private void ShowNotEnoughResources(string _type, Action _onSwitch = null)
    {
        string title = Locale.Instance.GetString("not_enough_resources_title");
        string description = Locale.Instance.GetString("not_enough_resources");
        DialogYesNoMediator dialog = MarketController.CreateYesNoDialog(OnMarketPurchaseConfirmed);
        if (_type == GAME_BALANCE)
        {
            dialog.OnConfirm += OnBuyMoneyConfirmed;
        }
        else if (_type == "real_balance")
        {
            dialog.OnConfirm += OnBuyCrystalsConfirmed;
        }
        dialog.InitYesNo(title, description, "yes", "no");
        mNotEnoughResourcesDialog = dialog;
    }
		
	/// <summary>
	/// Logs the shop funnel event and opens treasures filtered to real currency; the answer flag is
	/// not read.
	/// </summary>
	private void OnBuyCrystalsConfirmed(bool _answer)
	{
        UserEventLog.LogEvent(UserEventType.Funnel, 1f, new FunnelEventType(FunnelObject.Shop, "open_shop"));

		DialogMarketMediatorBase marketDialog = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
        marketDialog.Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals);
	}
	
	/// <summary>
	/// Same as OnBuyCrystalsConfirmed, but opens the gold filter.
	/// </summary>
	private void OnBuyMoneyConfirmed(bool _answer)
	{
        UserEventLog.LogEvent(UserEventType.Funnel, 1f, new FunnelEventType(FunnelObject.Shop, "open_shop"));

		DialogMarketMediatorBase marketDialog = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
        marketDialog.Init(MarketCategories.Treasures, MarketCategoriesFilters.Gold);
	}

    private void OnMarketPurchaseConfirmed()
    {
    }

    /// <summary>
    /// The select skill state and then the confirmation state handle back themselves, in that
    /// order. In any other case, including the replace and learning states, the screen closes.
    /// </summary>
    public void OnBackButtonPress()
    {
        if (NGUITools.GetActive(mSelectSkillState.gameObject))
        {
            mSelectSkillState.OnBackButtonClicked();
        }
        else if (NGUITools.GetActive(mConfirmationState.gameObject))
        {
            mConfirmationState.OnBackButtonClicked();
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// Keeps the counters in step with the player's balances after OnCreate sets them.
    /// </summary>
    private void OnValueChanged(PlayerModelEvent _event)
    {
        if (_event.ValueType == PlayerEventType.GAME_BALANCE)
        {
            if (mGameBalanceLable != null)
                mGameBalanceLable.Value = _event.Model.GameBalance;
        }
        else if (_event.ValueType == PlayerEventType.REAL_BALANCE)
        {
            if (mRealBalanceLable != null)
                mRealBalanceLable.Value = _event.Model.RealBalance;
        }
    }

    /// <summary>
    /// The balance buttons open the same market tabs as the not-enough-resources dialog, without
    /// the funnel event.
    /// </summary>
    private void GameBalanceButtonClickHandler()
    {
        DialogMarketMediatorBase marketDialog = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
        marketDialog.Init(MarketCategories.Treasures, MarketCategoriesFilters.Gold);
    }

    private void RealBalanceButtonClickHandler()
    {
        DialogMarketMediatorBase marketDialog = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
        marketDialog.Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals);      
    }

    public void OnBackButton()
    {
        OnBackButtonPress();
    }
}
