/*
 * A two-tab dialog view: one tab lists achievements in a vertical carousel and the other shows a
 * grid of daily rewards. OnCreate builds one data item per achievement, sorts them by weight and
 * fills the totals labels, then sets up the carousel. Bound properties receive values from the
 * view model; their getters return constants, so they only act as binding targets. The tab toggles
 * call SelectTab, which swaps the visible widgets and then either refills the carousel or asks the
 * view model to rebuild the rewards. After a collect or share click, the list is sorted again and
 * the current tab is redrawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.SocialManagement;
using Tools;
using UnityEngine;

/// <summary>
/// Also serves as the carousel's item factory, so the carousel creates each achievement row through
/// CreateElementMediator.
/// </summary>
public class DialogAchievementsMediatorBase : ViewBaseForViewModel<DialogAchievementsViewModel>,
	ICarouselItemFactory<AchievementElement.Data>
{
	public enum InitTab
	{
		Achievements,
		DailyRewards
	}
#pragma warning disable 649 
	[SerializeField] private Layout mDescriptionLayout;
	[SerializeField] private UILabel mCompletedCountLabel;
	[SerializeField] private UILabel mMaximumCountLabel;
	[SerializeField] protected UIScrollView achievementsScrollView;
	[SerializeField] private UIScrollView rewardsScrollView;
	[SerializeField] protected UIGrid achievementsGrid;
	[SerializeField] private UIGrid rewardsGrid;
	[SerializeField] private GameObject mElementPrefab;
	[SerializeField] private GameObject mOverlayWidgets;
	[SerializeField] protected GameObject mConnectButtonEnabler;
	[SerializeField] protected UIButton mConnectButton;
	[SerializeField] protected SocialConnectionButton mConnectButtonView;
	[SerializeField] private GameObject ReceiveRewardButton;
	[SerializeField] private Layout rewardLayout;
	[SerializeField] private UILabel rewardLabel;
	[SerializeField] private UILabel rewardDayLabel;
	[SerializeField] private CounterWidget newAchievementsCount;
	[SerializeField] private CounterWidget newRewardsCount;
	[SerializeField] private UIToggle TabAchievements;
	[SerializeField] private UIToggle TabRewards;

#pragma warning restore 649

	/// <summary>
	/// Non-null exactly while the collect button is greyed out, so a rollback can only happen once.
	/// </summary>
	private ColorEffectHelper colorEffect;

	/// <summary>
	/// Created in OnCreate; Redraw and OnDispose use it, so they need OnCreate to have run first.
	/// </summary>
	protected CarouselHandler<AchievementElement.Data> _carouselHandler;

	/// <summary>
	/// Full list, kept sorted by descending weight; _currentAchievements is the filtered copy given
	/// to the carousel.
	/// </summary>
	private List<AchievementElement.Data> _achievements;
		
	private List<AchievementElement.Data> _currentAchievements;
		
	/// <summary>
	/// Every row the factory creates is kept here so OnDispose can unhook and dispose it.
	/// </summary>
	private List<AchievementElement> _elements;
		
	private enum Tab
	{
		Achievements,
		DailyReward
	}
		
	/// <summary>
	/// Remembered so the click handlers can redraw whichever tab is showing.
	/// </summary>
	private Tab _selectedTab;

	/// <summary>
	/// Only sets the toggle values; it does not show or hide any panel itself.
	/// </summary>
	public void Init(InitTab tab)
	{

		if (tab == InitTab.DailyRewards)
		{
			TabAchievements.value = false;
			TabRewards.value = true;
		}
			
		if (tab == InitTab.Achievements)
		{
			TabAchievements.value = true;
			TabRewards.value = false;
		}

	}

	/// <summary>
	/// Each Bind pairs a view property setter below with the view model property of the same
	/// meaning.
	/// </summary>
	protected override void PrepareBindings()
	{
		base.PrepareBindings();

		Bind(() => ActiveCollectButton, vm => vm.ActiveCollectButton);
		Bind(() => ChildRewards, vm => vm.Rewards);
		Bind(() => RewardDayText, vm => vm.RewardDayText);
		Bind(() => RewardLabelText, vm=>vm.RewardLabelText);
		Bind(() => DontCollectedAchivmentCount, vm => vm.DontCollectedAchivmentCount);
		Bind(() => DontCollectedRewardCount, vm => vm.DontCollectedRewardCount);
	}

	public int DontCollectedRewardCount
	{
		get { return 0; }
		set
		{
			CounterWidget.SetValue(newRewardsCount, value);
		}
	}

	public int DontCollectedAchivmentCount
	{
		get { return 0; }
		set 
		{
			CounterWidget.SetValue(newAchievementsCount, value);
		}
	}

	public bool ActiveCollectButton
	{
		get { return false; }
		set { SetActiveCollectButton(value); }
	}

	/// <summary>
	/// Grey-out is applied by a fresh ColorEffectHelper unless one is already applied; re-enabling
	/// rolls it back, and does nothing if the button was never disabled.
	/// </summary>
	private void SetActiveCollectButton(bool isEnabled)
	{
		// Turning off the collider is what stops clicks; the grey colour is only visual.
		var col = ReceiveRewardButton.GetComponent<BoxCollider>();
		col.enabled = isEnabled;
		if (!isEnabled)
		{
			// A second helper is not created while one is active, so the rollback still restores
			// the original colour and not grey.
			if (colorEffect == null)
			{
				colorEffect = new ColorEffectHelper(ReceiveRewardButton,Color.gray);
				colorEffect.SetColor(null);
			}
		}
		else
		{
			colorEffect?.RollBackColor();
			colorEffect = null;
		}
	}

	/// <summary>
	/// Both reward labels sit in rewardLayout, so it is repositioned after each text change alters
	/// a label's size.
	/// </summary>
	public string RewardDayText
	{
		get { return null; }
		set
		{ 
			rewardDayLabel.text = value;
			rewardLayout.Reposition();
		}
	}

	public string RewardLabelText
	{
		get { return null; }
		set
		{
			rewardLabel.text = value;
			rewardLayout.Reposition();
		}
	}

	public void OnHelpButtonClick()
	{
		GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this).Init("achievement_helper", "reward_window_title");
	}

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	public override void OnCreate()
	{
		(achievementsScrollView.GetComponent<UIPanel>()).Refresh();

		// The lists are created here, so handlers that run before OnCreate would find them null.
		_elements = new List<AchievementElement>();
		_currentAchievements = new List<AchievementElement.Data>();
		_achievements = new List<AchievementElement.Data>();
		foreach (var a in DataCenter.AchievementsModel.GetAchievements())
		{
			_achievements.Add(new AchievementElement.Data(a, DataCenter.AchievementsModel, DataCenter.OptionsModel));
		}

		// Items are updated before the first sort, the same update-then-sort order the click
		// handlers use.
		_achievements.ForEach(item =>
		{
			item.Update();
		});
		_achievements.Sort(SortAchievements);
			
		EventDelegate.Add(mConnectButton.onClick, OnConnectClick);

		UpdateDescription();
			
		setupCarouselHandler();
		PrepareSocialButton();
	}

	protected virtual void PrepareSocialButton()
	{
	}

	public void setupCarouselHandler(bool animatedContentInside = false)
	{
		_carouselHandler = new CarouselHandler<AchievementElement.Data>(achievementsScrollView, achievementsGrid, this, animatedContentInside);
		_carouselHandler.ScrollType = ScrollType.Vertical;
		_carouselHandler.ReverseDirection = true;
		_carouselHandler.AlignIfFits = CarouselAlign.START;
	}

	/// <summary>
	/// The random reward is converted before the child view model is built, so the popup copies the
	/// converted item's icon and name.
	/// </summary>
	public void OnRewardReceiveButton()
	{
		ViewModel.ConvertRandomReward();
		
		var dailyDialogViewModel = ViewModel.CreateDialogDailyRewardViewModel();
		Use<IGuiManager>().CreateView<DialogDailyRewardItemMediator>(null, null, dailyDialogViewModel);
	}

	private void OnConnectClick()
	{
		if (_container.Use<ISocialUser>().AuthenticatedInGameCenter)
		{
			_container.Use<ISocialReportManager>().OpenAchievementsPage();
		}
		else
		{
			ConnectPrimaryPlatform();
		}
	}

	private void ConnectPrimaryPlatform()
	{
		// The reload happens only on success and only when an Updater exists; a failed login
		// changes nothing.
		_container.Use<ISocialUser>().AuthenticateInGameCenter(_b =>
		{
			if (_b && Locator.Updater != null)
			{
				Locator.Updater.ReloadApp(ReloadResaon.GCConnectedFromAchievements, true);
			}
		});
	}
		
	/// <summary>
	/// Counts every condition of every achievement, whatever the filter. For example, 2 of 5, 0 of
	/// 3 and 4 of 4 show as 6 and 12.
	/// </summary>
	private void UpdateDescription()
	{
		int completedCount = 0;
		int maximumCount = 0;
		foreach (var a in _achievements) 
		{
			completedCount += a.CountCompletedConditions ();
			maximumCount += a.CountConditions ();
		}

		mCompletedCountLabel.text = completedCount.ToString ();
		mMaximumCountLabel.text = maximumCount.ToString ();
		mDescriptionLayout.Reposition();
	}
		
	private int SortAchievements(AchievementElement.Data item1, AchievementElement.Data item2)
	{
		// The operands are swapped, so the sort runs from high weight to low: weight 10 comes
		// before weight 3.
		return item2.Weight.CompareTo (item1.Weight);
	}

	public ICarouselItem<AchievementElement.Data> CreateElementMediator(GameObject parent, AchievementElement.Data item, GameObject pref = null)
	{
		var go = NGUITools.AddChild(parent, mElementPrefab); 
		var achivment = go.GetComponent<AchievementElement>();
		achivment.OnGetRewardClick += OnElementGetRewardClick;
		achivment.OnShareClick += OnElementShareClick;
		_elements.Add(achivment);
		return achivment;
	}

	public void OnAchievementsSelect()
	{
		// Toggles raise their callback when switched off too; only the toggle that turned on acts.
		if (UIToggle.current.value)
		{
			SelectTab(Tab.Achievements);
		}
	}

	public void OnDailyRewardSelect()
	{
		if (UIToggle.current.value)
		{
			SelectTab(Tab.DailyReward);
		}
	}

	private void SelectTab(Tab tab)
	{
		if (tab == Tab.Achievements)
		{
			NGUITools.SetActive(achievementsScrollView.gameObject, true);
			NGUITools.SetActive(rewardsScrollView.gameObject, false);
			NGUITools.SetActive(mConnectButton.gameObject, true);
			NGUITools.SetActive(ReceiveRewardButton, false);

			NGUITools.SetActive(mDescriptionLayout.gameObject,true);
			NGUITools.SetActive(rewardLayout.gameObject,false);

			// The accept-all filter copies the whole sorted list and redraws, which also scrolls
			// back to the first row.
			Filter(item => true);

		}
		
		else
		if (tab == Tab.DailyReward)
		{
			NGUITools.SetActive(achievementsScrollView.gameObject, false);
			NGUITools.SetActive(rewardsScrollView.gameObject, true);
			NGUITools.SetActive(mConnectButton.gameObject, false);
			NGUITools.SetActive(ReceiveRewardButton, true);

			NGUITools.SetActive(mDescriptionLayout.gameObject, false);
			NGUITools.SetActive(rewardLayout.gameObject, true);			
			// The rewards grid is filled indirectly: the view model raises Rewards, and the
			// binding then calls ChildRewards.
			ViewModel.CreateDailyRewards();
		}
		
		else
		{
			Filter(item => true);
		}
		_selectedTab = tab;
	}

	private void Filter(Predicate<AchievementElement.Data> predicate)
	{
		// The matching items keep the sorted order of _achievements.
		_currentAchievements.Clear();
		foreach (var achivment in _achievements)
		{
			if (predicate(achivment))
			{
				_currentAchievements.Add(achivment);
			}
		}
		Redraw();
	}

	private void Redraw()
	{
		// The carousel gets an array snapshot, and GotoElement(0) resets the scroll on every
		// redraw.
		_carouselHandler.SetItems(_currentAchievements.ToArray(), true);
		_carouselHandler.GotoElement(0);
	}

	List<DailyRewardItemViewModel> ChildRewards
	{
		get { return null; }
		set
		{
			// Grid children are reconciled with the view model list in place, not rebuilt, before
			// they are repositioned and focused.
			var readyCildren = rewardsGrid.transform.GetComponentsInChildren<DailyRewardItemMediator>();
			MakeSameChildrenCount(readyCildren, value);

			rewardsGrid.Reposition();
			rewardsGrid.repositionNow = true;
			FocusOnReward();
		}
	}

	/// <summary>
	/// The first min(n, m) children must already hold the view models at the same index, or this
	/// throws. Extra children are removed from the end. Missing view models get new views in
	/// ascending order. For 26 children and 30 items, value reversed takes 29, 28, 27 and 26, and
	/// the second Reverse creates them as 26 to 29. For 30 children and 26 items, the last 4
	/// children are destroyed.
	/// </summary>
	private void MakeSameChildrenCount(DailyRewardItemMediator[] readyCildren, List<DailyRewardItemViewModel> value)
	{
		int expectCount = value.Count;
		int currentCount = readyCildren.Count();

		var needDestroy = (currentCount > expectCount) ? readyCildren.Reverse().Take(currentCount - expectCount) : Enumerable.Empty<DailyRewardItemMediator>();
		var needCreate = (currentCount < expectCount) ? value.ToArray().Reverse().Take(expectCount - currentCount) : Enumerable.Empty<DailyRewardItemViewModel>();

		for (int i = 0; i < Math.Min(expectCount, currentCount); i++)
		{
			// This is a reference comparison: a different view model object at the same index
			// counts as a mismatch.
			if (readyCildren[i].ViewModel != value[i])
			{
				throw new ArgumentException("expecting old view models for old view");
			}
		}
		
		foreach (var child in needDestroy)
		{
			// Destroy is deferred to the end of the frame; detaching first takes the child out of
			// the grid before Reposition runs.
			child.gameObject.transform.parent = null;
			UnityEngine.Object.Destroy(child.gameObject);
		}
		
		foreach (var child in needCreate.Reverse())
		{
			Use<IGuiManager>().CreateView<DailyRewardItemMediator>(rewardsGrid.gameObject, null, child);
		}
	}

	/// <summary>
	/// Moves the scroll view so the current reward row shows. Rows near the bottom are clamped so
	/// the last two rows stay in view. For step 12: row 3 of 6, not above 4, so y = 2 × cellHeight
	/// + 67. For step 27: row 6 of 6, above 4, so y = 4 × cellHeight.
	/// </summary>
	private void FocusOnReward()
	{
		// Turning off the spring first keeps a running spring from pulling the view back from the
		// new position.
		rewardsScrollView.DisableSpring();
		var rewardRow = ViewModel.GetRewardRowInGrid();
		var numberOfRows = ViewModel.GetCountRowsInGrid();
		Vector3 rewardRowGridPosition;
		if (rewardRow > numberOfRows - 2)
		{
			rewardRow = numberOfRows - 2;
			rewardRowGridPosition = new Vector3(0, rewardRow * rewardsGrid.cellHeight, 0);
		}
		else
		{
			rewardRow -= 1;
			rewardRowGridPosition = new Vector3(0, rewardRow * rewardsGrid.cellHeight + 67, 0);
		}

		rewardsScrollView.transform.localPosition = rewardRowGridPosition; 
		// Moving the panel one way and the clip offset the opposite way keeps the content in place
		// on screen while the visible window scrolls.
		rewardsScrollView.panel.clipOffset = - rewardRowGridPosition;
	}
		
	private void OnElementGetRewardClick(AchievementElement element)
	{
		// The reward is collected through the view model before the item is marked shareable and
		// updated, so the re-sort sees the new state.
		ViewModel.CollectAchivmentReward(element.AchievementData);
		FxSoundManager.Instance.SoundManager.Play("collect_coin", null, false, false, false);
		element.AchievementData.MakeShareAvailable();
		element.AchievementData.Update();
			
		_achievements.Sort(SortAchievements);
		SelectTab(_selectedTab);
	}
		
	private void OnElementShareClick(AchievementElement element)
	{
		var condId = element.AchievementData.NotSharedRewardCondition;
		var options = element.AchievementData.Model.Definition.StreamOptions;
		// A post is made only when both stream options and an unshared condition exist, but the
		// item is marked shared in every case.
		if (options != null && condId != null)
		{
			PublishHelper.PublishPost(options, StreamReason.GET_ACHIEVEMENT,
				element.AchievementData.Model.Id + "," + condId);
		}
		element.AchievementData.MarkAsShared();
		element.AchievementData.Update();
		UpdateDescription();
		_achievements.Sort(SortAchievements);
		SelectTab(_selectedTab);
	}

	public void OnChallengeButtonClick()
	{
		Social.ShowAchievementsUI();
	}
		
	protected override void OnDispose()
	{
		// The view model is disposed along with this view, and each tracked row has its reward
		// handler removed before it is disposed.
		ViewModel.Dispose();
		_carouselHandler.Dispose();
		foreach (var element in _elements)
		{
			element.OnGetRewardClick -= OnElementGetRewardClick;
			element.Dispose();
		}
		base.OnDispose();
	}
}
