/*
 * Top player bar showing level, experience, food and both balances, kept current by the player
 * model's change events. Init must run after creation. It subscribes to the player model, maps the
 * three currency buttons to market dialogs and fills the counters; at home it also adds a claw
 * timer button under the real balance button. OnCreate subscribes to map-state changes, and
 * OnDispose removes both that and the model subscription Init made. Bindings set panel visibility
 * through alpha and create a guild popup view whenever the view model supplies a new popup model.
 */
using Assets.Scripts.Gui.Dialog;
using Garsatia.Core.Config;
using Garsatia.Gui;
using GuildChat;
using System.Linq.Expressions;
using UnityEngine;

/// <summary>
/// Displays player’s MAX and Main levels, food level, amount of money and real balance.
/// </summary>
[PlatformSpecificView(RunPlatform.All, typeof(ScreenPlayerMediator), "ScreenPlayer")]
public class ScreenPlayerMediator : ViewBaseForViewModel<ScreenPlayerViewModel>
{
	[SerializeField]
	private UIPanel mTopPanelContainer;

	[SerializeField]
	private UIProgressBar mExpirienceProgressbar;

	[SerializeField]
	private UILabel mLevelLabel;

	[SerializeField]
	private UILabel mMaxLevelLabel;

	[SerializeField]
	private ResourceCounter mFoodLable;

	[SerializeField]
	private ResourceCounter mGameBalanceLable;

	[SerializeField]
	private ResourceCounter mRealBalanceLable;

	[SerializeField]
	private TextHintRegistrar mExpHint;

	[SerializeField]
	private UIButton mFoodButton;

	[SerializeField]
	private UIButton mGameBalanceButton;

	[SerializeField]
	private UIButton mRealBalanceButton;

	[SerializeField]
	private GameObject bottomAnchore;

	private IPlayerModel mPlayerModel;

	private GuildChat.GuildPopupView currentPopup;

	private GuildPopupViewModel mNewPopupVm;

	private bool mIsVisible;

	#region Bindings

	public override void OnCreate()
	{
		base.OnCreate();

		SocialManager.Instance.OnMapStateChanged += SwitchRoomCompleted;
	}

	protected override void PrepareBindings()
	{
		base.PrepareBindings();

		Bind(() => IsVisible, vm => vm.IsVisible);
		Bind(() => NewPopupVm, vm => vm.ProcessingPopup);
	}

	public GuildPopupViewModel NewPopupVm
	{
		get { return mNewPopupVm; }
		set
		{
			mNewPopupVm = value;

			// A null value only clears the field; each non-null value creates a new popup view
			// under the bottom anchor.
			if (value == null)
				return;

			Use<IGuiManager>().CreateView<GuildPopupView>(bottomAnchore, viewModel: value);
		}
	}

	private bool IsVisible
	{
		get
		{
			return mIsVisible;
		}
		set
		{
			mIsVisible = value;
			// Hides by alpha rather than by deactivating the panel, then calls the panel's Update
			// to refresh it.
			mTopPanelContainer.alpha = value ? 1 : 0;
			mTopPanelContainer.Update();
		}
	}

	#endregion

	protected override void OnDispose()
	{
		base.OnDispose();

		mPlayerModel.OnValueChanged -= OnValueChanged;

		SocialManager.Instance.OnMapStateChanged -= SwitchRoomCompleted;
	}

	public void Init()
	{
		mPlayerModel = DataCenter.PlayerModel;
		mPlayerModel.OnValueChanged += OnValueChanged;

		Events.Map(mFoodButton.onClick, FoodButtonClickHandler);
		Events.Map(mGameBalanceButton.onClick, GameBalanceButtonClickHandler);
		Events.Map(mRealBalanceButton.onClick, RealBalanceButtonClickHandler);

		UpdatePlayerLevel();
		SetCounter(mFoodLable, mPlayerModel.Food);
		SetCounter(mGameBalanceLable, mPlayerModel.GameBalance);
		SetCounter(mRealBalanceLable, mPlayerModel.RealBalance);
		CreateTimeButtons();

		CheckMaxLevelLabelVisibility();

		SwitchRoomCompleted();
	}

	private void CreateTimeButtons()
	{
		// The claw timer button is created only at home, as a child of the real balance button.
		if (ViewModel.IsAtHome())
		{
			var clawButtonVewModel = ViewModel.CreateChildViewModel<ClawTimerButtonViewModel>();

			Use<IGuiManager>().CreateView<ClawTimerButtonMediator>(mRealBalanceButton.gameObject, viewModel: clawButtonVewModel);
		}
	}

	public override ViewType ViewType
	{
		get
		{
			return ViewType.Screen;
		}
	}

	public override void SwitchRoomCompleted()
	{
		// The currency buttons respond only on the player's own map.
		if (SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP)
		{
			mGameBalanceButton.enabled = true;
			mRealBalanceButton.enabled = true;
			mFoodButton.enabled = true;
		}
		else
		{
			mGameBalanceButton.enabled = false;
			mRealBalanceButton.enabled = false;
			mFoodButton.enabled = false;
		}
	}

	private void RemovePanel()
	{
		NGUITools.SetActive(mTopPanelContainer.gameObject, false);
	}

	public void AddPanel()
	{
		NGUITools.SetActive(mTopPanelContainer.gameObject, true);
	}

	/// <summary>
	/// Each currency handler does nothing in transfer mode. Otherwise it opens the market's
	/// treasure category filtered to its own currency, passing the inverse of MapOpened as the
	/// fourth argument.
	/// </summary>
	private void FoodButtonClickHandler()
	{
		if (!ViewModel.IsTransferMode)
		{
			CancelToolWork();

			string filter = MarketCategoriesFilters.Food;

			DialogMarketMediatorBase dialog = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
			dialog.Init(MarketCategories.Treasures, filter, null, !ViewModel.MapOpened, true, null);
		}
	}

	private void GameBalanceButtonClickHandler()
	{
		if (!ViewModel.IsTransferMode)
		{
			CancelToolWork();

			string filter = MarketCategoriesFilters.Gold;

			DialogMarketMediatorBase dialog = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
			dialog.Init(MarketCategories.Treasures, filter, null, !ViewModel.MapOpened, true, null);
		}
	}

	private void RealBalanceButtonClickHandler()
	{
		if (!ViewModel.IsTransferMode)
		{
			CancelToolWork();

			string filter = MarketCategoriesFilters.Reals;

			DialogMarketMediatorBase dialog = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
			dialog.Init(MarketCategories.Treasures, filter, null, !ViewModel.MapOpened, true, null);
		}
	}

	private void CancelToolWork()
	{
		// Only in the main scene does it cancel the current tool, switch back to the click tool
		// and show the main screen before the market opens.
		if (ViewModel.InMainScene)
		{
			ToolManager.CancelTool();
			ToolManager.SwitchTool("click");
			GuiManager.I.Screen.ShowMainScreen();
		}
	}

	private void OnValueChanged(PlayerModelEvent _event)
	{
		switch (_event.ValueType)
		{
			case PlayerEventType.LEVEL:
				{
					UpdatePlayerLevel();
					break;
				}
			case PlayerEventType.EXPERIENCE:
				{
					UpdateExpProgress();
					break;
				}
			case PlayerEventType.FOOD:
				{
					SetCounter(mFoodLable, _event.Model.Food);
					break;
				}
			case PlayerEventType.GAME_BALANCE:
				{
					SetCounter(mGameBalanceLable, _event.Model.GameBalance);
					break;
				}
			case PlayerEventType.REAL_BALANCE:
				{
					SetCounter(mRealBalanceLable, _event.Model.RealBalance);
					break;
				}
		}

		// Runs after every event, including types the switch does not handle, so the max-level
		// state is rechecked on each change.
		CheckMaxLevelLabelVisibility();
	}

	private void UpdateExpProgress()
	{
		mExpirienceProgressbar.value = mPlayerModel.GetExpForCurrentLevel(ViewModel.LevelDef);
		mExpHint.Text = mPlayerModel.GetHint(ViewModel.LevelDef);
	}

	private void SetCounter(ResourceCounter _counter, long _value)
	{
		_counter.Value = _value;
	}

	private void UpdatePlayerLevel()
	{
		mLevelLabel.text = mPlayerModel.Level.ToString();
		// A level change also refreshes the experience bar and hint, since both depend on the
		// current level definition.
		UpdateExpProgress();
	}

	private void CheckMaxLevelLabelVisibility()
	{
		// At or above the max level the label shows and the bar is forced full, overriding the
		// value UpdateExpProgress set.
		bool isMaxLevel = mPlayerModel.Level >= ViewModel.LevelDef.MaxLevel;
		NGUITools.SetActive(mMaxLevelLabel.gameObject, isMaxLevel);

		if (isMaxLevel)
		{
			mExpirienceProgressbar.value = 1f;
		}
	}
}
