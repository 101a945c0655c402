/*
 * Drives the single-dragon screen. Init binds a dragon model to the view model and labels,
 * subscribes to the model's name, rate, feed, armor, level, perk and skill events, points the
 * camera at the dragon's habitat and loads a separate preview copy of the dragon into it. While
 * the screen is open, a timer hides other nearby dragons that fall inside the camera's collider,
 * and a dirty flag lets Update re-lay the right-hand panel at most once per frame. OnCreate maps
 * the fixed buttons and builds a sliding action panel that routes to training, lab, breeding or
 * moving. OnDispose undoes the subscriptions, camera mode, hidden dragons and preview, and may
 * reopen the habitat screen.
 */
using System.Globalization;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;
using System.Collections.Generic;
using System.Linq.Expressions;
using System;
using System.Linq;
using System.Text;
using Assets.Scripts.Gui.Screen;

/// <summary>
/// Screen mediator for one dragon, registered for every platform under the view name
/// "ScreenDragon"; its perk list is fed by binding to ScreenDragonViewModel.PerkItems.
/// </summary>
[PlatformSpecificView(RunPlatform.All, typeof (ScreenDragonMediator), "ScreenDragon")]
public class ScreenDragonMediator : ViewBaseForViewModel<ScreenDragonViewModel>
{
    /// <summary>
    /// Side length in pixels of each action-panel button and of the panel's width; the panel is
    /// four buttons tall, so 4 * 85 = 340.
    /// </summary>
    public const int _buttonSize = 85;
    public const int _buttonMargin = 0;
    [SerializeField]
    UILabel mRateLabel = null;
    [SerializeField]
    UIAnchor mRateAnchor = null;
    [SerializeField]
    UIStretch mBGStretch = null;
    [SerializeField]
    UIButton mInfoButton = null;
    [SerializeField]
    UIButton mMoveButton = null;
    [SerializeField]
    UIButton mSellButton = null;
    [SerializeField]
    UIButton mBookButton = null;
    [SerializeField]
    UIButton mBackButton = null;
    [SerializeField]
    UIButton mBackBackgroundButton = null;
    [SerializeField]
    UIButton mAnimationButton = null;
    [SerializeField]
    UIButton mEvolutionButton = null;
    [SerializeField]
    UIButton mPerkButtonUp = null;
    [SerializeField]
    UIButton mPerkButtonDown = null;
    [SerializeField]
    UILabel mDragonNameLabel = null;
    [SerializeField]
    UILabel mDragonTypeLabel = null;
    [SerializeField]
    CarouselElementList mDragonElements = null;
    [SerializeField]
    GameObject mAmplifierUp = null;
    [SerializeField]
    GameObject mAmplifierDown = null;
    [SerializeField]
    GameObject mPerkBaseElement = null;
    [SerializeField]
    UIGrid mPerkGrid = null;
    [SerializeField]
    UIPanel mPerkPanel = null;
    [SerializeField]
    UIScrollView mPerksScroller = null;

    [SerializeField]
    GameObject mSkillBaseElement = null;
    [SerializeField]
    UIGrid mSkillGrid = null;
    [SerializeField]
    private DragonRankLabel mRank;

    [SerializeField] UIButton mSprayButton = null;

    [SerializeField] UIButton mArmorButton = null;
    [SerializeField] private TextureLoaderMediator mArmorTexture;
    [SerializeField] private RarityRatingElement mArmorStars;
    [SerializeField] private UILabel mNoArmorLabel;
    [SerializeField] private Layout mRightLayout;

    [SerializeField] private RarityRatingElement mDragonRarity;


    [SerializeField] private Layout layoutBottomButtons;

    [SerializeField] private NGUIEventTrigger[] eventTriggers = null;

    /// <summary>
    /// Dragon shown by this screen; set in Init and read by nearly every handler, so handlers
    /// assume Init has run.
    /// </summary>
    public DragonObjectModel _dragon;
    public DragonDefinition _dragonDef;
    /// <summary>
    /// Habitat view the dragon lives in; stays null when Init finds no habitat view, which also
    /// makes ReturnToScreen false on dispose.
    /// </summary>
    HabitatMapObjectView _habitatView;
    /// <summary>
    /// Fires CameraTimerIsUpHandler after _dragonCheckTime seconds; created on the game camera's
    /// object and stopped in OnDispose.
    /// </summary>
    Timer _checkEnvironmentTimer;
    public float _dragonCheckTime = 1.0f;
    /// <summary>
    /// Distance from the habitat within which other dragons are collected into _dragons; compared
    /// squared, so 20 gives 400.
    /// </summary>
    public float _dragonRadius = 20.0f;

    /// <summary>
    /// Name of the most recently requested preview resource; a load callback whose object name
    /// differs from it is treated as stale and discarded.
    /// </summary>
    private string _loadResourceName;

    /// <summary>
    /// Cleared by Move so that disposing the screen does not reopen the habitat screen while the
    /// dragon is being placed.
    /// </summary>
    bool _backToHabitatScreenMode = true;
    /// <summary>
    /// Preview instance loaded into the habitat; replaced on each successful load and destroyed by
    /// DestroyPreview.
    /// </summary>
    Creature _previewDragon;
    /// <summary>
    /// Other dragons near the habitat, collected once in Init; the timer handler may deactivate
    /// them and OnDispose reactivates any that are inactive.
    /// </summary>
    Transform[] _dragons;

    /// <summary>
    /// Dragon level at Init time; OnDispose compares it with the current level to decide whether
    /// the map view must switch to its grown state.
    /// </summary>
    int _initialLevel = 0;
    FeedViewModel _feedViewModel;
    /// <summary>
    /// Dirty flag for the right panel layout; set by armor and dragon updates and consumed by the
    /// next Update.
    /// </summary>
    bool mRepositionRightPanel;


    #region dependencies

    ICameraMoverSwitcher cameraMoverSwitcher { get { return this.Use<ICameraMoverSwitcher>(); } }

    #endregion dependencies

    public HabitatMapObjectView HabitatView { get { return this._habitatView; } }

    List<ScreenDragonPerkElement> _perkElements =new List<ScreenDragonPerkElement>();
    List<ScreenDragonSkillElement> _skillElements =new List<ScreenDragonSkillElement>();

    GameInput.IInputAdapter inputAdapter { get { return this.Use<GameInput.IInputAdapter>(); } }

    /// <summary>
    /// Hides the perk template so only clones are visible, clears and hides the rarity stars until
    /// the first timer tick shows them, and makes the skill grid transparent until its first
    /// reposition completes.
    /// </summary>
    void Awake()
	{
		NGUITools.SetActive(mPerkBaseElement, false);
		if (mDragonRarity != null)
		{
			mDragonRarity.ClearAllStars();
			NGUITools.SetActive(mDragonRarity.gameObject, false);
		}
        mSkillGrid.GetComponent<UIPanel>().alpha = 0f;
    }

    /// <summary>
    /// Looks the dragon up in the models pool and throws when the id has no DragonObjectModel, so
    /// callers never reach the model overload with null.
    /// </summary>
    public void Init(int dragonId)
    {
        DragonObjectModel dragonModel = this.DataCenter.ModelsPool.GetObjectModel(dragonId) as DragonObjectModel;
        if(dragonModel==null)
        {
            throw new Exception("Error while init ScreenDragonMediator: model doesn't exists for dragon id "+dragonId);
        }
        Init(dragonModel);
    }

    /// <summary>
    /// Order matters here: the feed view model receives the dragon before
    /// SelectEvolutionOrFeedButton reads its feed-button flag, and _dragon is assigned before
    /// anything that reads it.
    /// </summary>
    public void Init(DragonObjectModel dragon)
    {
        var feedView = GetComponentInChildren<Assets.Scripts.Gui.Screen.FeedView>();
        _feedViewModel = feedView.ViewModel;
        _feedViewModel.Dragon = dragon;
        SkipFirstCycle();

        // Any open dialog is closed before the screen fills itself in.
        if (GuiManager.I.Dialog.Current != null)
        {
            GuiManager.I.Dialog.CloseAll(true);
        }
        _dragon = dragon;
        _dragonDef = _dragon.Definition;

        ViewModel.Init(dragon);

        mDragonTypeLabel.text = _dragon.Definition.Name;
        // Rarity is checked from the highest tier down, so a unique dragon gets the unique color
        // and never the rare one; lower rarities keep the label's default color.
        if (_dragonDef.Rarity >= Rarity.Unique)
        {
            mDragonTypeLabel.color = Constants.UniqueTypeNameColor;
        }
        else if (_dragonDef.Rarity >= Rarity.Rare)
        {
            mDragonTypeLabel.color = Constants.RareTypeNameColor;
        }

        // On a map other than the player's own, the actions that change the dragon are hidden and
        // the back button and rate label are shifted to fill the gap; armor and spray clicks are
        // mapped only on the local map.
        if (SocialManager.Instance.MapState != MapSocialState.LOCAL_MAP)
        {
            NGUITools.SetActive(mMoveButton.gameObject, false);
            NGUITools.SetActive(mSellButton.gameObject, false);
            NGUITools.SetActive(mEvolutionButton.gameObject, false);
            NGUITools.SetActive(mInfoButton.gameObject, false);
            NGUITools.SetActive(mBookButton.gameObject, false);

            //hide spray button
            if (mSprayButton != null)
            {
                NGUITools.SetActive(mSprayButton.gameObject, false);
            }

            mBackButton.gameObject.transform.localPosition = Vector2.zero;
            mRateAnchor.pixelOffset.y += 15f;
        }
        else
        {
            SelectEvolutionOrFeedButton();
            _dragon.OnArmorChanged += UpdateDragonArmor;
            Events.Map(mArmorButton.onClick, ShowArmoryDialog);
            if (mSprayButton != null)
            {
                Events.Map(mSprayButton.onClick, OnSprayButtonClick);
            }
        }
        // Armor is shown here as well as later so it is set even when Init returns early for a
        // missing habitat.
        UpdateDragonArmor();

        mDragonElements.SetElements(_dragonDef.ElementTypes, ElementIconType.DragonIcon);

        // Each label handler is called once for the current value before subscribing, so the
        // screen is filled without waiting for a change event.
        OnDragonNameChanged();
        _dragon.OnNameChanged += OnDragonNameChanged;

        _dragon.OnFeedCounterChanged += OnDragonFeedCounterChanged;

        OnDragonRateChanged();
        _dragon.OnRateChanged += OnDragonRateChanged;

        _dragon.OnSkillSlotsChanged += OnDragonSkillSlotsChanged;

        // Without a habitat view the rest of Init (camera, nearby dragons, timer, preview, perks,
        // rank, tutorial hooks) is skipped.
        _habitatView = MapView.GetView(_dragon.LocationId) as HabitatMapObjectView;
        if (_habitatView == null)
        {
            return;
        }

        var dragonView = MapView.GetView(_dragon.ItemId) as DragonObjectView;

        // Switches the camera to orbit the habitat's camera point around its dragon view point;
        // OnDispose switches back with GoBackToPlaneMover.
        cameraMoverSwitcher.GoToSphereMover(_habitatView.Habitat.CameraPointObject,
            _habitatView.Habitat.DragonViewPointObject.position,
            new int[] {_habitatView.Habitat.gameObject.GetInstanceID()});

        HabitatMapObjectModel habitat = _habitatView.Model;
        List<int> dragonsId = habitat.DragonsId;
        List<Transform> dragons = new List<Transform>();
        // Collects map dragons that do not belong to this habitat, are active, and lie within
        // _dragonRadius of it; for an offset of (15, 0, 10) the squared distance 325 is under 400,
        // so that dragon is kept.
        foreach (int item in MapView.Items)
        {
            if (dragonsId.Contains(item))
            {
                continue;
            }

            DragonObjectView otherDragonView = MapView.GetView(item) as DragonObjectView;

            if (otherDragonView == null) continue;

            if (otherDragonView.GameInstance == null) continue;
            if (!otherDragonView.GameInstance.activeSelf) continue;
            if ((otherDragonView.GameInstance.transform.position - _habitatView.Habitat.transform.position).sqrMagnitude < _dragonRadius * _dragonRadius)
            {
                dragons.Add(otherDragonView.GameInstance.transform);
            }
        }
        _dragons = dragons.ToArray();

        // The timer lives on the camera object and triggers once after _dragonCheckTime; its
        // handler hides collected dragons that block the view.
        _checkEnvironmentTimer = Timer.Create<DummyTimer>(GameCamera.Camera.gameObject);
        _checkEnvironmentTimer.OnTimeIsUp += CameraTimerIsUpHandler;
        _checkEnvironmentTimer.SetTime(_dragonCheckTime, 0);

        _initialLevel = _dragon.Level;

        InitDragon(dragonView, _habitatView);

        _dragon.OnPerksSelectionAvailable += OnPerksSelectionAvailable;
        // Pending perk choices open the selection dialog right away, but only on the player's own
        // map.
        if (_dragon.PerksAvailable.Count > 0
            && SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP)
        {
            OnPerksSelectionAvailable();
        }

        UpdateDragonArmor();
        UpdateDragonRarity();

        mDragonElements.SetElements(_dragonDef.ElementTypes, ElementIconType.DragonIcon);

        OnDragonSkillsChanged();

        mRank.Setup(_dragon);

        UpdateBackground();
        // Named objects are registered for the tutorial system to find and highlight.
        RegisterTutorialObject("MoveButton", mMoveButton.gameObject);
        RegisterTutorialObject("InfoButton", mInfoButton.gameObject);
        RegisterTutorialObject("SellButton", mSellButton.gameObject);
        RegisterTutorialObject("BackButton", mBackButton.gameObject);
        RegisterTutorialObject("BackButtonBg", mBackBackgroundButton.gameObject);
        RegisterTutorialObject("DragonBookButton", mBookButton.gameObject);
    }

    /// <summary>
    /// A feed change can move the dragon to its final level, so the action panel is closed and the
    /// evolution/feed choice and armor state are recomputed.
    /// </summary>
    void OnDragonFeedCounterChanged(GameModelEvent obj)
    {
        HideActionPanel();
        SelectEvolutionOrFeedButton();
        UpdateDragonArmor();
    }

    /// <summary>
    /// Whenever the view model's PerkItems changes, the binding assigns the Perks property, whose
    /// setter rebuilds the perk elements.
    /// </summary>
    protected override void PrepareBindings()
    {
        Bind(() => Perks, vm => vm.PerkItems);
    }

    public override ViewType ViewType { get; } = ViewType.Screen;

    /// <summary>
    /// Layout requests raised by several handlers in one frame are coalesced into a single
    /// RepositionRightPanel call here.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (!mRepositionRightPanel)
        {
            return;
        }

        RepositionRightPanel();
        mRepositionRightPanel = false;
    }

    /// <summary>
    /// Re-lays the right column, then sizes the rank label's parent widget to the armor button
    /// height plus the rank mark height, rounded up; for 60.2 and 30 it becomes 91.
    /// </summary>
    private void RepositionRightPanel()
    {
        if (mRightLayout != null)
        {
            mRightLayout.Reposition();
        }

        // Меняем позицию rank-лейбла в зависимости от позиции кнопки armor:
        Bounds armorButtonBounds = NGUIMath.CalculateRelativeWidgetBounds(mArmorButton.transform);
        Bounds rankMarkBounds = NGUIMath.CalculateRelativeWidgetBounds(mRank.transform);
        mRank.transform.parent.GetComponent<UIWidget>().height = 
            Mathf.CeilToInt(armorButtonBounds.size.y + rankMarkBounds.size.y);

        // The handler is added just before repositioning so the grid's first completed layout
        // makes the skill panel visible; OnSkillsReposition removes itself.
        mSkillGrid.onReposition += OnSkillsReposition;
        mSkillGrid.Reposition();
    }

    float actualHeight
    {
        get { return GuiManager.Height; }
    }



    void UpdateDragonRarity()
    {
        if (mDragonRarity != null)
        {
            mDragonRarity.SetRarity(_dragonDef.Rarity);
        }
    }

    /// <summary>
    /// Shows the armor button only once the dragon reaches the battle level; on another player's
    /// map it is also required that the dragon already wears armor. The optional event parameter
    /// lets this serve both as an OnArmorChanged handler and as a direct call.
    /// </summary>
    private void UpdateDragonArmor(GameModelEvent _event = null)
    {
        bool dragonCanBeArmored = _dragon.Level >= DataCenter.Definitions.DLFCommonDefinition.DragonLevelForBattleRequire;
        var hasArmor = _dragon.ArmorId != null;
        if (SocialManager.Instance.MapState != MapSocialState.LOCAL_MAP && !hasArmor)
        {
            dragonCanBeArmored = false;
        }
        NGUITools.SetActive(mArmorButton.gameObject, dragonCanBeArmored);

        // The layout is marked dirty even when the button is hidden, because the button's
        // visibility changes the right column.
        mRepositionRightPanel = true;

        if (!dragonCanBeArmored)
        {
            return;
        }

        NGUITools.SetActive(mArmorStars.gameObject, hasArmor);
        NGUITools.SetActive(mArmorTexture.gameObject, hasArmor);
        NGUITools.SetActive(mNoArmorLabel.gameObject, !hasArmor);

        if (hasArmor)
        {
            mArmorStars.ClearAllStars();
            // The armor id indexes the forge storage for the instance, whose TypeId gives the
            // armor definition with the icon and rarity.
            var armorInstance = DataCenter.ForgeStorage.Items[_dragon.ArmorId.Value];
            var armorDef = DataCenter.Definitions.Armors.GetArmor(armorInstance.TypeId);

            // The loader's own loading indicator is hidden before starting the icon load.
            NGUITools.SetActive(mArmorTexture.LoadingElement.gameObject, false);
            mArmorTexture.LoadTexture(armorDef.IconId, false);
            mArmorStars.SetRarity(armorDef.Rarity);
        }
        else
        {
            mNoArmorLabel.text = Locale.Get("no_armor_label");
        }

        // Skill elements are rebuilt because the armor block sits in the same column and can
        // change their layout.
        OnDragonSkillsChanged();
    }

    private void ShowArmoryDialog()
    {
        var wearDialog = new WearDragonInspector(DataCenter);
        wearDialog.TryWearDragon(_dragon);
    }

    /// <summary>
    /// Runs the stretch component for one frame's worth of work by invoking its Start and Update
    /// through messages, then disables it again so it does not recompute every frame.
    /// </summary>
    private void UpdateBackground()
    {
        if (!mBGStretch)
        {
            return;
        }

        mBGStretch.enabled = true;
        mBGStretch.SendMessage("Start");
        mBGStretch.SendMessage("Update");
        mBGStretch.enabled = false;
    }

    /// <summary>
    /// Deactivates each collected dragon that is active and whose position lies inside the camera
    /// collider's bounds, so it does not block the habitat view; destroyed transforms are skipped
    /// by the Unity null check. Also reveals the rarity stars.
    /// </summary>
    void CameraTimerIsUpHandler(Timer timer)
    {
        Bounds bounds = GameCamera.Camera.GetComponent<Collider>().bounds;
        foreach (Transform dragon in _dragons)
        {
            if (dragon && dragon.gameObject.activeInHierarchy && bounds.Contains(dragon.position))
            {
                dragon.gameObject.SetActive(false);
            }
        }
        if (mDragonRarity != null)
        {
            NGUITools.SetActive(mDragonRarity.gameObject, true);
            UpdateDragonRarity();
        }
    }
    /// <summary>
    /// Reaching level 4 reloads the preview through InitDragon, whose resource id is recomputed
    /// from the dragon; at other levels only the spray button and background are refreshed.
    /// </summary>
    void LevelChanged(GameModelEvent _event)
    {
        var dragonView = MapView.GetView(_event.Model.ItemId) as DragonObjectView;
        if (_dragon.Level == 4)
        {
            InitDragon(dragonView, _habitatView);
        }
        else
        {
            UpdateSprayButton();
            UpdateBackground();
        }
    }

    /// <summary>
    /// Puts the dragon's map creature into the habitat, then asynchronously loads and places a
    /// separate preview instance; returns early with a log when the habitat or its component is
    /// missing.
    /// </summary>
    public void InitDragon(DragonObjectView dragonView, HabitatMapObjectView habitatView)
    {
        if (habitatView == null || habitatView.Habitat == null)
        {
            DebugLogs.D.Log("Common", "Can't find habitat or its view wasn't initialized");
            return;
        }
        if (_dragon != null)
        {
            // Removing before adding keeps a single subscription, since InitDragon runs again from
            // LevelChanged.
            _dragon.OnLevelChanged -= LevelChanged;
            _dragon.OnLevelChanged += LevelChanged;
        }
        habitatView.Habitat.ShowCreature(dragonView.Creature);

        string resourceName = DragonObjectView.GetPreviewId(_dragon);
        _loadResourceName = resourceName;
        // Earlier pending callbacks for the same resource are dropped so only this request's
        // callback applies.
        ResourceStorage.Instance.RemoveCallBacks(resourceName, this);
		ResourceStorage.Instance.Get<UnityEngine.Object>(resourceName, this, (_o) =>
		{
			// If the screen was disposed before the load finished, the resource is released and
			// nothing is created.
			if (IsDisposed)
			{
				ResourceStorage.Instance.Unload(resourceName);
				return;
			}
			if (_o == null)
			{
				DebugLogs.D.Log("Resources", "Can't load object with name " + resourceName);
				return;
			}
			// A loaded object whose name is not the latest requested resource comes from an older
			// request; it is unloaded (or logged when unnamed) and ignored.
			if (_loadResourceName != _o.name)
            {
                if (string.IsNullOrEmpty(_o.name))
                {
                    DebugLogs.D.LogError("Resources",
                        string.Format("some dragon in {0} have no name", resourceName));
                }
                else
                {
                    ResourceStorage.Instance.Unload(_o.name);
                }
                return;
            }
            var instance = Use<Instantiator>().InstantiateAtParent(habitatView.Habitat.transform, _o);
			if (instance == null)
			{
				DebugLogs.D.Log("Resources", "Can't instantiate object from " + resourceName);
				return;
			}
			// The randomizer component is removed from the preview copy.
			var randomizer = instance.GetComponent<AnimationRandomizer>();
            if (randomizer != null)
            {
                UnityEngine.Object.Destroy(randomizer);
            }
            // false keeps the bundle loaded, because the old preview may share the resource name
            // of the object just delivered.
            DestroyPreview(false);
            _previewDragon = instance.GetComponent<Creature>();
            habitatView.Habitat.ReplaceDragon(_previewDragon);
            _feedViewModel.PreviewDragon = _previewDragon;
            if (_previewDragon != null)
            {
                // The preview's size follows the dragon's level through LevelToGrow.
                _previewDragon.Grow = DragonObjectView.LevelToGrow(_dragon.Level);
            }
        }, false, true);

        UpdateSprayButton();
        UpdateDragonArmor();
        mRepositionRightPanel = true;
    }

    /// <summary>
    /// Shows the spray button only on the player's own map when GetLabToSprayIn returns a lab and
    /// the dragon either has one element and EvolutionCounter above zero, or has several elements
    /// and level above 9; &amp;&amp; binds tighter than ||, so two elements at level 10 qualify.
    /// </summary>
    private void UpdateSprayButton()
    {
        if (mSprayButton == null)
        {
            return;
        }

        bool visible =
            // My map
            SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP
            // Есть свободная лаборатория
            && GetLabToSprayIn() != null
            // Явовляется виверной с собоими слотами или доступен выбор
            && (_dragon.ElementCount == 1 && _dragon.EvolutionCounter > 0 || _dragon.ElementCount > 1 && _dragon.Level > 9);

        NGUITools.SetActive(mSprayButton.gameObject, visible);
    }

    /// <summary>
    /// Opens the spray dialog with the returned lab; if there are no labs at all it opens the
    /// market on the magic lab; when labs exist but none is returned, nothing happens.
    /// </summary>
    private void OnSprayButtonClick()
    {
        var lab = GetLabToSprayIn();
        int labCount = GetLabCount();

        if (lab != null)
        {
            var dialog = GuiManager.I.ShowDialog<DialogSprayDragonMediator>();
            dialog.Init(_dragon, lab);
            // Confirming the spray closes this screen.
            dialog.OnConfirmSpray += Close;
        }
        else if (labCount == 0)
        {
            // Нет лабораторий. Предложить купить
            GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init(null, null, "magic_lab", true, true, null);
        }
    }

    /// <summary>
    /// Проверяет, можно ли выполнить обливку.
    /// </summary>
    /// <returns> Возвращает лабораторию, если выполнение возможно, и null в противном случае </returns>
    private MagicLabMapObjectModel GetLabToSprayIn()
    {
        // Takes the first magic lab whose StateId is 2, then runs the dragon through the selection
        // filter built from the lab definition; a dragon that is not Available gives null even if
        // a lab is free, and with no lab in state 2 the result is null.
        var pool = Locator.GlobalModel.ModelsPool;
        List<int> labIds = pool.GetMapObjectsOfMapItemType("magic_lab");
        MagicLabMapObjectModel freeLab = null;
        foreach (int modelId in labIds)
        {
            var lab = pool.GetObjectModel(modelId) as MagicLabMapObjectModel;
            if (lab.StateId == 2) // isActiveState
            {
                freeLab = lab;
                break;
            }
        }

        var labdef = Locator.Def.GetDefinition<MagicLabDefinition>("magic_lab");
        DragonSelectionFilter filter = new DragonSelectionFilter
        {
            Level = labdef.MinSparyLevel,
            SingleElement = true,
            MinEssencesCount = 1,
            Elements = 0
        };
        var selectionFilter = new DialogDragonSelectionMediator.Filter(filter,
            Locator.Def.CommonDef.EvolutionSprayEssences, null);

        var dragonResult = selectionFilter.CheckDragon(_dragon);
        if (dragonResult != DragonAvailability.Available)
        {
            return null; // вивера не подходит для обливки
        }

        return freeLab;
    }

    /// <summary>
    /// Counts all magic labs on the map regardless of state.
    /// </summary>
    private int GetLabCount()
    {
        var pool = Locator.GlobalModel.ModelsPool;
        List<int> labIds = pool.GetMapObjectsOfMapItemType("magic_lab");

        return labIds.Count;
    }

    void OnDragonNameChanged(GameModelEvent _event = null)
    {
        mDragonNameLabel.text = _dragon.Name;
    }

    /// <summary>
    /// True only when the dragon is at the MaxDragonLevel of its current evolution step,
    /// EvolutionTime is not negative, and it has no activity; EvolutionCounter indexes
    /// EvolutionLevels directly.
    /// </summary>
    bool CanEvloute
    {
        get
        {
            bool isFinalLevel = _dragon.Level == DataCenter.Definitions.CommonDef.
                EvolutionLevels[_dragon.EvolutionCounter].MaxDragonLevel;
            bool hasEvolutionInProgress = _dragon.EvolutionTime < 0;
            bool hasActivities = _dragon.ActivityType != null;
            return isFinalLevel && !hasEvolutionInProgress && !hasActivities;
        }
    }
    /// <summary>
    /// The evolution and feed buttons are kept mutually exclusive. When the feed flag and
    /// CanEvloute differ the state is already consistent and nothing changes; when they are equal,
    /// the evolution button is set to CanEvloute, feed to its opposite, and the bottom row is
    /// re-laid.
    /// </summary>
    void SelectEvolutionOrFeedButton()
    {
        var feedIsVisibe = _feedViewModel.FeedButtonIsVisible;
        var canEvolute = CanEvloute;

        if (feedIsVisibe != canEvolute)
        {
            return;
        }
        NGUITools.SetActive(mEvolutionButton.gameObject, canEvolute);
        _feedViewModel.FeedButtonIsVisible = !canEvolute;

        layoutBottomButtons.Reposition();
    }

    /// <summary>
    /// OK opens the evolution dialog directly; otherwise each status leads to a prompt or, for a
    /// temple needing a click, performs the click and then opens the dialog.
    /// </summary>
    void OnEvolutionButtonClicked()
    {
        EvolutionTempleStatus status;
        EvolutionTempleMapObjectModel temple = GetFirstUnbusyEvolutionTempleOrLastBusy(out status);
        if (status == EvolutionTempleStatus.OK)
        {
            ShowDragonSelectionDialogForEvolution(temple);
            return;
        }
        switch (status)
        {
            case EvolutionTempleStatus.ERROR:
                // ERROR is also the result when there are no temples at all, so this branch does
                // not touch temple, which is null then.
                DialogYesNoMediator yesNoDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
                yesNoDialog.OnConfirm += (act) =>
                {
                    var tempDialog = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
                    tempDialog.Init(MarketCategories.Buildings, MarketCategoriesFilters.Other, "evolution_temple", true, true); 
                    Close();
                };
                // Ты с ума сошёл? Нет у тебя храма эволюции!
                yesNoDialog.InitYesNo(Locale.Instance.GetString("evolution_cant_started"), 
                    Locale.Instance.GetString("evolution_build_temple_first_description"), 
                    Locale.Instance.GetString("go_to"),
                    Locale.Instance.GetString("close"));
                break;
            case EvolutionTempleStatus.NEED_UPGRRADE_TEMPLE:
                CreateFinishTempleActivityDialog("evolution_upgrade_temple_first_description", temple.ItemId);
                break;
            case EvolutionTempleStatus.NEED_CLICK_TEMPLE:
                SharedLogicCommands.Click(temple.ItemId);
                ShowDragonSelectionDialogForEvolution(temple);
                break;
            case EvolutionTempleStatus.NEED_FINISH_UPGRADE:
                CreateFinishTempleActivityDialog("evolution_finish_temple_action_first_description", temple.ItemId);
                break;
            case EvolutionTempleStatus.NEED_FINISH_PROCESS:
                CreateFinishTempleActivityDialog("evolution_finish_temple_action_first_description", temple.ItemId);
                break;
        }
    }
	
	/// <summary>
	/// Opens the evolution dialog for this dragon and then navigates to the temple, which closes
	/// this screen.
	/// </summary>
	void ShowDragonSelectionDialogForEvolution(EvolutionTempleMapObjectModel temple)
	{
		DialogEvolutionTempleMediator dialog = GuiManager.I.ShowDialog<DialogEvolutionTempleMediator>();
		dialog.Init(temple, _dragon);
        ShowEvolutionTemple(temple.ItemId, string.Empty);
    }

    /// <summary>
    /// Confirming navigates to the temple and asks for its SpeedUpBtn element to be highlighted.
    /// </summary>
    void CreateFinishTempleActivityDialog(string localeKey, int templeId)
    {
        DialogYesNoMediator yesNoDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        yesNoDialog.OnConfirm += (act) =>
        {
            ShowEvolutionTemple(templeId, "SpeedUpBtn");
        };
        yesNoDialog.InitYesNo(Locale.Instance.GetString("evolution_cant_started"), 
            Locale.Instance.GetString(localeKey), 
            Locale.Instance.GetString("go_to"),
            Locale.Instance.GetString("close"));
    }

    /// <summary>
    /// Selects the map object, moves the camera to it, then closes this screen.
    /// </summary>
    void ShowEvolutionTemple(int templeId, string highlightElementName = "")
    {
        Use<INavigationService>().SelectObject(templeId, highlightElementName);
        Use<INavigationService>().TryNavigateToMapObject();
        Close();
    }
    /// <summary>
    /// Starts at ERROR and scans every evolution temple. Each temple's status is decided by the
    /// last matching check: click action beats evolution cap, which beats upgrading, which beats
    /// processing, else OK. An OK temple is returned at once; otherwise the temple with the
    /// greatest numeric status wins, ties going to the later one.
    /// </summary>
    EvolutionTempleMapObjectModel GetFirstUnbusyEvolutionTempleOrLastBusy(out EvolutionTempleStatus status)
    {
        status = EvolutionTempleStatus.ERROR;
        int newStatus;
        int minStatus = (int)status;
        var evolutionTemples = DataCenter.ModelsPool.GetMapObjectsOfMapItemType(MapItemType.evolution.ToString());
        EvolutionTempleMapObjectModel tempTempleModel = null;
        EvolutionTempleMapObjectModel selectedTemple = null;
        foreach (var templeModelId in evolutionTemples)
        {
            tempTempleModel = DataCenter.ModelsPool.GetObjectModel(templeModelId) as EvolutionTempleMapObjectModel;
            newStatus = (int)EvolutionTempleStatus.OK;
            newStatus = tempTempleModel.IsProcessing() ? (int)EvolutionTempleStatus.NEED_FINISH_PROCESS : newStatus;
            newStatus = tempTempleModel.IsUpgrading() ? (int)EvolutionTempleStatus.NEED_FINISH_UPGRADE : newStatus;
            newStatus = _dragon.EvolutionCounter >= (tempTempleModel.Definition as EvolutionTempleDefinition).MaxEvolutionCounter ? (int)EvolutionTempleStatus.NEED_UPGRRADE_TEMPLE : newStatus;
            newStatus = tempTempleModel.HasOnClickAction ? (int)EvolutionTempleStatus.NEED_CLICK_TEMPLE : newStatus;
            // >= lets a later temple with an equal status replace an earlier one.
            if (newStatus >= minStatus)
            {
                minStatus = newStatus;
                selectedTemple = tempTempleModel;
                status = (EvolutionTempleStatus)minStatus;
            }
			if (status == EvolutionTempleStatus.OK)
            {
                return tempTempleModel;
            }
        }
        return selectedTemple;
    }
    /// <summary>
    /// Shows the dragon's rate multiplied by 60, so a rate of 2.5 displays as 150, and shows the up
    /// or down amplifier arrow by the sign of AmplifierChange, neither when it is zero.
    /// </summary>
    void OnDragonRateChanged(GameModelEvent _event = null)
    {
        mRateLabel.text = ToolHelper.StringifyValue(_dragon.CurrentRate * 60);
        NGUITools.SetActive(mAmplifierUp, _dragon.AmplifierChange > 0);
        NGUITools.SetActive(mAmplifierDown, _dragon.AmplifierChange < 0);
    }

    /// <summary>
    /// Destroys any existing perk elements immediately, newest first, then creates one element per
    /// info and lays out the grid; when called from the Perks setter the list has already been
    /// emptied.
    /// </summary>
    protected virtual void InitPerks(List<PerkViewInfo> perkViewInfos)
    {
        if (null == _perkElements)
        {
            _perkElements = new List<ScreenDragonPerkElement>();
        }
        else
        {
            int i = _perkElements.Count;
            ScreenDragonPerkElement tempPerkElement;
            while (i-- > 0)
            {
                tempPerkElement = _perkElements[i];
                DestroyImmediate(tempPerkElement.gameObject);
            }
            _perkElements.Clear();
        }
        foreach (PerkViewInfo perkViewInfo in perkViewInfos)
        {
            CreateElement(perkViewInfo);
        }
        mPerkGrid.Reposition();
    }

    /// <summary>
    /// Clones the inactive template under the grid, activates the clone, routes its click to the
    /// perk info dialog and keeps it for later removal.
    /// </summary>
    void CreateElement(PerkViewInfo perkViewInfo)
    {
        var perkElementObject = NGUITools.AddChild(mPerkGrid.gameObject, mPerkBaseElement);

        NGUITools.SetActive(perkElementObject.gameObject, true);

        var perkElement = perkElementObject.GetComponent<ScreenDragonPerkElement>();

        Events.Map(perkElement.onClick, OnPerkElementClick);

        perkElement.Init(perkViewInfo);

        _perkElements.Add(perkElement);
    }

    /// <summary>
    /// The setter is the binding target: each assignment clears the current elements and builds new
    /// ones from the given list.
    /// </summary>
    public List<PerkViewInfo> Perks
    {
        get { return null; }
        set
        {
            ClearPerkElements();
            InitPerks(value);
        }
    }

    /// <summary>
    /// The test reduces to localPosition.y &gt; 0; with a cell height of 50 and y at 30 the
    /// scroller moves by -50.
    /// </summary>
    public void OnPerkButtonUp()
    {
        if (((mPerkGrid.transform.localPosition.y - mPerkGrid.cellHeight) > -mPerkGrid.cellHeight))
        {
            mPerksScroller.MoveRelative(new Vector3(0, -mPerkGrid.cellHeight, 0f));
        }
    }

    /// <summary>
    /// Scrolls by one cell while grid y plus one cell stays below the clip region's height; with
    /// cell 50 and clip height 200, y = 100 gives 150 and scrolls.
    /// </summary>
    public void OnPerkButtonDown()
    {
        if (mPerkGrid.transform.localPosition.y + mPerkGrid.cellHeight < mPerkPanel.baseClipRegion.w)
        {
            mPerksScroller.MoveRelative(new Vector3(0, mPerkGrid.cellHeight, 0f));
        }
    }

    /// <summary>
    /// The new-skills dialog appears only when this level adds a slot, the dragon can fight, the
    /// old tutorial is not running and the level equals the battle level requirement; skills are
    /// rebuilt in every case.
    /// </summary>
    void OnDragonSkillSlotsChanged(GameModelEvent _event = null)
    {
        if (DataCenter.Definitions.DragonSlotsAvailabilityDefinition.IsLevelForNewSlot(_dragon) && _dragon.Definition.CanFight && !TutorialModel.InTutorialOld && Locator.Def.DLFCommonDefinition.DragonLevelForBattleRequire == _dragon.Level)
        {
            DLFDialogDragonNewSkillsMediator dialog = GuiManager.I.ShowDialog<DLFDialogDragonNewSkillsMediator>();
            dialog.Init(_dragon);
        } 

        OnDragonSkillsChanged();
    }

    /// <summary>
    /// Rebuilds one skill element per selected skill id, looked up by its string form in the skill
    /// definitions; fighting is impossible below the battle level, so the grid stays empty then.
    /// </summary>
    void OnDragonSkillsChanged()
    {
        ClearSkillElements();

        if(!_dragon.Definition.CanFight || _dragon.Level < Locator.Def.DLFCommonDefinition.DragonLevelForBattleRequire)
        {
            return;
        }

        var selectedSkills = new List<DLFSkillDefiition>();
        foreach (int skillId in _dragon.SelectedSkills)
        {
            DLFSkillDefiition def = Locator.Def.DLFSkillsDefinition.Skills[skillId.ToString()];
            selectedSkills.Add(def);
        }

        foreach (var skillDef in selectedSkills)
        {
            var gameObject = NGUITools.AddChild(mSkillGrid.gameObject, mSkillBaseElement);

            NGUITools.SetActive(gameObject.gameObject, true);

            var skillElement = gameObject.GetComponent<ScreenDragonSkillElement>();

            skillElement.Init(skillDef.SkillId, _dragon);

            _skillElements.Add(skillElement);
        }
        // The grid is laid out directly and then again inside RepositionRightPanel, which also
        // hooks the handler that makes the grid visible.
        mSkillGrid.Reposition();
        RepositionRightPanel();
    }

    /// <summary>
    /// One-shot: unsubscribes itself and turns the skill panel opaque after the first layout.
    /// </summary>
    void OnSkillsReposition()
    {
        mSkillGrid.onReposition -= OnSkillsReposition;
        mSkillGrid.GetComponent<UIPanel>().alpha = 1f;
    }

    /// <summary>
    /// Elements are detached before Destroy because Unity destroys objects at the end of the frame,
    /// and a detached element is no longer a grid child during a same-frame reposition.
    /// </summary>
    void ClearPerkElements()
    {
        foreach (var perkElement in _perkElements)
        {
            Events.Unmap(perkElement.onClick, OnPerkElementClick);

            perkElement.transform.parent = null;
            Destroy(perkElement.gameObject);
        }

        _perkElements.Clear();
    }

    void ClearSkillElements()
    {
        foreach (var skillElement in _skillElements)
        {
            skillElement.transform.parent = null;
            Destroy(skillElement.gameObject);
        }

        _skillElements.Clear();
    }

    /// <summary>
    /// Clicking any perk element opens the same perk info dialog for the dragon.
    /// </summary>
    void OnPerkElementClick()
    {
        var dialog = GuiManager.I.ShowDialog<DialogPerkInfoMediator>(this);
        dialog.Init(_dragon);
    }

    void OnPerksSelectionAvailable(GameModelEvent _event = null)
    {
        var dialog = GuiManager.I.ShowDialog<DialogPerkSelectionMediator>(this);
        dialog.Init(_dragon);
    }

    /// <summary>
    /// Maps the fixed buttons, forwards drag, click and press from the event triggers to the game
    /// input adapter so gestures over this screen still reach the map, and builds the hidden action
    /// panel.
    /// </summary>
    public override void OnCreate()
    {
        Events.Map(mInfoButton.onClick, OnInfoButtonClick);
        Events.Map(mBookButton.onClick, OnBookButtonClick);
        Events.Map(mMoveButton.onClick, OnMoveButtonClick);
        Events.Map(mSellButton.onClick, OnSellButtonClick);
        Events.Map(mBackButton.onClick, OnBackButtonClick);
        Events.Map(mBackBackgroundButton.onClick, OnBackButtonClick);
        Events.Map(mEvolutionButton.onClick, OnEvolutionButtonClicked);
        Events.Map(mAnimationButton.onClick, OnAnimationButtonClick);

        if (mPerkButtonUp != null && mPerkButtonDown != null)
        {
            Events.Map(mPerkButtonUp.onClick, OnPerkButtonUp);
            Events.Map(mPerkButtonDown.onClick, OnPerkButtonDown);
        }

        foreach (var eventTrigger in eventTriggers)
        {
            eventTrigger.Drag += inputAdapter.GenerateDragEvent;
            eventTrigger.Click += inputAdapter.GenerateClickEvent;
            eventTrigger.Press += inputAdapter.GeneratePressEvent;
        }

        _actionPanel = CreateActionPanel();
    }

    /// <summary>
    /// Teardown order: input and model unsubscriptions, perk elements, camera back to plane mode,
    /// timer stopped, hidden dragons reactivated, habitat creatures shown, preview destroyed with
    /// its bundle, then base disposal and possibly the habitat screen.
    /// </summary>
    protected override void OnDispose()
    {
        if (eventTriggers != null)
        {
            foreach (var eventTrigger in eventTriggers)
            {
                eventTrigger.Drag -= inputAdapter.GenerateDragEvent;
                eventTrigger.Click -= inputAdapter.GenerateClickEvent;
                eventTrigger.Press -= inputAdapter.GeneratePressEvent;
            }
        }

        // Removing a handler that was never added does nothing in C#, so armor is unsubscribed
        // even on maps where Init did not subscribe it.
        if (_dragon != null)
        {
            _dragon.OnNameChanged -= OnDragonNameChanged;
            _dragon.OnArmorChanged -= UpdateDragonArmor;
            _dragon.OnLevelChanged -= LevelChanged;

            _dragon.OnFeedCounterChanged -= OnDragonFeedCounterChanged;

            _dragon.OnRateChanged -= OnDragonRateChanged;
            _dragon.OnPerksSelectionAvailable -= OnPerksSelectionAvailable;
            _dragon.OnSkillSlotsChanged -= OnDragonSkillSlotsChanged;
        }

        ClearPerkElements();

        cameraMoverSwitcher.GoBackToPlaneMover();

        if (_checkEnvironmentTimer != null)
        {
            _checkEnvironmentTimer.OnTimeIsUp -= CameraTimerIsUpHandler;
            _checkEnvironmentTimer.Stop();
            _checkEnvironmentTimer = null;
        }

        if (_dragons != null)
        {
            foreach (Transform dragon in _dragons)
            {
                if (dragon != null && !dragon.gameObject.activeInHierarchy)
                {
                    dragon.gameObject.SetActive(true);
                }
            }
        }

        if (MapView != null && _dragon != null)
        {
            var habitat = MapView.GetView(_dragon.LocationId) as HabitatMapObjectView;
            if (habitat != null && habitat.Habitat != null)
            {
                habitat.Habitat.ShowAllCreature();
            }
        }
        DestroyPreview();

        base.OnDispose();

        if (ReturnToScreen)
        {
            GuiManager.I.ShowScreen<ScreenHabitatMediator>(false)
                .Init(_habitatView);
        }

        DragonObjectView dragonView = null;
        // When the dragon crossed into level 4 or above during this screen, a map view with a
        // grown version switches to it.
        if (_dragon.Level != _initialLevel && _dragon.Level >= 4)
        {
            dragonView = MapView.GetView(_dragon.ItemId) as DragonObjectView;
            if (dragonView != null && dragonView.HaveGrownVersion)
            {
                dragonView.GrownStateChanged();
            }
        }
        // The map dragon is stopped, set to walking and reactivated so it resumes on the map after
        // being shown in the habitat.
        dragonView = MapView.GetView(_dragon.ItemId) as DragonObjectView;
        if(dragonView !=null && dragonView.Creature != null)
        {
            dragonView.Creature.Stop();
            dragonView.Creature.SetState(Creature.MoveState.WALK);
            dragonView.GameInstance.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// True only when the feed view left for an outer dialog, Move was not used, a habitat exists
    /// and no other screen is queued.
    /// </summary>
    bool ReturnToScreen
    {
        get
        {
            return _feedViewModel.IsGoneInOuterDialog
                    && _backToHabitatScreenMode
                    && _habitatView != null
                    && this.Use<IGuiManager>().Screen.ScreenToShow == null;
        }
    }

    /// <summary>
    /// Destroys the preview and clears it from the feed view model; the bundle is unloaded by
    /// default, but InitDragon passes false when swapping previews.
    /// </summary>
    void DestroyPreview(bool unloadBundle = true)
    {
        if (_previewDragon != null)
        {
            Destroy(_previewDragon.gameObject);

            _previewDragon = null;
            _feedViewModel.PreviewDragon = _previewDragon;

            if (_dragon != null && unloadBundle)
            {
                ResourceStorage.Instance.Unload(DragonObjectView.GetPreviewId(_dragon));
            }
        }
    }

    /// <summary>
    /// Plays a random idle animation and the dragon type's sound on the preview, if one is loaded.
    /// </summary>
    void OnAnimationButtonClick()
    {
        if (_previewDragon != null)
        {
            _previewDragon.RandomIdle();
            _previewDragon.PlayCreatureSound(_dragon.TypeId, false);
        }
    }

    void OnBackButtonClick()
    {
        Close();
    }

    /// <summary>
    /// Blocked dragons and the player's last dragon get an informational dialog; otherwise a
    /// confirmation showing the sell cost in game balance, with a warning when selling would lose
    /// tokens.
    /// </summary>
    void OnSellButtonClick()
    {
        HideActionPanel();
        ResetTool();
        if (_dragon.IsBlocked)
        {
            DialogYesNoMediator okDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(this);
            okDialog.InitOK("Can't sell", string.Format("Can't sell {0}", _dragon.TypeId), "close", false);
        }
        else if (DataCenter.ModelsPool.Dragons.Length <= 1)
        {
            DialogYesNoMediator okDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(this);
            okDialog.InitOK(Locale.Instance.GetString("sell_map_object_title"),
                Locale.Instance.GetString("cant_sell_last_dragon"), "close", false);
        }
        else
        {
            DialogYesNoMediator dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(this);

            var dialogMessage = string.Format(Locale.Instance.
                GetString("sell_map_object_1"), 
                Locale.Instance.GetString(_dragon.Definition.Name));
            var dialogTitle =  Locale.Instance.GetString("sell_map_object_title");
            var dialogBtnOk = Locale.Instance.GetString("sell_map_object_2");

            dialog.InitYesNo(dialogTitle, dialogMessage, dialogBtnOk, _dragon.Definition.SellCost.Cost.Get("game_balance"), DialogYesNoMediator.CostType.GameBalance, null, false);
            dialog.OnConfirm += OnSellConfirm;

            //check tokens
            var tokensLost = SharedLogicQuery.Instance.Tokens.GetTokensLostOnSellDragon(_dragon.ItemId.ToString());
            var containsTokens = tokensLost > 0;
            if (containsTokens)
            {
                dialog.ShowTokenSign(false);
                dialog.ShowWarningText(Locale.Get("tokens_lost_after_sale"));
            }
        }
    }
    /// <summary>
    /// Cancels placement, sends the sell command for this dragon and closes the screen.
    /// </summary>
    void OnSellConfirm(bool dontAskAgain)
    {
        ResetTool();
        SharedLogicCommands.SellItem(_dragon.ItemId, _dragon.TypeId);
        Close();
    }
    /// <summary>
    /// Only the "place" tool is cancelled; other tools stay active.
    /// </summary>
    void ResetTool()
    {
        if (ToolManager.CurrentToolName == "place")
        {
            ToolManager.CancelTool();
        }
    }
    /// <summary>
    /// The move button toggles the sliding action panel.
    /// </summary>
    void OnMoveButtonClick()
    {
        if (_additionalActionsActive)
        {
            HideActionPanel();
        }
        else
        {
            ShowActionPanel();
        }
    }

    bool _additionalActionsActive;
    GameObject _actionPanel;
    /// <summary>
    /// Springs the inner panel up by 340 so the background, built 341 below it, slides into the
    /// clipped area; HideActionPanel springs it back to -1.
    /// </summary>
    void ShowActionPanel()
    {
        const int height = 4 * _buttonSize;
        SpringPanel.Begin(_actionPanel, new Vector3(0, height), 10);
        _additionalActionsActive = true;
    }

    void HideActionPanel()
    {
        SpringPanel.Begin(_actionPanel, new Vector3(0, -1), 10);
        _additionalActionsActive = false;
    }

    /// <summary>
    /// Builds a soft-clipped parent panel of 85 by 340 under the move button, positioned at 55 +
    /// 170 - 5 = 220, with an inner panel holding a background sprite 340 tall at -341 and four
    /// buttons; the atlas is applied when it finishes loading.
    /// </summary>
    GameObject CreateActionPanel()
    {
        const int height = 4 * _buttonSize;
        var parentPanel = new GameObject("ActionPanel", new System.Type[] { typeof(UIPanel) })
            .Init(mMoveButton.gameObject)
            .GetComponent<UIPanel>();
        parentPanel.transform.localPosition = new Vector3(0, 55 + height/2 - 5, 0);
        parentPanel.SetRect(0, 0, _buttonSize, height);
        parentPanel.clipping = UIDrawCall.Clipping.SoftClip;
        var panel = new GameObject("Panel", new System.Type[] { typeof(UIPanel) })
            .Init(parentPanel.gameObject)
            .GetComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
        panel.SetRect(0, 0, _buttonSize, height);
        panel.clipOffset = Vector2.zero;
        UISprite bgSprite = new GameObject("BackGround", new System.Type[] { typeof(UISprite) })
            .Init(panel.gameObject).GetComponent<UISprite>();
        bgSprite.height = height;
        bgSprite.width = _buttonSize;
        bgSprite.transform.localPosition = new Vector3(0, -height - 1);

        Use<IResourceStorage>().Get<GameObject>("Primary", this,
            atlas =>
            {
                bgSprite.atlas = atlas.GetComponent<UIAtlas>();
                bgSprite.spriteName = "bg_panel_quest";
                bgSprite.type = UIBasicSprite.Type.Sliced;
            }, false, true);

        CreateActionButton(bgSprite, 0, "icon_training_0", GotoTrainingCenter);
        CreateActionButton(bgSprite, 1, "icon_magick_tower", GotoMagicLab);
        CreateActionButton(bgSprite, 2, "icon_selection_0", GotoBreedingCave);
        CreateActionButton(bgSprite, 3, "icon_move_0", Move);
        return panel.gameObject;
    }

    void GotoBreedingCave()
    {
        HideActionPanel();
        ProceedContextAction(ActionType.Breeding);
    }

    void GotoMagicLab()
    {
        HideActionPanel();
        ProceedContextAction(ActionType.Destroying);
    }

    void GotoTrainingCenter()
    {
        HideActionPanel();
        ProceedContextAction(ActionType.Training);
    }

    /// <summary>
    /// Turns the view model's verdict into a dialog or navigation; any unlisted value throws.
    /// </summary>
    void ProceedContextAction(ActionType type)
    {
        var action = ViewModel.GetContextAction(type);
        switch (action)
        {
            case ContextAction.DragonLowLevel:
                this.Use<IGuiManager>().CreateView<DialogYesNoMediator>()
                    .InitOK(Locale.Get("low_level_dragon"), ViewModel.FeedDragonText(type), "close", false);
                break;
            case ContextAction.NoBuilding:
                NoBuilding(type);
                break;
            case ContextAction.BuildingBuisy:
                GoToBusyBuilding(type);
                break;
            case ContextAction.ReadyToGo:
                GotoToBuilding(type);
                break;
            case ContextAction.NeedEvolutoin:
                this.Use<IGuiManager>().CreateView<DialogYesNoMediator>()
                    .InitOK(Locale.Get("need_evolution_caption"), Locale.Get("need_evolution_message"), "close", false);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Breeding opens the cave chooser and closes this screen when a cave is chosen; other busy
    /// buildings ask for confirmation, then close and select the building.
    /// </summary>
    void GoToBusyBuilding(ActionType type)
    {
        if (type == ActionType.Breeding)
        {
            var screen = this.Use<IGuiManager>().CreateView<DialogChooseBreedingView>();
            screen.OnChosenCave += Close;
            return;
        }

        var yesNo = this.Use<IGuiManager>().CreateView<DialogYesNoMediator>();
        yesNo.InitYesNo(ViewModel.GetBuisyTitle(type),
            Locale.Get("go_to_building_anyway"), "yes", "no");
        yesNo.OnConfirm += b =>
        {
            Close();
            this.Use<INavigationService>().SelectObject(ViewModel.GetActionBuildingModel(type).ItemId);
        };
    }

    /// <summary>
    /// Offers the market filtered to the building type the action needs, closing this screen on
    /// confirm.
    /// </summary>
    void NoBuilding(ActionType type)
    {
        var yesNo = this.Use<IGuiManager>().CreateView<DialogYesNoMediator>();
        yesNo.InitYesNo(Locale.Get("building_not_found"), ViewModel.BuyBuildingKey(type), "yes", "no");
        yesNo.OnConfirm += b =>
        {
            Close();
            var market = this.Use<IGuiManager>().CreateView<DialogMarketMediatorBase>();
            market.Init(MarketCategories.Buildings, MarketCategoriesFilters.All, ViewModel.ActionBuildingTypeId(type));
        };
    }

    /// <summary>
    /// Opens the dialog matching the action with this dragon preselected; breeding and spraying
    /// close this screen when completed.
    /// </summary>
    void GotoToBuilding(ActionType type)
    {
        switch (type)
        {
            case ActionType.Training:
                var launcher = new TrainingCenterScreenLauncher(ViewModel.GetActionBuildingModel(ActionType.Training) as DLFTrainingCenterMapObjectModel, _container);
                var dialog = this.Use<IGuiManager>().CreateView<DLFDialogTrainingSelectDragonMeditor>();
                dialog.Init(launcher, ViewModel.FirstElement);
                dialog.SetSelected(ViewModel.FirstElement, ViewModel.DragonId);
                break;
            case ActionType.Breeding:
                var breedingDialog = this.Use<IGuiManager>().CreateView<DialogBreedingSelectMediator>();
                breedingDialog.Init(ViewModel.GetActionBuildingModel(type).ItemId, new[] { ViewModel.DragonId.Value }, ViewModel.Dragon.Definition.ElementTypes, true);
                breedingDialog.OnBreed += Close;
                break;
            case ActionType.Destroying:
                var sprayDialog = this.Use<IGuiManager>().CreateView<DialogSprayDragonMediator>();
                sprayDialog.Init(ViewModel.Dragon, ViewModel.GetActionBuildingModel(type) as MagicLabMapObjectModel);
                sprayDialog.OnConfirmSpray += Close;
                break;

            default:
                throw new ArgumentOutOfRangeException(type.GetType().FullName, type, null);
        }
    }

    /// <summary>
    /// Disables the return to the habitat screen, then hands the dragon to the move service, which
    /// switches to the place tool targeting the dragon id formatted in the invariant culture.
    /// </summary>
    private void Move()
    {
        _backToHabitatScreenMode = false;
        this.Use<IMoveDragonService>().Move(_dragon, () =>
        {
            ToolManager.SwitchTool("place");
            ToolManager.SetTarget(_dragon.ItemId.ToString(CultureInfo.InvariantCulture));
        }, false);
    }

    /// <summary>
    /// Creates button i under the background; with parent height 340 the top offset is 170 - 42 =
    /// 128, so buttons sit at 128, 43, -42 and -127. The sprite is set once the atlas loads.
    /// </summary>
    void CreateActionButton(UISprite parent, int i, string spriteName, System.Action click)
    {
        GameObject Go = new GameObject("button" + i, new System.Type[] { typeof(UIButton), typeof(BoxCollider), typeof(UISprite) }).Init(
            parent.gameObject);
        const int subLink = 42;
        int delta = parent.height / 2 - subLink;
        Go.transform.localPosition = new Vector3(0, delta - _buttonSize * i);
        Go.GetComponent<UIButton>().onClick.Add(new EventDelegate(click.Invoke));
        // The collider is sized to _buttonSize.
        Go.GetComponent<BoxCollider>().size = new Vector3(_buttonSize, _buttonSize);
        UISprite sprite = Go.GetComponent<UISprite>();
        sprite.width = _buttonSize;
        sprite.height = _buttonSize;
        sprite.depth = 20;
        Use<IResourceStorage>().Get<GameObject>("Primary", this,
             atlas => { sprite.atlas = atlas.GetComponent<UIAtlas>(); sprite.spriteName = spriteName; }, false, true);
    }

    void OnInfoButtonClick()
    {
        var dialog = GuiManager.I.ShowDialog<DialogDragonInfoMediator>();
        dialog.Init(_dragon, DialogDragonInfoMediator.Tab.Info);
    }

    /// <summary>
    /// Closes the action panel and opens the dragon book with a view model built by the screen's
    /// view model.
    /// </summary>
    void OnBookButtonClick()
    {
        HideActionPanel();
        var viewmodel = ViewModel.CreatDragonBookVM();
        var book = this.Use<IGuiManager>().CreateView<DialogDragonBookView>(viewModel: viewmodel);
    }
}
