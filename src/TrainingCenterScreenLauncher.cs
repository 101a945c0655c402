/*
 * Opens the training center screen for a chosen dragon and feeds it loaded assets.
 * OnDragonSelected builds the screen, then starts arena, dragon and dummy loads, and each load
 * callback stores its object and reports progress. Once all three are stored, the screen receives
 * them, and is first initialized if it was not already. After that, dragon loads started by
 * DragonChanged go to OnChangedDragonLoaded instead. ScreenClosed restores the camera and input,
 * clears the stored objects and unloads assets.
 */
using Garsatia.Gui;
using UnityEngine;

public class TrainingCenterScreenLauncher : ITrainingCenterDragonSelectionInitiator, ITrainingCenterScreenController
{
    private readonly DLFTrainingCenterMapObjectModel _tcModel;
    private DLFTrainingCenterResourcesLoader mResourceLoader;
    private IServiceContainer container;
    private DLFScreenTrainingCenterMediator mTrainingCenterScreen;
    private DragonObjectModel mDragonObjectModel;


    /// <summary>
    /// Set when the three assets are handed to the screen. It keeps the handover from repeating and
    /// sends later dragon loads to the change path.
    /// </summary>
    private bool mDialogShown;

    private GameObject mLoadedArena;
    private GameObject mLoadedDragon;
    private GameObject mLoadedDummyDragon;

    public TrainingCenterScreenLauncher(DLFTrainingCenterMapObjectModel tcModel, IServiceContainer _container)
    {
        _tcModel = tcModel;
        container = _container;
    }

    public DragonObjectModel CurrentDragon
    {
        get
        {
            return mDragonObjectModel;
        }
    }

    public void OnDragonSelected(DragonObjectModel _dragonModel)
    {
        // The loader and its event subscriptions are created only once. Repeated selections reuse
        // them instead of adding duplicate handlers.
        if (mResourceLoader == null)
        {
            mResourceLoader = new DLFTrainingCenterResourcesLoader();
            mResourceLoader.ArenaObjectLoaded += ArenaObjectLoaded;
            mResourceLoader.DragonObjectLoaded += DragonObjectLoaded;
            mResourceLoader.DummyDragonLoaded += DummyDragonLoaded;
            mResourceLoader.SkillFXLoaded += SkillFXLoaded;
        }

        mDragonObjectModel = _dragonModel;
        mTrainingCenterScreen = GuiManager.I.CreateView<DLFScreenTrainingCenterMediator>();
        mTrainingCenterScreen.InitLauncher(this);

        // ShowGUIBeforeLoading decides whether full initialization happens now or after all loads
        // finish. Until then, only the dragon info is displayed.
        if (mTrainingCenterScreen.ShowGUIBeforeLoading)
        {
            InitTrainingCenterScreen();
        }
        else
        {
            mTrainingCenterScreen.DisplayDragonInfo(mDragonObjectModel);
        }

        // The loader is initialized before the screen is told loading has started and before any
        // Start call.
        mResourceLoader.Init();

        mTrainingCenterScreen.OnLoadingTasksStarted();

        mResourceLoader.StartArenaLoading();
        mResourceLoader.StartDragonLoading(_dragonModel);
        mResourceLoader.StartDummyDragonLoading();
    }

    private void InitTrainingCenterScreen()
    {
        // StateId 3 selects the learning-state initialization. Any other value uses the normal
        // Init.
        if (_tcModel.StateId == 3)
        {
            mTrainingCenterScreen.InitLearningState(_tcModel, mDragonObjectModel);
        }
        else
        {
            mTrainingCenterScreen.Init(_tcModel, mDragonObjectModel);
        }
    }

    private void DummyDragonLoaded(GameObject _obj)
    {
        // Each of the three asset callbacks reports one finished task before storing its object.
        // Skill FX reports through OnSkillLoaded instead.
        mTrainingCenterScreen.OnLoadingTaskFinished();
        mLoadedDummyDragon = _obj;
        CheckAllResourcesLoaded();
    }

    private void DragonObjectLoaded(GameObject _obj)
    {
        mTrainingCenterScreen.OnLoadingTaskFinished();
        mLoadedDragon = _obj;
        // Before the first handover, a dragon load counts toward the set of three. After it, the
        // load is a dragon swap passed straight to the screen.
        if (!mDialogShown)
        {
            CheckAllResourcesLoaded();
        }
        else
        {
            mTrainingCenterScreen.OnChangedDragonLoaded(mLoadedDragon);
        }
    }

    private void ArenaObjectLoaded(GameObject _obj)
    {
        mTrainingCenterScreen.OnLoadingTaskFinished();
        mLoadedArena = _obj;
        CheckAllResourcesLoaded();
    }

    private void SkillFXLoaded()
    {
        mTrainingCenterScreen.OnSkillLoaded();
    }

    private void CheckAllResourcesLoaded()
    {
        // The handover happens once, after all three references are non-null. The arrival order
        // does not matter.
        if (!mDialogShown && mLoadedArena != null && mLoadedDragon != null && mLoadedDummyDragon != null)
        {
            mDialogShown = true;

            if (!mTrainingCenterScreen.ShowGUIBeforeLoading)
            {
                InitTrainingCenterScreen();
            }

            mTrainingCenterScreen.OnTrainingArenaLoaded(mLoadedArena, mLoadedDragon, mLoadedDummyDragon);
        }
    }

    public void LoadFXForSkill(DLFSkillDefiition _skillDefinition)
    {
        // This depends on mResourceLoader, which exists only after OnDragonSelected has run. The
        // same holds for DragonChanged.
        mResourceLoader.StartSkillFXLoading(_skillDefinition);
    }

    public void DragonChanged(DragonObjectModel _dragonModel)
    {
        mResourceLoader.StartDragonLoading(_dragonModel);
    }

    #region ITrainingCenterScreenController

    public void ScreenOpened(Camera _mainCamera)
    {
        // Hides the main camera and disables the current screen's input while the training screen
        // is open. ScreenClosed reverses both.
        container.Use<ICameraMoverSwitcher>().DisableCurrentScreenInput();
        _mainCamera.gameObject.SetActive(false);
    }

    public void ScreenClosed(Camera _mainCamera)
    {
        // A null camera is skipped, but input is still re-enabled and the state is still reset.
        if (_mainCamera != null)
        {
            _mainCamera.gameObject.SetActive(true);
        }
        container.Use<ICameraMoverSwitcher>().EnableCurrentScreenInput();

        // Clearing the references and mDialogShown lets the next selection wait for fresh loads.
        mDialogShown = false;
        mLoadedArena = null;
        mLoadedDragon = null;
        mLoadedDummyDragon = null;

        // The loader itself is kept with its subscriptions, so the next OnDragonSelected reuses
        // it.
        mResourceLoader.UnloadAssets();
    }

    #endregion
}
