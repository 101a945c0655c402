/*
 * Shows one achievement as a carousel item. A Data object computes what to show from the
 * achievements model, and SetItem copies it into the labels, the progress bar, the buttons and the
 * icon. The owner calls Data.Update whenever the model changes and then passes the Data to
 * SetItem. Button clicks are passed on with the element itself, so a listener reads
 * AchievementData to act. MakeShareAvailable and MarkAsShared on Data track the one collected step
 * that may still be shared.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// One achievement in the achievements dialog: its current step with progress and reward, a
/// button to collect a reached step's reward and, once collected, a button to share it.
/// </summary>
public class AchievementElement : MonoBehaviour, ICarouselItem<AchievementElement.Data>, IDisposable
{
	/// <summary>
	/// The state of one achievement as the element shows it; Update recomputes it from the model.
	/// </summary>
	public class Data
	{
		private readonly AchievementsModel mAchievements;
		private readonly OptionsModel mOptions;
		/// <summary>
		/// Condition id recorded by MakeShareAvailable. Null means there is nothing to share.
		/// Update never resets it; only MarkAsShared does.
		/// </summary>
		private string mShareCondition;

		public Data(AchievementsModel.Achievement model, AchievementsModel achievements, OptionsModel options)
		{
			Model = model;
			mAchievements = achievements;
			mOptions = options;
		}

		public AchievementsModel.Achievement Model { get; private set; }

		/// <summary>The step shown: the first one whose reward is not collected, else the last.</summary>
		public string CurrentConditionId { get; private set; }

		public bool CanCollect { get; private set; }

		public bool IsFinished { get; private set; }

		/// <summary>A collected step that may still be shared, or null.</summary>
		public string NotSharedRewardCondition
		{
			get
			{
				// Null when nothing was made shareable or the definition does not stream.
				// Otherwise the options record decides, keyed as "<achievement id>,<condition
				// id>", so a share already made under that key hides it.
				if (mShareCondition == null || !Model.Definition.NeedStream)
				{
					return null;
				}
				return mOptions.IsSharingExecuted(StreamReason.GET_ACHIEVEMENT, Model.Id + "," + mShareCondition) ? null : mShareCondition;
			}
		}

		/// <summary>Higher first: a reward to collect, a share to make, progress, then finished.</summary>
		public int Weight { get; private set; }

		public QuestConditionDefinition CurrentCondition
		{
			get { return CurrentConditionId == null ? null : Model.Definition.GetCondition(CurrentConditionId); }
		}

		public void Update()
		{
			var conditions = Model.Conditions.ToList();
			// The first step whose reward is not yet collected is the one the player works on.
			var current = conditions.FirstOrDefault(c => !c.RewardCollected);
			IsFinished = current == null;
			// Once every reward is collected, the last step stays shown. An achievement with no
			// conditions ends with CurrentConditionId null, CanCollect false and IsFinished true.
			if (current == null && conditions.Count > 0)
			{
				current = conditions[conditions.Count - 1];
			}
			CurrentConditionId = current != null ? current.Id : null;
			CanCollect = current != null && current.Complete && !current.RewardCollected;
			// Weight is fixed when Update runs, so a later MakeShareAvailable or MarkAsShared
			// changes it only after the next Update. Examples: a completed but uncollected step
			// gives 3. All steps collected with a share pending gives 2. A step in progress gives
			// 1. Finished and shared gives 0.
			Weight = CanCollect ? 3 : NotSharedRewardCondition != null ? 2 : IsFinished ? 0 : 1;
		}

		public void MakeShareAvailable()
		{
			// Records whichever step is current at the moment of the call. If Update has already
			// moved CurrentConditionId on to the next step, that next step is recorded instead.
			mShareCondition = CurrentConditionId;
		}

		public void MarkAsShared()
		{
			mShareCondition = null;
		}

		public int CountConditions()
		{
			return Model.Definition.ConditionsCount;
		}

		public int CountCompletedConditions()
		{
			return Model.Conditions.Count(c => c.Complete);
		}

		public int CurrentCount
		{
			get
			{
				// Reads the live count from the model's condition, not from the definition. There
				// is no current step after Update on an empty achievement, and then the count is
				// 0.
				var condition = CurrentConditionId == null ? null : Model.GetCondition(CurrentConditionId);
				return condition == null ? 0 : condition.Count;
			}
		}
	}

	[SerializeField]
	private TextureLoaderMediator mIcon;

	[SerializeField]
	private UILabel mTitleLabel;

	[SerializeField]
	private UILabel mDescriptionLabel;

	[SerializeField]
	private UILabel mProgressLabel;

	[SerializeField]
	private ClippedProgressbar mProgressBar;

	[SerializeField]
	private UILabel mRewardLabel;

	[SerializeField]
	private UIButton mGetRewardButton;

	[SerializeField]
	private UIButton mShareButton;

	[SerializeField]
	private GameObject mDoneMark;

	public event Action<AchievementElement> OnGetRewardClick;

	public event Action<AchievementElement> OnShareClick;

	public Data AchievementData { get; private set; }

	private void Awake()
	{
		// Hooks the NGUI buttons once. Both handlers test AchievementData, so clicks after Clear
		// or Dispose do nothing.
		EventDelegate.Add(mGetRewardButton.onClick, OnGetRewardButton);
		EventDelegate.Add(mShareButton.onClick, OnShareButton);
	}

	public void SetItem(Data item, bool isOptimizationCall = false)
	{
		AchievementData = item;
		var definition = item.Model.Definition;
		var condition = item.CurrentCondition;
		// A step's own non-empty name and description win over the achievement's. Either way the
		// text passes through the locale as a key.
		mTitleLabel.text = Locale.Instance.GetString(condition != null && !string.IsNullOrEmpty(condition.Name) ? condition.Name : definition.Title);
		mDescriptionLabel.text = Locale.Instance.GetString(condition != null && !string.IsNullOrEmpty(condition.Description) ? condition.Description : definition.Description);
		// A step with no required count is treated as needing 1. Example: a count of 7 against a
		// required 5 shows "5/5". A finished achievement always shows required/required.
		int required = condition != null && condition.Count.HasValue ? condition.Count.Value : 1;
		int count = item.IsFinished ? required : Mathf.Min(item.CurrentCount, required);
		mProgressLabel.text = count + "/" + required;
		if (mProgressBar != null)
		{
			// A required count of 0 shows a full bar instead of dividing by zero.
			mProgressBar.Progress = required > 0 ? (float)count / required : 1f;
		}
		mRewardLabel.text = condition != null && condition.Reward != null ? RewardText(condition.Reward) : string.Empty;
		NGUITools.SetActive(mGetRewardButton.gameObject, item.CanCollect);
		// Collecting comes first: the share button appears only when nothing can be collected.
		NGUITools.SetActive(mShareButton.gameObject, !item.CanCollect && item.NotSharedRewardCondition != null);
		Disabler.SetActive(mDoneMark, item.IsFinished);
		// isOptimizationCall skips only the texture load; every other field is still refreshed.
		if (!isOptimizationCall && mIcon != null)
		{
			string icon = condition != null && !string.IsNullOrEmpty(condition.Icon) ? condition.Icon : definition.MediumIcon;
			mIcon.LoadTexture(icon, false);
		}
	}

	/// <summary>
	/// Joins the positive game balance, real balance and experience, in that order, separated by
	/// spaces and without unit labels. Zero or negative parts are left out, so a reward with none
	/// of them gives an empty string.
	/// </summary>
	private static string RewardText(CostDefinition reward)
	{
		var parts = new System.Collections.Generic.List<string>();
		if (reward.GameBalance > 0)
		{
			parts.Add(ToolHelper.StringifyValue(reward.GameBalance));
		}
		if (reward.RealBalance > 0)
		{
			parts.Add(ToolHelper.StringifyValue(reward.RealBalance));
		}
		if (reward.Exp > 0)
		{
			parts.Add(ToolHelper.StringifyValue(reward.Exp));
		}
		return string.Join(" ", parts.ToArray());
	}

	public void Clear()
	{
		AchievementData = null;
	}

	public bool IsVisible(Bounds inBounds, Transform relativeTo)
	{
		// Always true, so the carousel treats every element as visible whatever the bounds.
		return true;
	}

	private void OnGetRewardButton()
	{
		if (AchievementData != null && OnGetRewardClick != null)
		{
			OnGetRewardClick(this);
		}
	}

	private void OnShareButton()
	{
		if (AchievementData != null && OnShareClick != null)
		{
			OnShareClick(this);
		}
	}

	public void Dispose()
	{
		OnGetRewardClick = null;
		OnShareClick = null;
		AchievementData = null;
	}
}
