/*
 * A view model for the achievements dialog that reads the month daily reward model and the
 * achievements model. It exposes counts, texts, the collect button state and a list of reward item
 * view models. The constructor subscribes to step changes and achievement events, and OnDispose
 * removes those subscriptions. Timers re-check the button state when the reward wait runs out.
 * CreateDailyRewards reuses or trims the item list and raises Rewards, which the view turns into
 * grid children. The commands forward to shared logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Gui.CrossPromo;
using Tools;
using UnityEngine;

public class DialogAchievementsViewModel : ViewModelBase
{
	/// <summary>
	/// At least 26 rewards are shown, five per row; the row math and CreateDailyRewards both use
	/// these values.
	/// </summary>
	public const int MinCountVisibleReward = 26;
	public const int MaxRewardInRow = 5;
	/// <summary>
	/// The month number is appended to this prefix: month 3 gives month_name_3.
	/// </summary>
	private const string MonthNameKey = "month_name_";
	private readonly MonthDailyReward.MonthDailyRewardModel _monthDailyRewardModel;
	private readonly List<DailyRewardItemViewModel> _rewardsViewModels = new List<DailyRewardItemViewModel>();
	private bool _setTitleLocale;

	public DialogAchievementsViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
		_monthDailyRewardModel = Use<IDataCenter>().PlayerModel.MonthDailyRewardModel;
		// Two handlers listen to the same step event, this one and OnRewardsConditionChanged, so
		// both run on each step change.
		_monthDailyRewardModel.OnChangeCurrentStep += OnChangeCurrentStep;

		Use<IDataCenter>().AchievementsModel.OnConditionChanged += OnAchievementConditionChanged;
		Use<IDataCenter>().AchievementsModel.OnRewardCollected += OnAchievementConditionChanged;

		Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.OnChangeCurrentStep += OnRewardsConditionChanged;

		// A timer is scheduled only while time remains before the next reward.
		if (_monthDailyRewardModel.TimeForReward > new TimeSpan(0))
		{
			Use<ITimersService>().Subscribe(_monthDailyRewardModel.TimeForReward.TotalMilliseconds,
				UpdateButtonState);
		}
	}

	public int DontCollectedAchivmentCount
	{
		get { return Use<IDataCenter>().AchievementsModel.NotCollectedCompletedCondiditonCount; }
	}

	public int DontCollectedRewardCount
	{
		get { return Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.DontCollectedDailyRewards; }
	}

	public string RewardDayText
	{
		get { return string.Format(Locale.Instance.GetString("day_time"), _monthDailyRewardModel.DaysForEndMonth); }
	}

	public bool ActiveCollectButton
	{
		get { return (_monthDailyRewardModel.CheckCurrentRewardStatus() != MonthDailyReward.RewardStatus.NotReady); }
	}

	public List<DailyRewardItemViewModel> Rewards
	{
		get { return _rewardsViewModels; }
	}

	/// <summary>
	/// Pushes the initial values of four properties; Rewards and ActiveCollectButton are raised by
	/// CreateDailyRewards and the event handlers.
	/// </summary>
	public void Initialize()
	{
		PropertyChanged(()=>RewardDayText);
		PropertyChanged(()=>RewardLabelText);
		PropertyChanged(()=>DontCollectedAchivmentCount);
		PropertyChanged(()=>DontCollectedRewardCount);
	}

	private void OnAchievementConditionChanged(QuestModel.Quest achievement, string conditionId)
	{
		UpdateButtonState();
		PropertyChanged(() => DontCollectedAchivmentCount);
	}

	private void OnRewardsConditionChanged()
	{
		// Any pending timer is released before a new one is added, so at most one is pending; none
		// is added once 1 ms or less remains.
		Use<ITimersService>().TryRelease(this, OnRewardsConditionChanged);
		
		double timeForReward = Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.TimeForReward.TotalMilliseconds;
		if (timeForReward > 1)
		{
			Use<ITimersService>().Subscribe(timeForReward, OnRewardsConditionChanged);
		}
		
		PropertyChanged(()=>DontCollectedRewardCount);
		PropertyChanged(()=>ActiveCollectButton);
	}

	private void UpdateButtonState()
	{
		// As in OnRewardsConditionChanged: one pending timer at most, none once the reward is due
		// (a due reward's zero interval would fire and add a timer every frame).
		Use<ITimersService>().TryRelease(this, UpdateButtonState);
		if (_monthDailyRewardModel.TimeForReward.TotalMilliseconds > 1)
		{
			Use<ITimersService>().Subscribe(_monthDailyRewardModel.TimeForReward.TotalMilliseconds, UpdateButtonState);
		}
		PropertyChanged(()=>ActiveCollectButton);
	}

	/// <summary>
	/// A step reset to 0, such as a new month, or a step past the built items rebuilds the list;
	/// other step changes are handled by OnRewardsConditionChanged.
	/// </summary>
	private void OnChangeCurrentStep()
	{
		// For example, with 26 items, step 10 returns at once, while step 0 or step 26 rebuilds
		// the list.
		if (_monthDailyRewardModel.CurrentStep > 0 && _monthDailyRewardModel.CurrentStep < _rewardsViewModels.Count)
		{
			return;
		}

		CreateDailyRewards();
	}

	public void ConvertRandomReward()
	{
		SharedLogicCommands.ConvertRandomRewardType();
		// Needs an item to exist at CurrentStep, or the lookup in CurrentRewardViewModel throws.
		CurrentRewardViewModel.RandomIcon = false;
	}

	public void GetMonthDailyReward()
	{
		SharedLogicCommands.GetMonthDailyReward();
	}

	public MonthDailyReward.RawardData CurrentRewardModel
	{
		get
		{
			var step = Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.CurrentStep;
			return Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.Rewards[step];
		}
	}

	/// <summary>
	/// Returns a one-based row. Step 0 gives ceil(1/5) = 1, step 9 gives 10/5 = 2, and step 10
	/// gives ceil(2.2) = 3.
	/// </summary>
	public int GetRewardRowInGrid()
	{
		var placeInGrid = Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.CurrentStep + 1;
		float itemRow = (float)placeInGrid / MaxRewardInRow;
		return Mathf.CeilToInt(itemRow);
	}

	public int GetCountRowsInGrid()
	{
		// Never fewer than ceil(26/5) = 6 rows; step 34 gives 35/5 = 7.
		var maxVisibleRewards = Mathf.Max(MinCountVisibleReward, Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.CurrentStep + 1);
		float visibleRows = (float) maxVisibleRewards / MaxRewardInRow;
		return Mathf.CeilToInt(visibleRows);
	}

	public DailyRewardItemViewModel CurrentRewardViewModel
	{
		get
		{
			var step = Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.CurrentStep;
			// Needs CreateDailyRewards to have built an item for the current step.
			return _rewardsViewModels[step];
		}
	}

	public string RewardLabelText
	{
		get
		{
			return Locale.Instance.GetString(GetMonthNameLocaleKey(_monthDailyRewardModel.Month));
		}
	}

	public void CollectAchivmentReward(AchievementElement.Data data)
	{
		var eventParams = new Dictionary<string, object>
		{
			{"quest_id", data.Model.Id},
			{"condition_id", data.CurrentConditionId}
		};

		// Sends the quest id and the current condition id as the parameters of the
		// collect_achievement_reward action.
		Use<ISharedController>().OnAction("collect_achievement_reward", eventParams, false);

	}

	public DialogDailyRewardViewModel CreateDialogDailyRewardViewModel()
	{
		var dialogDailyRewardViewModel = CreateChildViewModel<DialogDailyRewardViewModel>();
		var indexRewardData = Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.CurrentStep;

		var dailyRewardItemViewModel = _rewardsViewModels[indexRewardData];

		dialogDailyRewardViewModel.Icon = dailyRewardItemViewModel.Icon;
		dialogDailyRewardViewModel.NameLabel = dailyRewardItemViewModel.NameLabel;

		// A count of 1 leaves the label empty; a count of 5 shows the formatted value.
		dialogDailyRewardViewModel.CountLabel = dailyRewardItemViewModel.Count > 1
			? ToolHelper.StringifyValue(dailyRewardItemViewModel.Count)
			: string.Empty;
		
		dialogDailyRewardViewModel.ParentViewModel = this;
		
		return dialogDailyRewardViewModel;
	}

	/// <summary>
	/// Covers rewards with an index below max(26, step + 1), so step 30 gives 31 items. Existing
	/// item view models are reused by index, and new ones are added at the end. A null reward list
	/// is logged and leaves everything unchanged.
	/// </summary>
	public void CreateDailyRewards()
	{
		if (Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.Rewards == null)
		{
			Debug.LogError("PlayerModel.MonthDailyRewardModel.Rewards is null");
			return;
		}

		var curStep = Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.CurrentStep;
		int lastIndex = -1;
		_monthDailyRewardModel.Rewards.
			TakeWhile(reward=>_monthDailyRewardModel.Rewards.IndexOf(reward)<Math.Max(MinCountVisibleReward,curStep+1)).
			ForEach(reward =>
		{
			var indexOfReward = _monthDailyRewardModel.Rewards.IndexOf(reward);
			DailyRewardItemViewModel rewardViewModel = null;
			if (indexOfReward >= _rewardsViewModels.Count)
			{
				rewardViewModel = CreateChildViewModel<DailyRewardItemViewModel>();
				_rewardsViewModels.Add(rewardViewModel);
			}
			else
			{
				rewardViewModel = _rewardsViewModels[indexOfReward];
			}

			rewardViewModel.DialogAchievementsViewModel = this;
			rewardViewModel.RewardData = reward;
			rewardViewModel.RewardIndex = indexOfReward;
			lastIndex = indexOfReward;
		});
		// Removes the items past the last covered index. With 31 items and lastIndex 25,
		// RemoveRange(26, 5) drops indexes 26 to 30; an empty reward list removes them all.
		if (_rewardsViewModels.Count > lastIndex + 1)
		{
			_rewardsViewModels.RemoveRange(lastIndex+1, _rewardsViewModels.Count - 1 - lastIndex);   
		}
		
		// Rewards is the same list instance each time, so the view reconciles its grid children
		// against it.
		PropertyChanged(()=>Rewards);
		PropertyChanged(()=>ActiveCollectButton);
	}

	private string GetMonthNameLocaleKey(int month)
	{
		string locKey = MonthNameKey;
		locKey += month;
		return locKey;
	}

	protected override void OnDispose()
	{
		// The item view models are disposed along with this one, and the four event subscriptions
		// made in the constructor are removed.
		_rewardsViewModels.ForEach(vm => vm.Dispose());
		_monthDailyRewardModel.OnChangeCurrentStep -= OnChangeCurrentStep;

		Use<IDataCenter>().AchievementsModel.OnConditionChanged -= OnAchievementConditionChanged;
		Use<IDataCenter>().AchievementsModel.OnRewardCollected -= OnAchievementConditionChanged;

		Use<IDataCenter>().PlayerModel.MonthDailyRewardModel.OnChangeCurrentStep -= OnRewardsConditionChanged;
	}
}
