using UnityEngine;

/// <summary>
/// The HUD of the island: home, market, dragon book and news buttons, counters (the achievements
/// one too), the guild chat and the leaderboards buttons. Platform screens derive from it; it stays suspended
/// (hidden, not destroyed) while another screen is shown over it.
/// </summary>
public class ScreenMainMediatorBase : ViewBaseForViewModel<ScreenMainViewModel>, ISuspendableScreenMediator
{
	[SerializeField]
	protected UIButton mGoHomeButton;

	[SerializeField]
	protected UIButton mMarketButton;

	[SerializeField]
	protected UIButton mDragonBookButton;

	[SerializeField]
	protected UIButton mNewsButton;

	[SerializeField]
	protected UIButton mGuildChatButton;

	[SerializeField]
	protected UIButton mAchievementsButton;

	[SerializeField]
	protected UIButton mTopButton;

	[SerializeField]
	protected UILabel mDragonBookCounter;

	[SerializeField]
	protected UILabel mAchievementsCounter;

	[SerializeField]
	protected UILabel mNewsCounter;

	[SerializeField]
	protected UILabel mGuildChatCounter;

	[SerializeField]
	protected QuestBarMediator mQuestBar;

	private bool mDragBlocked;

	public override ViewType ViewType
	{
		get { return ViewType.Screen; }
	}

	public UIButton GuildChatButton
	{
		get { return mGuildChatButton; }
	}

	/// <summary>Stops the HUD's scroll lists from being dragged (tutorial steps).</summary>
	public bool DragBlocked
	{
		get { return mDragBlocked; }
		set
		{
			mDragBlocked = value;
			foreach (UIDragScrollView drag in GetComponentsInChildren<UIDragScrollView>(true))
			{
				drag.enabled = !value;
			}
		}
	}

	public bool IsGuildChatButtonVisible
	{
		get { return mGuildChatButton.gameObject.activeSelf; }
		set { NGUITools.SetActive(mGuildChatButton.gameObject, value); }
	}

	public bool IsNewsButtonVisible
	{
		get { return mNewsButton.gameObject.activeSelf; }
		set { NGUITools.SetActive(mNewsButton.gameObject, value); }
	}

	public int NewTokensCount
	{
		get { return GetCounter(mDragonBookCounter); }
		set { SetCounter(mDragonBookCounter, value); }
	}

	public int ActiveCountAchievements
	{
		get { return GetCounter(mAchievementsCounter); }
		set { SetCounter(mAchievementsCounter, value); }
	}

	public int NewsCount
	{
		get { return GetCounter(mNewsCounter); }
		set { SetCounter(mNewsCounter, value); }
	}

	public int ChatNewMessageCount
	{
		get { return GetCounter(mGuildChatCounter); }
		set { SetCounter(mGuildChatCounter, value); }
	}

	private static int GetCounter(UILabel label)
	{
		int value;
		return int.TryParse(label.text, out value) ? value : 0;
	}

	private static void SetCounter(UILabel label, int value)
	{
		label.text = value.ToString();
		NGUITools.SetActive(label.gameObject, value > 0);
	}

	protected override void PrepareBindings()
	{
		base.PrepareBindings();
		Bind(() => IsGuildChatButtonVisible, model => model.IsGuildChatButtonVisible);
		Bind(() => IsNewsButtonVisible, model => model.AllowSeeNews);
		Bind(() => NewTokensCount, model => model.NewTokensCount);
		Bind(() => ActiveCountAchievements, model => model.ActiveCountAchievements);
		Bind(() => NewsCount, model => model.NewsCount);
		Bind(() => ChatNewMessageCount, model => model.ChatNewMessageCount);
	}

	/// <summary>Called once the screen is shown at start.</summary>
	public virtual void Initialize()
	{
		ViewModel.Initialize();
		ViewModel.Initialized = true;
		Events.Map(mGoHomeButton.onClick, ViewModel.GoHome);
		Events.Map(mMarketButton.onClick, OnMarketButtonClick);
		Events.Map(mDragonBookButton.onClick, OnDragonBookButtonClick);
		Events.Map(mNewsButton.onClick, OnNewsButtonClick);
		Events.Map(mGuildChatButton.onClick, OnGuildChatButtonClick);
		Events.Map(mAchievementsButton.onClick, OnAchievementsButtonClick);
		Events.Map(mTopButton.onClick, OnTopButtonClick);
		RegisterTutorialObject("GoHome", mGoHomeButton.gameObject);
		RegisterTutorialObject("Market", mMarketButton.gameObject);
		RegisterTutorialObject("DragonBook", mDragonBookButton.gameObject);
		RegisterTutorialObject("GuildChat", mGuildChatButton.gameObject);
		mQuestBar.Init(CreateRegistrator(), _container);
		ViewModel.UpdateView();
	}

	public override void SwitchRoomCompleted()
	{
		base.SwitchRoomCompleted();
		ViewModel.UpdateView();
	}

	/// <summary>The platform screen opens its market dialog.</summary>
	protected virtual void OnMarketButtonClick()
	{
	}

	// The book and the news are looked up by prefab name, so the HUD does not depend on them.
	protected virtual void OnDragonBookButtonClick()
	{
		Use<IGuiManager>().CreateView(_container.Use<IGuiMap>().GetMediatorType("DialogDragonBook"), null, null, ViewModel.CreatDragonBookVM());
	}

	protected virtual void OnNewsButtonClick()
	{
		Use<IGuiManager>().CreateView(_container.Use<IGuiMap>().GetMediatorType("DialogNews"));
	}

	// The platform's achievements dialog (GuiMediatorsMap), on its achievements tab.
	protected virtual void OnAchievementsButtonClick()
	{
		GuiManager.I.ShowDialog<DialogAchievementsMediatorBase>().Init(DialogAchievementsMediatorBase.InitTab.Achievements);
	}

	// The leaderboards: the players by experience and by dragons, and the guilds' top.
	protected virtual void OnTopButtonClick()
	{
		GuiManager.I.ShowDialog<DialogPlayersTopMediator>();
	}

	protected virtual void OnGuildChatButtonClick()
	{
		Use<IGuiManager>().CreateView<ScreenGuildChatUguiView>();
	}

	public virtual void OnSuspend()
	{
		ViewModel.IsActive = false;
	}

	public virtual void OnResume()
	{
		ViewModel.IsActive = true;
		ViewModel.UpdateView();
	}

	protected override void OnDispose()
	{
		if (ContainsViewModel)
		{
			ViewModel.Unsubscribe();
		}
		base.OnDispose();
	}
}
