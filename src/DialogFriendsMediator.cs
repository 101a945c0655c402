/*
 * Runs the friends dialog: its gift, invite and social-login buttons, its tab group, and the
 * counters for gift requests and received gifts. OnCreate maps button clicks, subscribes to three
 * PlayerModel events and fills every counter once; OnDispose removes those same subscriptions, so
 * the two must stay paired. Logins go through the view model or the shared authentication service.
 * A successful login, logout or permission change reloads the app through Locator.Updater rather
 * than refreshing the dialog. Init is a separate entry point that checks Facebook permissions.
 */
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Garsatia.SocialManagement;
using UnityEngine;

[PlatformSpecificViewAttribute(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof(DialogFriendsMediator), "DialogFriends")]
public class DialogFriendsMediator : ViewBaseForViewModel<DialogFriendsViewModel>
{
	private const string FACEBOOK_FAN_PAGE = "facebook_fan_page";

	[SerializeField]
	private CounterWidget mGiftsLeftCounter;
	[SerializeField]
	private UIButton CloseButton;
	[SerializeField]
	private UIButton GameCenterButton;

	[SerializeField]
	private FriendsTabButton FriendsTabButton;
	[SerializeField]
	private FriendsTabButton ReceivedGiftTabButton;
	[SerializeField]
	private FriendsTabButton InvitesTabButton;

	[SerializeField]
	private CountButton FacebookButton;
	[SerializeField]
	private CountButton InviteFriendsButton;
	[SerializeField]
	private CountButton SendGiftsButton;
	[SerializeField]
	private CountButton AmazonButton;
	[SerializeField]
	private CountButton GpButton;
	[SerializeField]
	private CountButton GcButton;
	[SerializeField]
	private CountButton MsaButton;

	[SerializeField]
	private UIButton mInfoButton;
	[SerializeField]
	private ConnectedSNWidget ConnectedSN;
	[SerializeField]
	private CountWidget mGiftRequestWidget;
	[SerializeField]
	private FriendsTabGroup TabGroup;

	/// <summary>
	/// Set by LoginFacebook and held until the login callback reports failure or the app resumes
	/// from pause; either of these closes it and sets it back to null.
	/// </summary>
	private DialogWaitMediator _waitDialog;

	public DialogFriendsMediator()
	{
	}

	
	/// <summary>
	/// Acts only when the user is logged into Facebook but lacks some permission. The wait dialog
	/// stays up until the helper calls back: a permission change reloads the app, otherwise the
	/// wait dialog closes. If a Facebook request is already in progress, the helper returns without
	/// calling back, and the wait dialog is not closed here.
	/// </summary>
	public void Init()
	{
		if(!ViewModel.FBRequerePermissions)
			return;

		var waitDialog = GuiManager.I.ShowDialog<DialogWaitMediator>();
		waitDialog.Init(string.Empty);
		ViewModel.FBCheckPermissions((message, permissionChanged) =>
		{
			if(permissionChanged)
				Locator.Updater.ReloadApp(ReloadResaon.FacebookNewPermission);
			else
				waitDialog.Close();
		});
	}

	public override void OnCreate()
	{
		Events.Map(CloseButton.onClick, Close);
		Events.Map(mInfoButton.onClick, OnInfoButtonClick);
		Events.Map(FacebookButton.onClick, LogInOutFacebookButtonHandler);
		Events.Map(SendGiftsButton.onClick, SendGiftButtonHandler);
		Events.Map(InviteFriendsButton.onClick, InviteFriendsButtonHandler);
		// All four platform buttons share one Authinicate call, which logs in or out depending on
		// the game-center state; UpdateBottomSocialButtons shows only the button for the current
		// platform.
		Events.Map(AmazonButton.onClick, _container.Use<IGcAuthinicateionService>().Authinicate);
		Events.Map(GpButton.onClick, _container.Use<IGcAuthinicateionService>().Authinicate);
		Events.Map(GcButton.onClick, _container.Use<IGcAuthinicateionService>().Authinicate);
		Events.Map(MsaButton.onClick, _container.Use<IGcAuthinicateionService>().Authinicate);

		// Two of these events refresh the request count and one refreshes the received-gift badge;
		// OnDispose removes all three.
		DataCenter.PlayerModel.OnFreeGiftsChanged += UpdateRequestsCount;
		DataCenter.PlayerModel.OnReceivedGiftChanged += UpdateReceivedGiftsCount;
		DataCenter.PlayerModel.OnLastFreeGiftTimeChanged += UpdateRequestsCount;

		// Fills every counter once so the dialog is correct before any PlayerModel event fires.
		UpdateRequestsCount();
		UpdateBottomSocialButtons();
		UpdateInviteButton();
		UpdateReceivedGiftsCount();

		InvitesTabButton.IsEnabled = true;
		ReceivedGiftTabButton.IsEnabled = true;

		TabGroup.Init();
	}

	
	public override ViewType ViewType
	{
		get
		{
			return ViewType.Dialog;
		}
	}

	public override void Close()
	{
		// Friend invites are reported before the base close runs.
		_container.Use<ISocialUser>().ReportFriendInvites();
		base.Close();
	}

	private void LogInOutFacebookButtonHandler()
	{
		if(!_container.Use<ISocialUser>().AuthenticatedInFacebook)
		{
			LoginFacebook();
		}
		else
		{
			ShowFacebookLogoutDialog();
		}
	}
	
	private void OnInfoButtonClick()
	{
		GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this).Init("helper_dialog_friends_description", "invite_friends_1");
	}

	/// <summary>
	/// There are three outcomes. With friends, it opens the gifts dialog if a gift can be sent,
	/// otherwise it hides the request badge. Without friends but with a Facebook or game-center
	/// login, it offers invites. Otherwise it asks the user to connect, using a Google-specific
	/// hint when SocialCode is GGS.
	/// </summary>
	private void SendGiftButtonHandler()
	{
		var isHaveFriends = _container.Use<ISocialUser>().Friends.Count != 0;
		if(isHaveFriends)
		{
			if(Locator.Def.GiftsDefinition.CanSendGift(string.Empty))
			{
				GuiManager.I.ShowDialog<DialogGiftsMediator>();
				// Subscribed right after the gifts dialog opens, so closing that dialog refreshes
				// the request count; OnCloseGiftsWindow unsubscribes itself, so it runs once per
				// opening.
				GuiManager.I.Dialog.OnCloseGuiMediator += OnCloseGiftsWindow;
			}
			else
			{
				mGiftRequestWidget.Visible = false;
			}
		}
		else
		{
			var isAuthWithSocial = _container.Use<ISocialUser>().AuthenticatedInFacebook || _container.Use<ISocialUser>().AuthenticatedInGameCenter;
			if(isAuthWithSocial)
			{
				ShowInviteFriendsDialog();
			}
			else
			{
				string hint;
				if(_container.Use<ISocialUser>().SocialCode == SocialNetwork.GGS)
				{
					hint = Locale.Instance.GetString("connect_gc_hint_google_game_services");
				}
				else
				{
					hint = Locale.Instance.GetString("connect_gc_hint");
				}
				ShowConnectSocialDialog(hint);
			}
		}
	}

	private void OnCloseGiftsWindow(IGuiMediatorManager source, ViewBase dialog)
	{
		GuiManager.I.Dialog.OnCloseGuiMediator -= OnCloseGiftsWindow;
		UpdateRequestsCount();
	}

	/// <summary>
	/// hint stays null, and invites go out directly, when the user is on Facebook, or is not on
	/// Amazon and is already logged into game center. An Amazon user without Facebook always gets
	/// the Amazon hint, even when logged into game center.
	/// </summary>
	private void InviteFriendsButtonHandler()
	{
		string hint = null;
		if(!_container.Use<ISocialUser>().AuthenticatedInFacebook)
		{
			if(_container.Use<ISocialUser>().SocialCode == SocialNetwork.AMAZON)
			{
				hint = Locale.Instance.GetString("invite_friends_hint_amazon");
			}
			else if(!_container.Use<ISocialUser>().AuthenticatedInGameCenter)
			{
				if(_container.Use<ISocialUser>().SocialCode == SocialNetwork.GGS)
				{
					hint = Locale.Instance.GetString("invite_friends_hint_google_game_services");
				}
				else
				{
					hint = Locale.Instance.GetString("invite_friends_hint");
				}
			}
		}

		if(hint == null)
		{
			_container.Use<ISocialUser>().InviteFriends();
		}
		else
		{
			ShowConnectSocialDialog(hint);
		}
	}

	private void ShowInviteFriendsDialog()
	{
		string title = Locale.Instance.GetString("invite_friends_1");
		string message = Locale.Instance.GetString("send_gifts_hint");
		var window = GuiManager.I.ShowDialog<DialogYesNoMediator>();
		window.InitOK(title, message, "close", true);
		window.OnConfirm += (bool _result) =>
		{
			if(_result)
			{
				_container.Use<ISocialUser>().InviteFriends();
			}
		};
	}

	private void ShowConnectSocialDialog(string textMeassage)
	{
		string windowName = Locale.Instance.GetString("facebook_connect");
		string okName = Locale.Instance.GetString("facebook_connect");
		string noName = Locale.Instance.GetString("close");
		var window = GuiManager.I.ShowDialog<DialogYesNoMediator>();
		window.InitYesNo(windowName, textMeassage, okName, noName);
		// On confirm, the Amazon platform starts a Facebook login. Other platforms start a
		// game-center login only if not already logged in, and reload the app when it succeeds.
		// Declining does nothing.
		window.OnConfirm += (bool _result) =>
		{
			if(_result)
			{
				if(_container.Use<IConfig>().PlatformId == RunPlatform.Amazon)
				{
					LoginFacebook();
				}
				else
				{
					if(!_container.Use<ISocialUser>().AuthenticatedInGameCenter)
					{
						_container.Use<ISocialUser>().AuthenticateInGameCenter((_b) =>
						{
							if(_b && Locator.Updater != null)
							{
								Locator.Updater.ReloadApp(ReloadResaon.GCConnectedFromFriendsGUI);
							}
						});
					}
				}
			}
		};
	}

	private void ShowFacebookLogoutDialog()
	{
		string title = Locale.Instance.GetString("conflict_text");
		string message = Locale.Instance.GetString("facebook_logout_warning");
		string yesName = Locale.Instance.GetString("yes");
		string noName = Locale.Instance.GetString("no");

		var window = GuiManager.I.ShowDialog<DialogYesNoMediator>();
		window.InitYesNo(title, message, yesName, noName);
		// Logs out of Facebook, resets the button text and reloads the app; the IsDisposed check
		// skips all of it once this dialog has been disposed.
		window.OnConfirm += result =>
		{
			if(IsDisposed)
				return;
			_container.Use<ISocialUser>().LogoutFacebook();
			FacebookButton.LabelText = Locale.Instance.GetString("facebook_connect");
			Locator.Updater.ReloadApp(ReloadResaon.FacebookLogout);
		};
	}

	/// <summary>
	/// Disables the Facebook button and shows a wait dialog while ViewModel.ConnectFB runs. On
	/// success the app reloads; on failure the wait dialog closes. The button is re-enabled only if
	/// this view has not been disposed.
	/// </summary>
	private void LoginFacebook()
	{
		_waitDialog = GuiManager.I.ShowDialog<DialogWaitMediator>();
		_waitDialog.Init(string.Empty);
		NGUIHelper.ButtonEnable(FacebookButton.Button, false);

		ViewModel.ConnectFB((str, authResult) =>
		{
			if(!IsDisposed)
				NGUIHelper.ButtonEnable(FacebookButton.Button, true);
			if(authResult)
				Locator.Updater.ReloadApp(ReloadResaon.FacebookConnectedFromFriendsGUI);
			else if(_waitDialog != null)
			{
				_waitDialog.Close();
				_waitDialog = null;
			}
		});
	}

	/// <summary>
	/// Unity calls this on pause and resume. Pausing while the Facebook button is disabled, as
	/// during a login, re-enables the button and closes the current dialog. Resuming closes any
	/// wait dialog left by LoginFacebook and re-enables the button, so the dialog does not stay
	/// blocked if the login callback has not arrived.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if(IsDisposed)
			return;
		if(pause && !FacebookButton.Button.isEnabled)
		{
			NGUIHelper.ButtonEnable(FacebookButton.Button, true);
			if(GuiManager.I.Dialog != null && GuiManager.I.Dialog.Current != null)
				GuiManager.I.Dialog.Current.Close();
		}
		if(!pause)
		{
			if(_waitDialog != null)
			{
				_waitDialog.Close();
				_waitDialog = null;
			}
			if(!FacebookButton.Button.isEnabled)
				NGUIHelper.ButtonEnable(FacebookButton.Button, true);
		}
	}

	/// <summary>
	/// The send-gifts button is always hidden here. Of the four platform buttons, only the one for
	/// the current PlatformId is switched on, and on Develop none is switched on here.
	/// </summary>
	private void UpdateBottomSocialButtons()
	{
		string fbIDLocKey = _container.Use<ISocialUser>().AuthenticatedInFacebook ? "facebook_connected" : "facebook_connect";
		FacebookButton.LabelText = Locale.Instance.GetString(fbIDLocKey);

		NGUITools.SetActive(SendGiftsButton.gameObject, false);

		if(Use<IConfig>().PlatformId == RunPlatform.Amazon)
		{
			UpdateBottomSocialButton(AmazonButton);
		}
		else if(Use<IConfig>().PlatformId == RunPlatform.Android)
		{
			UpdateBottomSocialButton(GpButton);
		}
		else if(Use<IConfig>().PlatformId == RunPlatform.iOS)
		{
			UpdateBottomSocialButton(GcButton);
		}
		else if(Use<IConfig>().PlatformId == RunPlatform.Wp)
		{
			UpdateBottomSocialButton(MsaButton);
		}
	}

	private void UpdateBottomSocialButton(CountButton button)
	{
		// The platform button reuses the facebook_connected and facebook_connect keys, chosen by
		// the game-center login state.
		button.LabelText = _container.Use<ISocialUser>().AuthenticatedInGameCenter ? 
						Locale.Instance.GetString("facebook_connected") : 
						Locale.Instance.GetString("facebook_connect");
		NGUITools.SetActive(button.gameObject, true);
	}

	private void UpdateInviteButton()
	{
		NGUIHelper.ButtonEnable(InviteFriendsButton.GetComponent<UIButton>(), _container.Use<ISocialUser>().CanInviteFriends);
	}

	private void UpdateRequestsCount()
	{
		// Lets the parameterless PlayerModel event handlers reach the counting overload by passing
		// UserId.Empty.
		UpdateRequestsCount(Guilds.Models.UserId.Empty);
	}

	/// <summary>
	/// Counts friends with an active incoming wish. The badge shows only when that count is
	/// positive and a free gift can still be sent today; for example, 3 wishes with no free gift
	/// left hides the badge while its Value is still set to 3. The gifts-left counter is hidden
	/// whenever the friends list is empty.
	/// </summary>
	private void UpdateRequestsCount(Guilds.Models.UserId userId)
	{
		// update requests count
		var incomingRequests = new List<FriendInfo>(Locator.Player.FriendInfos.Values.Where(_info => _info.IncomingWishActive()));
		int reqVisible = incomingRequests.Count;
		mGiftRequestWidget.Visible = reqVisible > 0 && Locator.Def.GiftsDefinition.CanSendFreeGiftToDay();
		mGiftRequestWidget.Value = reqVisible;
		if(_container.Use<ISocialUser>().Friends.Count == 0)
		{
			mGiftsLeftCounter.gameObject.SetActive(false);
		}
		else
		{
			mGiftsLeftCounter.gameObject.SetActive(true);
			CounterWidget.SetValue(mGiftsLeftCounter, SharedLogicQuery.Instance.Player.GetFreeGiftsLeft());
		}
	}
	
	private void UpdateReceivedGiftsCount()
	{
		// The badge shows the number of unused gifts and is hidden at zero.
		var unusedGifts = DataCenter.PlayerModel.UnusedGifts.Count;
		ReceivedGiftTabButton.Count.Visible = unusedGifts > 0;
		ReceivedGiftTabButton.Count.Value = unusedGifts;
	}

	/// <summary>
	/// Disposes the tab group and removes the three PlayerModel subscriptions added in OnCreate.
	/// </summary>
	protected override void OnDispose()
	{
		base.OnDispose();

		TabGroup.Dispose();
		
		DataCenter.PlayerModel.OnFreeGiftsChanged -= UpdateRequestsCount;
		DataCenter.PlayerModel.OnReceivedGiftChanged -= UpdateReceivedGiftsCount;
		DataCenter.PlayerModel.OnLastFreeGiftTimeChanged -= UpdateRequestsCount;
	}
}
