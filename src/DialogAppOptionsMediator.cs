/*
 * Drives the options dialog: it fills every caption from the locale table on creation, ties
 * sliders and checkboxes to the view model, and forwards button presses to view-model actions.
 * PrepareBindings links each control's property to a view-model value, while the onChange handlers
 * mapped in OnCreate write the control's current value back to the view model. Head tracking sits
 * outside the bindings, and its row is shown only when the device reports head-tracking support.
 * Turning on show-armor goes through a yes/no warning before the view model sees it, and the user
 * id is shown in a dialog whose confirm action copies it.
 */
using Assets.Scripts.GameData.ViewModels;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogAppOptionsMediator), "DialogAppOptions")]
public class DialogAppOptionsMediator : ViewBaseForViewModel<DialogAppOptionsViewModel>, IDialogAppOptionsMediator
{
	public override ViewType ViewType
	{
		get
		{
			return ViewType.Dialog;
		}
	}

	[SerializeField]
	private UIButton mCloseButton;

	[SerializeField]
	private UILabel mCaptionLabel;
	[SerializeField]
	private UISlider mMusicSlider;
	[SerializeField]
	private UILabel mMusicLabel;
	[SerializeField]
	private UISlider mSoundSlider;
	[SerializeField]
	private UILabel mSoundLabel;

	[SerializeField]
	private UILabel mNotificationsPanelLabel;
	[SerializeField]
	private UILabel mNewsLabel;
	[SerializeField]
	private UILabel mNoticesLabel;

	[SerializeField]
	private UILabel mLanguagePanelLabel;

	[SerializeField]
	private UILabel mUserIdPanelLabel;
	[SerializeField]
	private UILabel mUserIdButtonLabel;

	[SerializeField]
	private UIToggle mNewsCheckbox;
	[SerializeField]
	private UIToggle mNoticesCheckbox;
	[SerializeField]
	private UIToggle _guildInvitesCheckbox;

	[SerializeField]
	private UILabel mConfirmationPanelLabel;
	[SerializeField]
	private UIToggle mConfirmationCheckbox;
	[SerializeField]
	private UILabel mConfirmationCheckboxLabel;
	[SerializeField]
	private UIButton mLangaugeButton;
	[SerializeField]
	private UILabel mLangaugeButtonLabel;
	[SerializeField]
	private UIButton mUserIdButton;
	[SerializeField]
	private UILabel mSupportPanelLabel;

	[SerializeField]
	private UIButton mSupportButton;
	[SerializeField]
	private UILabel mSupportButtonLabel;
	[SerializeField]
	private UIToggle mUseHeadTrackingCheckbox;
	[SerializeField]
	private UILabel mUseHeadTrackingCheckboxLabel;
	[SerializeField]
	private UIToggle _showArmorCheckbox;
	[SerializeField]
	private UILabel _showArmorCheckboxLabel;
	[SerializeField]
	private UIButton mFAQButton;
	[SerializeField]
	private UILabel mFAQButtonLabel;
	[SerializeField]
	private UIButton mForumButton;
	[SerializeField]
	private UILabel mForumButtonLabel;
	[SerializeField]
	private UIButton mMoreGamesButton;
	[SerializeField]
	private UILabel mMoreGamesButtonLabel;
	[SerializeField]
	private UIScrollView _leftSideScroll;


	/// <summary>
	/// Warning dialog opened for the show-armor checkbox; while it is non-null, OnShowArmorChange
	/// ignores every change, so only one warning can be open at a time.
	/// </summary>
	private DialogYesNoMediator _showArmorWarningDialog;

	/// <summary>
	/// These wrapper properties give the binding calls in PrepareBindings a property expression for
	/// each control; each one reads and writes the NGUI control's value directly, with no caching.
	/// </summary>
	private float MusicSlider
	{
		get
		{
			return mMusicSlider.value;
		}
		set
		{
			mMusicSlider.value = value;
		}
	}

	private float SoundSlider
	{
		get
		{
			return mSoundSlider.value;
		}
		set
		{
			mSoundSlider.value = value;
		}
	}

	private bool NewsCheckbox
	{
		get
		{
			return mNewsCheckbox.value;
		}
		set
		{
			mNewsCheckbox.value = value;
		}
	}

	private bool NoticesCheckbox
	{
		get
		{
			return mNoticesCheckbox.value;
		}
		set
		{
			mNoticesCheckbox.value = value;
		}
	}

	private bool GuildInvitesCheckbox
	{
		get
		{
			return _guildInvitesCheckbox.value;
		}
		set
		{
			_guildInvitesCheckbox.value = value;
		}
	}

	private bool ConfirmationCheckbox
	{
		get
		{
			return mConfirmationCheckbox.value;
		}
		set
		{
			mConfirmationCheckbox.value = value;
		}
	}
	private bool ShowArmorCheckbox
	{
		get
		{
			return _showArmorCheckbox.value;
		}
		set
		{
			_showArmorCheckbox.value = value;
		}
	}

	/// <summary>
	/// Head tracking has no binding here; SetHeadtrackingCheckBox copies its value once from the
	/// view model, and only on devices that support it.
	/// </summary>
	protected override void PrepareBindings()
	{
		base.PrepareBindings();
		this.Bind(() => MusicSlider, vm => vm.MusicVolume);
		this.Bind(() => SoundSlider, vm => vm.SoundVolume);
		this.Bind(() => NewsCheckbox, vm => vm.NeedShowNews);
		this.Bind(() => NoticesCheckbox, vm => vm.NeedShowNotifications);
		this.Bind(() => GuildInvitesCheckbox, vm => vm.EnableReceivingGuildInvites);
		this.Bind(() => ConfirmationCheckbox, vm => vm.BuyConfirmation);
		this.Bind(() => ShowArmorCheckbox, vm => vm.ShowArmor);
	}

	/// <summary>
	/// Every caption is looked up by locale key, except the language button, which shows
	/// ViewModel.NativeLanguageName as given.
	/// </summary>
	public override void OnCreate()
	{
		mCaptionLabel.text = Locale.Get("options");
		mMusicLabel.text = Locale.Get("music");
		mSoundLabel.text = Locale.Get("sound");

		mNotificationsPanelLabel.text = Locale.Get("notifications");
		mNewsLabel.text = Locale.Get("news");
		mNoticesLabel.text = Locale.Get("notifications_box");

		mLanguagePanelLabel.text = Locale.Get("language");
		mLangaugeButtonLabel.text = ViewModel.NativeLanguageName;

		mUserIdPanelLabel.text = Locale.Get("user_id");
		mUserIdButtonLabel.text = Locale.Get("show_user_id");

		mConfirmationPanelLabel.text = Locale.Get("confirmation");
		mConfirmationCheckboxLabel.text = Locale.Get("buy_for_real_balance");

		mSupportButtonLabel.text = Locale.Get("call_button");
		mSupportPanelLabel.text = Locale.Get("support");

		mFAQButtonLabel.text = Locale.Get("faq_label");
		mForumButtonLabel.text = Locale.Get("forum");
		mMoreGamesButtonLabel.text = Locale.Get("more_games");

		_showArmorCheckboxLabel.text = Locale.Get("show_armor");

		// Each onChange handler copies the control's value into the matching view-model property,
		// so user edits reach the view model through these mappings.
		Events.Map(mCloseButton.onClick, Close);

		Events.Map(mMusicSlider.onChange, OnMusicChange);
		Events.Map(mSoundSlider.onChange, OnSoundChange);
		Events.Map(mNewsCheckbox.onChange, OnNewsChange);
		Events.Map(mNoticesCheckbox.onChange, OnNoticesChange);
		Events.Map(_guildInvitesCheckbox.onChange, OnGuildInvitesChange);
		Events.Map(mConfirmationCheckbox.onChange, OnConfirmationChange);
		Events.Map(_showArmorCheckbox.onChange, OnShowArmorChange);
		Events.Map(mLangaugeButton.onClick, OnLanguageClick);
		Events.Map(mUserIdButton.onClick, OnUserIdClick);
		Events.Map(mSupportButton.onClick, OnSupportClick);
		Events.Map(mFAQButton.onClick, OnFAQClick);
		Events.Map(mForumButton.onClick, OnForumClick);
		Events.Map(mMoreGamesButton.onClick, OnMoreGamesClick);

		// The IHeadTrackingService from the container decides whether the head-tracking row is
		// active at all.
		SetHeadtrackingCheckBox(_container.Use<IHeadTrackingService>().IsDeviceWithHeadtracking);
	}

	/// <summary>
	/// Requests a single OnOnceLateUpdate, so the left scroll view's position is reset once in a
	/// later LateUpdate instead of here.
	/// </summary>
	private void Awake()
	{
		EnableOnceLateUpdateCall();
	}

	protected override void OnOnceLateUpdate()
	{
		_leftSideScroll.ResetPosition();
	}

	/// <summary>
	/// When value is false, the checkbox object is deactivated and the method stops: no handler is
	/// mapped and UseHeadTracking in the view model is left as it is. When value is true, the
	/// handler is mapped before the initial value is assigned, so any onChange raised by that
	/// assignment writes the same value back.
	/// </summary>
	private void SetHeadtrackingCheckBox(bool value)
	{
		NGUITools.SetActive(mUseHeadTrackingCheckbox.gameObject, value);
		if (!value)
		{
			return;
		}
		Events.Map(mUseHeadTrackingCheckbox.onChange, OnHeadtrackingChange);
		mUseHeadTrackingCheckbox.value = ViewModel.UseHeadTracking;
		mUseHeadTrackingCheckboxLabel.text = Locale.Instance.GetString("use_head_tracking");
	}

	private void OnMusicChange()
	{
		ViewModel.MusicVolume = mMusicSlider.value;
	}

	private void OnSoundChange()
	{
		ViewModel.SoundVolume = mSoundSlider.value;
	}

	private void OnHeadtrackingChange()
	{
		ViewModel.UseHeadTracking = mUseHeadTrackingCheckbox.value;
	}

	private void OnNewsChange()
	{
		ViewModel.NeedShowNews = mNewsCheckbox.value;
	}

	private void OnNoticesChange()
	{
		ViewModel.NeedShowNotifications = mNoticesCheckbox.value;
	}

	private void OnGuildInvitesChange()
	{
		ViewModel.EnableReceivingGuildInvites = _guildInvitesCheckbox.value;
	}

	/// <summary>
	/// Only switching the option on needs confirmation. The checkbox is forced back to false, and
	/// the view model receives true only from the OnConfirm callback. Switching it off is written
	/// straight through.
	/// </summary>
	private void OnShowArmorChange()
	{
		// Re-entry guard: while a warning is pending, every change is ignored, including changes
		// raised by the assignments below.
		if (_showArmorWarningDialog != null)
			return;
		if (_showArmorCheckbox.value)
		{
			_showArmorCheckbox.value = false;
			_showArmorWarningDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
			_showArmorWarningDialog.InitYesNo(Locale.Get("show_armor_warning_title"), Locale.Get("show_armor_warning_desc"), "yes", "no");
			// The checkbox is set to true before the field is cleared. Any onChange raised by that
			// assignment therefore still hits the guard above and cannot open a second warning,
			// and the view model is then updated explicitly.
			_showArmorWarningDialog.OnConfirm += (b) =>
			{
				_showArmorCheckbox.value = true;
				ViewModel.ShowArmor = _showArmorCheckbox.value;
				_showArmorWarningDialog = null;
			};
		}
		else
		{
			ViewModel.ShowArmor = _showArmorCheckbox.value;
		}
	}

	private void OnConfirmationChange()
	{
		ViewModel.BuyConfirmation = mConfirmationCheckbox.value;
	}

	private void OnLanguageClick()
	{
		ViewModel.SelectLanguage();
	}

	/// <summary>
	/// The dialog shows ViewModel.UserHybridId as its message, and confirming copies the
	/// identifier. The confirm handler is attached before InitYesNo fills the dialog.
	/// </summary>
	private void OnUserIdClick()
	{
		var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
		dialog.OnConfirm += (dontAsk) =>
		{
			ViewModel.CopyUserIdentifier();
		};
		dialog.InitYesNo(Locale.Get("user_id"), ViewModel.UserHybridId, "copy_button_lable", "close");
	}

	private void OnSupportClick()
	{
		ViewModel.SendSupportLetter();
	}

	private void OnFAQClick()
	{
		ViewModel.OpenFAQPage();
	}

	private void OnForumClick()
	{
		ViewModel.OpenForumPage();
	}

	private void OnMoreGamesClick()
	{
		ViewModel.OpenMoreGamesPage();
	}
}
