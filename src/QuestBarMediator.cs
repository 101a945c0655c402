/*
 * Keeps a vertical quest sidebar in sync with the quest model and routes quest clicks to the right
 * dialog or map object. QuestBarMediator listens to the model's accepted, completed and done
 * events, rebuilds its list of quest wrappers, and hands them to a carousel and a one-step
 * pagenator sized to the screen height. The carousel builds QuestButtonElementMediator items
 * through CreateElementMediator, and each item reports clicks and hover back to the bar. Update
 * rebuilds at most once per frame after model events, and turns the mouse wheel into page moves
 * while a button is hovered. RewardsElement lays out a caption and one row per balance, experience
 * or food amount of a reward definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestBarMediator : ViewBaseForViewModel<QuestBarViewModel>, ICarouselItemFactory<QuestWrapper> {
    [SerializeField]
    private UIScrollView mDragPanel;
    [SerializeField]
    private UIGrid mGrid;
    [SerializeField]
    private UIButton mUpButton;
    [SerializeField]
    private UIButton mDownButton;
    [SerializeField]
    private UISprite mBack;
    
    public QuestBarMediator() {
    }

    /// <summary>
    /// Occurs when [on quest clicked].
    /// </summary>
    public event System.Action<QuestWrapper> OnQuestClicked;

    private bool _shouldHideQuests;
    private CarouselHandler<QuestWrapper> _questsScroller;
    /// <summary>
    /// Set by the accepted and completed handlers and cleared in Update, so several events in one
    /// frame cause one rebuild.
    /// </summary>
    private bool _haveNewQuests;
    private int _finishedQuests;
    private ViewBase.Registrator _registrator;
    private QuestModel _questModel;
    /// <summary>
    /// The button under the pointer. The wheel pages the list only while this is set.
    /// </summary>
    private QuestButtonElementMediator _hoveredItem;
    /// <summary>
    /// Filled together with _questItemIds by InitQuest and cleared together in ClearItems.
    /// </summary>
    private readonly List<QuestWrapper> _questItems = new List<QuestWrapper>();
    private readonly List<string> _questItemIds = new List<string>();
    private Pagenator<QuestWrapper> _pagenator;

    /// <summary>
    /// Must run before ReinitQuestScroller, which reads the model, carousel and pagenator created
    /// here. The three subscriptions are undone in OnDispose.
    /// </summary>
    public void Init(ViewBase.Registrator registrator, IServiceContainer container) {
        SetContainer(container);
        _registrator = registrator;

        _questModel = DataCenter.QuestModel;

        _questModel.OnStateAccepted += OnStateAccepted;
        _questModel.OnStateCompleted += OnStateCompleted;
        _questModel.OnStateDone += OnStateDone;

        // This bar is the carousel's item factory. The list is vertical and reversed, aligns to
        // its start when everything fits, and snaps to an item on release.
        _questsScroller = new CarouselHandler<QuestWrapper>(mDragPanel, mGrid, this);
        _questsScroller.ScrollType = ScrollType.Vertical;
        _questsScroller.ReverseDirection = true;
        _questsScroller.AlignIfFits = CarouselAlign.START;
        _questsScroller.CenterOnItemOnRelease = true;

        _pagenator = new Pagenator<QuestWrapper>(mUpButton, mDownButton);

        ReinitQuestScroller();
    }

    /// <summary>
    /// Unsubscribes first, so a later model event cannot trigger a rebuild on a disposed bar.
    /// </summary>
    protected override void OnDispose() {
        if(_questModel != null) {
            _questModel.OnStateAccepted -= OnStateAccepted;
            _questModel.OnStateCompleted -= OnStateCompleted;
            _questModel.OnStateDone -= OnStateDone;
            _questModel = null;
        }

        ClearItems();

        if(_questsScroller != null) {
            _questsScroller.Dispose();
            _questsScroller = null;
        }
    }

    /// <summary>
    /// Called by the carousel for each slot. It instantiates the "QuestButtonElement" prefab under
    /// parent and wires its click and hover back to this bar.
    /// </summary>
    public ICarouselItem<QuestWrapper> CreateElementMediator(GameObject parent, QuestWrapper item, GameObject pref = null) {
        GameObject prefab = ResourceStorage.Instance.Get<GameObject>("QuestButtonElement");
        GameObject buttonObject = NGUITools.AddChild(parent, prefab);

        QuestButtonElementMediator result = buttonObject.GetComponent<QuestButtonElementMediator>();

        result.Clicked += CurrentQuestClickHandler;
        result.Hovered += OnHoverItemHandler;

        result.Init(_registrator);

        return result;
    }

    /// <summary>
    /// A button that stops being hovered clears _hoveredItem only if it is the current one, so a
    /// late exit from an old button keeps a newer hover.
    /// </summary>
    private void OnHoverItemHandler(QuestButtonElementMediator item) {

        if(item.IsHovered) {
            _hoveredItem = item;
        } else if(item == _hoveredItem) {
            _hoveredItem = null;
        }
    }

    /// <summary>
    /// Sizing example with Screen.height 1000 and cellHeight 100: (1000-268)/100 = 7.32 gives 7, so
    /// 6 rows scroll. With 4 quests they fit: clip and back are 400 and the arrows are hidden. With
    /// 9 quests: clip 600, back 676, arrows shown.
    /// </summary>
    public void ReinitQuestScroller() {
        int questCount = _questModel.QuestCount;
        int maxVisibleQuestsCount = Mathf.FloorToInt(
            (Screen.height - 268) / mGrid.cellHeight);
        int scrollElementsCount = maxVisibleQuestsCount - 1;
        // Fitting uses the model's total QuestCount, counted before hidden and excepted quests are
        // filtered out below.
        bool fitsOnScreen = questCount <= scrollElementsCount;
        int visibleQuestsCount = Mathf.Min(questCount, scrollElementsCount);

        NGUITools.SetActive(mBack.gameObject, questCount > 0);
        NGUITools.SetActive(mUpButton.gameObject, !fitsOnScreen);
        NGUITools.SetActive(mDownButton.gameObject, !fitsOnScreen);

        // The clip region's w is the panel height, so only visibleQuestsCount rows show.
        int height = (int)mGrid.cellHeight * visibleQuestsCount;
        Vector4 baseClipRegion = mDragPanel.panel.baseClipRegion;
        baseClipRegion.w = height;
        mDragPanel.panel.baseClipRegion = baseClipRegion;

        if(!fitsOnScreen)
        {
            height += 76;
        }
        mBack.height = height;

        // Old wrappers are disposed before new ones are created, so each rebuild starts from an
        // empty list.
        ClearItems();
        foreach(string id in _questModel.QuestsIds) {
            var quest = _questModel.GetQuest(id);
            if(quest.Definition.Hidden) continue;

            if(!_questModel.ExceptedQuestsIds.Contains(id))
                InitQuest(id);
        }

        // A page size of 1 makes each arrow or wheel step move one quest. It jumps to the first
        // quest only when there is one.
        _pagenator.Init(_questsScroller, _pageSize: 1, _items: _questItems.ToArray());
        if(_questItems.Count > 0)
            _pagenator.GotoElement(0);
    }

    private void ClearItems() {
        foreach(var wrapper in _questItems) {
            wrapper.Dispose();
        }
        _questItems.Clear();
        _questItemIds.Clear();
    }

    /// <summary>
    /// Per-button backgrounds are turned off because the bar draws one shared background in mBack.
    /// </summary>
    private void InitQuest(string questId) {
        var wrapper = ViewModel.CreateQuestWrapper(questId);
        wrapper.ShouldShowBack = false;
        _questItems.Add(wrapper);
        _questItemIds.Add(wrapper.Quest.Id);
    }

    public override ViewType ViewType {
        get { return ViewType.ChildComponent; }
    }

    public override void Update() {
        base.Update();
        
        // Deferred rebuild for events flagged since the last frame.
        if(_haveNewQuests || _finishedQuests > 0) {
            ReinitQuestScroller();
            _haveNewQuests = false;
            _finishedQuests = 0;
        }

        if(_hoveredItem == null) {
            return;
        }

        float scrollDirection = Input.GetAxis("Mouse ScrollWheel");
        
        if (scrollDirection != 0) {
            // A small wheel value still moves one step: 0.1 gives 1 and -0.1 gives -1. Larger
            // values round up, so 2.3 gives 3 and -2.3 gives -2. The pagenator moves opposite to
            // this sign.
            int delta = Mathf.CeilToInt(scrollDirection > 0 ? Mathf.Max(1, scrollDirection) : Mathf.Min(-1, scrollDirection));
            _pagenator.Move(-delta);
        }
    }

    private void OnStateAccepted(QuestModel.Quest quest) {
        _haveNewQuests = true;
    }

    private void OnStateCompleted(QuestModel.Quest quest) {
        _finishedQuests++;
    }

    /// <summary>
    /// Rebuilds at once and takes back one pending completion, never going below 0. A quest
    /// completed and done in the same frame then needs no second rebuild in Update.
    /// </summary>
    private void OnStateDone(QuestModel.Quest quest) {
        ReinitQuestScroller();
        _finishedQuests = Math.Max(0, _finishedQuests - 1);
    }

    /// <summary>
    /// Looks for an active dragon-quest obstacle on the map whose definition points at this quest.
    /// List.Find returns 0 when nothing matches, so 0 is treated as no obstacle.
    /// </summary>
    private int? CheckDragonQuest(string questId) {
        List<int> objects = DataCenter.ModelsPool.GetMapObjectsOfMapItemType("dragon_quest");
        int itemId = objects.Find(_itemId => {
            var model = DataCenter.ModelsPool.GetObjectModel(_itemId) as DragonQuestObstacleMapObjectModel;
            var def = model != null ? model.Definition as DragonQuestObstacleDefinition : null;
            return model != null && model.IsActive && def.QuestId == questId;
        });
        if(itemId == 0) return null;

        return itemId;
    }

    /// <summary>
    /// Any active tool is cancelled and the main screen restored before the quest's target is
    /// shown.
    /// </summary>
    private void CurrentQuestClickHandler(QuestWrapper data) {

        var dragonQuestId = CheckDragonQuest(data.Quest.Id);

        CancelToolWork();

        TutorialLogger.Instance.LogEvent(TutorialLogger.GetEventId("select_quest_{0}", data.Quest.Definition));

        if(dragonQuestId != null) {

            var view = MapView.GetView(dragonQuestId.Value) as IMapObjectView;
            if(view != null) {
                int state = view.Model.StateId;
                view.MoveCamera(GameCamera);
                // With state 0 the task dialog opens, with state 1 the obstacle screen opens. For
                // any other state the camera only moves to the object.
                if(state == 0) {
                    this.Use<IGuiManager>().ShowDialog<DialogDragonTaskMediator>().Init(view.Model as DragonQuestObstacleMapObjectModel);
                } else if(state == 1) {
                    this.Use<IGuiManager>().ShowScreen<ScreenObstacleMediator>().Init(view);
                }
            }

        } else {
            // A new quest is marked known and seen, and a quest in progress has its progress
            // acknowledged, before a dialog opens.
            bool isNewQuest = (data.State == QuestData.State.NEW);

            if(isNewQuest) {
                ViewModel.SetQuestKnown(data.Quest.Id);
                _questModel.MarkQuestSeen();
            }

            if(data.State == QuestData.State.PROGRESS) {
                _questModel.KnowAboutQuestProgress(data.Quest.Id);
            }

            // New quests with NPC dialogs open the NPC dialog first. Otherwise the quest dialog
            // opens on the matching entry, and First throws if the dialog model holds no wrapper
            // for this quest.
            if(isNewQuest && data.Quest.Definition.NpcDialogs.Length > 0) {
                this.Use<IGuiManager>().ShowDialog<DialogQuestNpcMediator>().Init(data.Quest);
            } else {
                var dialogModel = ViewModel.CreateChildViewModel<DialogQuestViewModel>();
                dialogModel.CurrentQuest = dialogModel.Quests.First(a => a.Quest == data.Quest);
                this.Use<IGuiManager>().CreateView<DialogQuestMediator>(viewModel: dialogModel).Init();
            }
        }
    }

    private void CancelToolWork() {
        ToolManager.CancelTool();
        ToolManager.SwitchTool("click");

        GuiManager.I.Screen.ShowMainScreen();
    }
}

/// <summary>
/// Carousel item showing one quest. SetItem can be called again on the same button when the
/// carousel reuses it.
/// </summary>
public class QuestButtonElementMediator : MonoBehaviour, ICarouselItem<QuestWrapper> {

    [Serializable]
    public class mIconsPair : Pair<QuestData.State, string> { }

    [SerializeField]
    private TextureLoaderMediator mIcon;
    [SerializeField]
    private UIButton mButton;
    [SerializeField]
    private TweenAlpha mProgressTweener;
    [SerializeField]
    private UISprite mBack;
    [SerializeField]
    private UISprite mIconsSprite;
    /// <summary>
    /// Quest state to sprite name pairs. The first pair matching the current state wins, and an
    /// unmatched state leaves the sprite unchanged.
    /// </summary>
    [SerializeField]
    protected List<mIconsPair> mIcons;

    public System.Action<QuestWrapper> Clicked;

    public QuestWrapper _quest {
        get;
        private set;
    }

    private ViewBase.Registrator mRegistrator;
    public System.Action<QuestButtonElementMediator> Hovered;
    public bool IsHovered { get; private set; }
    /// <summary>
    /// Registered under the quest's TypeId, with a "_bg" suffix for the icon, so other code can
    /// find the button by quest type.
    /// </summary>
    private readonly string QUEST_BUTON_ID_TEMPLATE = "QuestButtonElement_{0}";

    /// <summary>
    /// Called by NGUI when the pointer enters or leaves the collider. The bar's handler uses
    /// IsHovered to track the hovered button.
    /// </summary>
    private void OnHover(bool _hover) {
        IsHovered = _hover;

        if(Hovered != null) {
            Hovered(this);
        }
    }

    private void OnDestroy() {
        Hovered = null;

        Destroy(mIcon);
        mIcon = null;
    }

    /// <summary>
    /// The texture loader may be null.
    /// </summary>
    public void Init(ViewBase.Registrator _registrator, CachingLoader<Texture> _texturesLoader = null) {
        mRegistrator = _registrator;
        mIcon.TextureLoader = _texturesLoader;
    }

    /// <summary>
    /// Unregisters the previous quest's id before swapping quests, then registers the new one.
    /// Clear removes the click and update subscriptions added here.
    /// </summary>
    public void SetItem(QuestWrapper item, bool isOptimizationCall = false) {

        if(_quest != null && mRegistrator != null) {
            mRegistrator.Unregister(GetId());
        }

        _quest = item;

        if(mBack != null) {
            NGUITools.SetActive(mBack.gameObject, _quest.ShouldShowBack);
        }

        if(mButton != null) {
            EventDelegate.Add(mButton.onClick, ButtonClickHandler);
        }
        mIcon.LoadTexture(_quest.Quest.Definition.SmallIcon);

        _quest.OnUpdate += UpdateState;
        UpdateState();


        if(_quest != null && mRegistrator != null) {
            mRegistrator.RegisterObject(GetId() + "_bg", mIcon.gameObject);
            mRegistrator.RegisterObject(GetId(), gameObject);
        }
    }

    private string GetId() {
        return string.Format(QUEST_BUTON_ID_TEMPLATE, _quest.Quest.Definition.TypeId);
    }

    public void Clear() {
        if(mButton != null) {
            EventDelegate.Remove(mButton.onClick, ButtonClickHandler);
        }
        if(_quest != null) {
            _quest.OnUpdate -= UpdateState;
        }
    }

    /// <summary>
    /// Every item reports itself visible, whatever the bounds.
    /// </summary>
    public bool IsVisible(Bounds inBounds, Transform relativeTo) {
        return true;
    }

    public void UpdateState() {
        if (mIconsSprite != null)
        {
            foreach (mIconsPair pair in mIcons)
            {
                if (_quest.State == pair.Key)
                {
                    mIconsSprite.spriteName = pair.Data;
                    break;
                }
            }
        }

        // The progress pulse shows only for quests in progress and never during the old tutorial.
        if(mProgressTweener != null) {
            Disabler.SetActive(mProgressTweener.gameObject,
                _quest.State == QuestData.State.PROGRESS &&
                !TutorialModel.InTutorialOld
            );
        }
    }

    private void ButtonClickHandler() {
        // Clicked is assigned by the bar in CreateElementMediator.
        Clicked(_quest);
    }
}

/// <summary>
/// Builds a caption and one row per reward amount inside a Layout. Init can be called again; Clear
/// destroys the rows and caption clone of the previous call.
/// </summary>
public class RewardsElement : MonoBehaviour {

    [SerializeField]
    private GameObject mRewardPrefab;
    [SerializeField]
    private Layout mLayout;
    [SerializeField]
    private UILabel mLabel;

    /// <summary>
    /// Lets LateUpdate reposition the layout only on its first run, after the new children have had
    /// a frame to set up.
    /// </summary>
    private bool MLateUpdate = false;
    private List<MonoBehaviour> mElements = new List<MonoBehaviour>();

    public void Init(RewardDefinition rewards, string label = "") {
        Clear();

        // mLabel acts as a template: a clone carries the text, and the template itself can be
        // hidden with HideLabel.
        GameObject child = NGUITools.AddChild(mLayout.gameObject, mLabel.gameObject);
        UILabel labelClone = child.GetComponent<UILabel>();
        labelClone.text = label;
        mElements.Add(labelClone);

        List<IRewardData> items = CreateRewards(rewards);
        foreach (var item in items) {

            child = NGUITools.AddChild(mLayout.gameObject, mRewardPrefab);
            NGuiRewardLabel script = child.GetComponent<NGuiRewardLabel>();
            mElements.Add(script);
            script.RewardData = item;
            // Raises the new row's depth above the widgets already under this object.
            NGUITools.AdjustDepth(child, NGUITools.CalculateNextDepth(gameObject));

            if (mLayout != null) {
                mLayout.AddLast(child.transform);
            }
        }
        if (mLayout != null) {
            mLayout.ResetElements();
            mLayout.Reposition();
            mLayout.repositionNow = true;
        }
    }

    public void HideLabel() {
        mLabel.gameObject.SetActive(false);
    }

    public void LateUpdate() {
        if (mLayout != null && !MLateUpdate) {
            mLayout.Reposition();
        }
        MLateUpdate = true;
    }

    /// <summary>
    /// Rows come in a fixed order: game balance, real balance, experience, food. Only amounts that
    /// have a value get a row.
    /// </summary>
    private List<IRewardData> CreateRewards(RewardDefinition mDef) {
        List<IRewardData> items = new List<IRewardData>();

        if (mDef.GameBalanceReward.HasValue) {
            items.Add(RewardData.Create(mDef.GameBalanceReward.Value, "icon_money_mini", Locale.Instance.GetString("game_balance"), true));
        }
        if (mDef.RealBalanceReward.HasValue) {
            items.Add(RewardData.Create(mDef.RealBalanceReward.Value, "icon_donate_mini", Locale.Instance.GetString("real_balance"), true));
        }
        if (mDef.ExpReward.HasValue) {
            items.Add(RewardData.Create(mDef.ExpReward.Value, "icon_exp_0", Locale.Instance.GetString("experience"), true));
        }
        if (mDef.FoodReward.HasValue) {
            items.Add(RewardData.Create(mDef.FoodReward.Value, "icon_food", Locale.Instance.GetString("food"), true));
        }

        return items;
    }

    public Layout GetLayout { 
        get { return mLayout; }
    }

    private void Clear() {
        foreach (var mElem in mElements) {
            Destroy(mElem.gameObject);
        }
        mElements.Clear();
    }
}
