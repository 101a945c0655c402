/*
 * Main HUD screen for the mobile platforms listed in its attribute. It binds the view model's home
 * state, storage availability and deferred gift count to button visibility and a counter. Its
 * buttons lead to the lobby map, friends, options, item storage and the market. It also serves as
 * the carousel factory for quest buttons, whose clicks either focus a matching dragon-quest map
 * object or open quest dialogs. OnRoomChanged runs on Initialize and after each room switch,
 * refreshing home state, friend info while visiting, progress and tokens.
 */
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof(ScreenMainMediatorBase), "ScreenMain")]
public class ScreenMainMediator : ScreenMainMediatorBase, IBackButtonHandler,
	ICarouselItemFactory<QuestWrapper>
{
	[SerializeField]
	private FriendsPanel mFriendsPanel;

	[SerializeField]
	private UILabel mStorageLabel;

	[SerializeField]
	private UILabel mMarketLabel;

	[SerializeField]
	private UILabel mHomeLabel;

	[SerializeField]
	private UILabel mQuestsLabel;

	[SerializeField]
	private UIButton mFriendsButton;

	[SerializeField]
	private UIButton mOptionsButton;

	[SerializeField]
	private UIButton mItemStorageButton;

	[SerializeField]
	private UIButton goToLobbyButton;

	[SerializeField]
	private CounterWidget mItemStorageCounter;

	[SerializeField]
	private Layout mSmallButtonsGrid;

	private IslandObjectModel _islandModel;

	private int mStorageCount;

	private bool mCanOpenStorage;

	private bool mIsAtHomeMobile;

	#region Bindings

	/// <summary>
	/// The setters of the three properties bound here are what push each value into the widgets.
	/// </summary>
	protected override void PrepareBindings()
	{
		base.PrepareBindings();

		Bind(() => IsAtHomeMobile, model => model.IsAtHome);

		Bind(() => CanOpenStorage, model => model.CanOpenStorage);

		Bind(() => StorageCount, model => model.DeferredGiftsCount);
	}

	public int StorageCount
	{
		get
		{
			return mStorageCount;
		}

		set
		{
			mStorageCount = value;
			CounterWidget.SetValue(mItemStorageCounter, value);
		}
	}

	public bool CanOpenStorage
	{
		get
		{
			return mCanOpenStorage;
		}

		set
		{
			mCanOpenStorage = value;
			NGUITools.SetActive(mItemStorageButton.gameObject, value);
		}
	}

	public bool IsAtHomeMobile {
		get
		{
			return mIsAtHomeMobile;
		}

		set
		{
			mIsAtHomeMobile = value;
			// The lobby button (the player's own league map) is shown at home; the friends panel
			// only while visiting.
			NGUITools.SetActive(goToLobbyButton.gameObject, value);
			NGUITools.SetActive(mFriendsPanel.gameObject, !value);
			// Re-runs on every change of home state so the two buttons keep the order that state
			// needs.
			UpdateButtonPositions(value);
		}
	}

	/// <summary>
	/// Swaps the world positions of the home and lobby buttons so that at home the home button sits
	/// left of the lobby button and while visiting it sits right of it. If they already stand in
	/// that order, nothing moves.
	/// </summary>
	private void UpdateButtonPositions(bool isAtHome)
	{
		if (isAtHome && mGoHomeButton.transform.position.x > goToLobbyButton.transform.position.x ||
			!isAtHome && mGoHomeButton.transform.position.x < goToLobbyButton.transform.position.x)
		{
			Vector3 cachePos = mGoHomeButton.gameObject.transform.position;
			mGoHomeButton.transform.position = goToLobbyButton.transform.position;
			goToLobbyButton.transform.position = cachePos;
		}
	}
	#endregion

	public override void SwitchRoomCompleted()
	{
		base.SwitchRoomCompleted();
		OnRoomChanged();
	}

	#region ICarouselItemFactory Implementation

	public ICarouselItem<QuestWrapper> CreateElementMediator(
		GameObject parent,
		QuestWrapper item,
		GameObject pref = null)
	{
		GameObject prefab = Use<IResourceStorage>().Get<GameObject>("QuestButtonElementSimple");
		// Each quest item gets a new child built from the QuestButtonElementSimple prefab taken
		// from resource storage.
		GameObject gameObject = NGUITools.AddChild(parent, prefab);
		QuestButtonElementMediator mediator = gameObject.GetComponent<QuestButtonElementMediator>();
		mediator.Clicked += CurrentQuestClickHandler;
		mediator.Init(CreateRegistrator());

		return mediator;
	}
	#endregion

	public override void Initialize()
	{
		base.Initialize();

		ViewModel.IsActive = true;
		
		Events.Map(mFriendsButton.onClick, FriendsButtonClickHandler);

		Events.Map(goToLobbyButton.onClick, GoToLobbyClickHandler);

		Events.Map(mItemStorageButton.onClick, ItemStorageButtonClickedHandler);

		Events.Map(mOptionsButton.onClick, OptionsButtonClickHandler);

		mMarketLabel.text = Locale.Instance.GetString("market_label");
		mStorageLabel.text = Locale.Instance.GetString("warehouse_button");
		mHomeLabel.text = Locale.Instance.GetString("go_home");
		mQuestsLabel.text = Locale.Instance.GetString("quests");

		OnRoomChanged();

		RegisterTutorialObject("ItemStorage", mItemStorageButton.gameObject);
	}

	private void GoToLobbyClickHandler()
	{
		ViewModel.ShowMap();
	}

	private void CurrentQuestClickHandler(QuestWrapper data)
	{
		// A non-null id means an active dragon-quest map object is tied to this quest.
		int? questObstacleId = CheckDragonQuest(data.Quest.Id);

		TutorialLogger.Instance.LogEvent(TutorialLogger.GetEventId("select_quest_{0}", data.Quest.Definition));

		if (questObstacleId != null)
		{

			IMapObjectView mapObject = MapView.GetView((int)questObstacleId) as IMapObjectView;

			if (mapObject != null)
			{
				int state = mapObject.Model.StateId;
				// The camera always moves to the object; state 0 then opens the dragon task
				// dialog, state 1 opens the obstacle screen, and any other state only moves the
				// camera.
				mapObject.MoveCamera(GameCamera);

				if (state == 0)
				{
					GuiManager.I.ShowDialog<DialogDragonTaskMediator>().Init(mapObject.Model as DragonQuestObstacleMapObjectModel);
				}
				else if (state == 1)
				{
					GuiManager.I.ShowScreen<ScreenObstacleMediator>().Init(mapObject);
				}
			}

		}
		else // map object not found, so it is a regular quest
		{
			// A new quest is marked first. The NPC dialog opens only for a new quest whose
			// definition has at least one NPC dialog; otherwise the quest dialog opens with this
			// quest preselected.
			bool needMark = (data.State == QuestData.State.NEW);
			if (needMark)
				ViewModel.MarkQuest(data);

			if (needMark && data.Quest.Definition.NpcDialogs.Length > 0)
			{
				GuiManager.I.ShowDialog<DialogQuestNpcMediator>().Init(data.Quest);
			}
			else
			{
				var vm = ViewModel.CreateChildViewModel<DialogQuestViewModel>();
				// First requires the child view model's quest list to contain this quest and
				// throws otherwise.
				vm.CurrentQuest = vm.Quests.First(a => (a.Quest == data.Quest));
				this.Use<IGuiManager>().CreateView<DialogQuestMediator>(null, null, vm).Init();
			}
		}
	}

	private int? CheckDragonQuest(string questId)
	{
		// Searches the dragon_quest map objects for the first whose model is active and whose
		// definition's QuestId equals questId.
		var mapObjects = DataCenter.ModelsPool.GetMapObjectsOfMapItemType("dragon_quest");
		int mapObjectFinal = mapObjects.Find(_itemId =>
		{
			DragonQuestObstacleMapObjectModel model =
				DataCenter.ModelsPool.GetObjectModel(_itemId) as DragonQuestObstacleMapObjectModel;
			DragonQuestObstacleDefinition def = model != null ? model.Definition as DragonQuestObstacleDefinition : null;
			return (model != null && model.IsActive && def.QuestId == questId);
		});

		// List.Find returns 0 when nothing matches, so item id 0 is read as no object.
		if (mapObjectFinal == 0)
			return null;

		return mapObjectFinal;
	}

	private void GoHomeButtonClickHandler()
	{
		ViewModel.GoHome();
	}

	public void OnSurrenderPressed()
	{
		// At home the back action asks before quitting the application; while visiting it goes
		// home without asking.
		if (ViewModel.IsAtHome)
		{
			DialogYesNoMediator dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
			dialog.InitYesNo(Locale.Instance.GetString("quit_title"), Locale.Instance.GetString("quit_text"), "yes", "no");
			dialog.OnConfirm += _dontAsk =>
			{
				Application.Quit();
			};
		}
		else
		{
			GoHomeButtonClickHandler();
		}
	}

	private void OptionsButtonClickHandler()
	{
		GuiManager.I.ShowDialog<DialogAppOptionsMediator>();
	}

	private void FriendsButtonClickHandler()
	{
		DebugLogs.D.Log("Social", "FBTest: FriendsButtonClickHandler");
		GuiManager.I.ShowDialog<DialogFriendsMediator>().Init();
	}

	private void ItemStorageButtonClickedHandler()
	{
		DialogDeferredRewardsMediator deferredRewardsDialog = GuiManager.I.ShowDialog<DialogDeferredRewardsMediator>();
		deferredRewardsDialog.Init(Locator.Player.StorageItems);
	}

	private void OnRoomChanged()
	{
		ViewModel.UpdateHomeState();

		// Friend info is loaded only while visiting, which is when the friends panel is shown.
		if (!ViewModel.IsAtHome)
		{
			mFriendsPanel.ViewModel.Init(Locator.Player.CurrentFriendInfo);
		}

		ViewModel.UpdateProgress();
		ViewModel.UpdateTokens();
	}

	public void OnBackButton()
	{
		OnSurrenderPressed();
	}

	protected override void OnMarketButtonClick()
	{
		base.OnMarketButtonClick();

		GuiManager.I.ShowDialog<DialogMarketMediatorBase>()
		       .Init(null, null, null, true, true, null);
	}
}
