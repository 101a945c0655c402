/*
 * Shown in place of the friends list only when the social user reports that friends are
 * unavailable; otherwise it stays hidden. It reveals the connect widget for the running platform
 * plus a Facebook widget, and maps each button according to whether that account is already signed
 * in. Signing in from here reloads the app on success and closes the wait dialog on failure. On
 * Amazon, pressing the button while signed in offers to log out instead.
 */
using UnityEngine;

using Facebook.Unity;

using Garsatia.SocialManagement;
using Garsatia.Core.Config;

using DebugLogs;

public class NoFriendsContentMediator : ViewBaseForViewModel<NoFriendsContentViewModel>
{
	private const string FAIL_MESSAGE_NAME = "internetConnectionLostMessage_kakao";
	
    [SerializeField]
	UILabel mDescription;
	[SerializeField]
	SocialButtonWidget AmazonWidget;
	[SerializeField]
	SocialButtonWidget AndroidWidget;
	[SerializeField]
	SocialButtonWidget GCWidget;
	[SerializeField]
	SocialButtonWidget FBWidget;
	[SerializeField]
	SocialButtonWidget MsaWidget;

	[SerializeField]
	Layout WidgetsLayout;

	private DialogYesNoMediator mLogoutDialog;

	public override void OnCreate()
	{
		base.OnCreate();
		// Starts hidden so nothing shows before Init decides whether friends are available.
		gameObject.SetActive(false);		
	}
	
	public void Init(bool hasGcReward,bool hasFbReward)
	{
		var runPlatform = _container.Use<IConfig>().PlatformId;

		if (_container.Use<ISocialUser>().FriendsAreAvailable == false)
		{
			gameObject.SetActive(true);
			HideGuiElements();
			UpdateSocialButtons(hasGcReward, _container.Use<ISocialUser>().AuthenticatedInGameCenter);
			// This description replaces the platform-specific text that UpdateSocialButtons has
			// just written.
			mDescription.text= (runPlatform == RunPlatform.Amazon) ? 
				Locale.Instance.GetString("no_social_platform_desc_amazon") : 
				Locale.Instance.GetString("no_social_platform_desc");

            SetFbButton(hasFbReward, runPlatform);
			
			// Repositioned last so the layout accounts only for the widgets just activated.
			WidgetsLayout.Reposition();			
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void HideGuiElements()
	{
		mDescription.text= string.Empty;
		NGUITools.SetActive(AmazonWidget.gameObject,false);
		NGUITools.SetActive(AndroidWidget.gameObject,false);
		NGUITools.SetActive(GCWidget.gameObject,false);
		NGUITools.SetActive(FBWidget.gameObject,false);
		NGUITools.SetActive(MsaWidget.gameObject,false);
	}

	void UpdateSocialButtons(bool hasReward,bool gcIsConnected)
	{
		var runPlatform = _container.Use<IConfig>().PlatformId;
		var descPath = string.Empty;
		// All widgets are hidden first so only the running platform's widget ends up active.
		HideGuiElements();
		
		Debug.Log("platfotm : "+runPlatform);

		switch (runPlatform) 
		{
			case RunPlatform.Amazon:
				descPath = "no_social_platform_friends_desc_amazon";
				NGUITools.SetActive(AmazonWidget.gameObject,true);
				AmazonWidget.init(gcIsConnected,hasReward,"facebook_connected","facebook_connect",runPlatform);
				Events.Map(AmazonWidget.Button.onClick,ConnectGameCenterHandler);
				break;
			case RunPlatform.Android:
				descPath = "no_social_platform_friends_desc_2_google_game_services";
				NGUITools.SetActive(AndroidWidget.gameObject,true);
				AndroidWidget.init(gcIsConnected,hasReward,"facebook_connected","facebook_connect",runPlatform);
				Events.Map(AndroidWidget.Button.onClick,ConnectGameCenterHandler);
				break;
			case RunPlatform.iOS:
				descPath = "no_social_platform_friends_desc";
				NGUITools.SetActive(GCWidget.gameObject,true);
				GCWidget.init(gcIsConnected,hasReward,"invite_friends_1","facebook_connect",runPlatform);

                // Only on iOS does a signed-in user get an invite action; Amazon and Android
                // always map to ConnectGameCenterHandler.
                if (gcIsConnected==true)
				{
					Events.Map(GCWidget.Button.onClick, InviteGcFriends);
                }
				else
				{
					Events.Map(GCWidget.Button.onClick,ConnectGameCenterHandler);
                }

				break;
			case RunPlatform.Wp:
				descPath = "no_social_platform_friends_desc";
				NGUITools.SetActive(MsaWidget.gameObject,true);
				MsaWidget.init(gcIsConnected,hasReward,"facebook_connected","facebook_connect",runPlatform);
				// On Wp the button maps straight to the authentication service, without the wait
				// dialog and reload used elsewhere.
				Events.Map(MsaWidget.Button.onClick,_container.Use<IGcAuthinicateionService>().Authinicate);
				break;
		}

		mDescription.text= Locale.Instance.GetString(descPath);
	}

    private void SetFbButton(bool hasReward, RunPlatform platform)
    {
        var hasFbAccess = _container.Use<ISocialUser>().AuthenticatedInFacebook;
        
        NGUITools.SetActive(FBWidget.gameObject,true);
        FBWidget.init(hasFbAccess,hasReward,"invite_friends_1","facebook_connect",platform);

        if (hasFbAccess==true)
        {
			Events.Map(FBWidget.Button.onClick, InviteFacebookFriends);
        }
		else
		{
			Events.Map(FBWidget.Button.onClick, ConnectFacebookHandler);
        }
    }

	private void ShowLogoutDialog(string _warningString)
	{
		mLogoutDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
		mLogoutDialog.InitYesNo(string.Empty, _warningString, "yes", "no");
		mLogoutDialog.OnConfirm += OnLogoutConfirm;
		mLogoutDialog.OnCancel 	+= OnLogoutCancel;
	}
	
    /// <summary>
    /// When signed in, Amazon asks to log out and other platforms open the home page. When not
    /// signed in, a wait dialog stays open until the app reloads after a successful sign-in or a
    /// failed one closes it.
    /// </summary>
    void ConnectGameCenterHandler()
    {
		if (_container.Use<ISocialUser>().AuthenticatedInGameCenter == true)
        {
			if (_container.Use<IConfig>().PlatformId == RunPlatform.Amazon)
		    {
			    ShowLogoutDialog(Locale.Instance.GetString("logout_warning_amazon"));
			    return;
		    }
			
			_container.Use<ISocialReportManager>().OpenGameCenterHomePage();
        }
        else
        {
			var waitDialog = GuiManager.I.ShowDialog<DialogWaitMediator>();
			waitDialog.Init(string.Empty);

			_container.Use<ISocialUser>().AuthenticateInGameCenter((_b) =>
			{
				if (_b == true)
				{
					Locator.Updater.ReloadApp(ReloadResaon.GCNoFriends);
				}
				else
				{
					waitDialog.Close();
				}
			}, false);
		}
    }

	void OnLogoutConfirm( bool _flag )
	{
		// Handlers are detached before logging out, so the dialog cannot fire them again.
		OnLogoutCancel();

		_container.Use<ISocialUser>().LogoutGC((b) =>
		{
			if (b == true)
			{
				Locator.Updater.ReloadApp(ReloadResaon.AmazonLogOut);	
			}
			else
			{
				ShowErrorWindow();    				
			}
		});
	}
	
	void OnLogoutCancel()
	{
		mLogoutDialog.OnCancel 	-= OnLogoutCancel;
		mLogoutDialog.OnConfirm -= OnLogoutConfirm;
		mLogoutDialog = null;
	}
	
	void ShowErrorWindow()
	{
		var _mediator 					= GuiManager.I.ShowDialog<DialogYesNoMediator>();
		var _okLocationeName 			= "close";
		
		_mediator.InitOK(string.Empty, Locale.Instance.GetString(FAIL_MESSAGE_NAME), _okLocationeName, false);
	}	

	private void ConnectFacebookHandler()
	{
		// Disabling the widget marks a Facebook connect as in progress; OnApplicationPause and the
		// callback both rely on this flag.
		FBWidget.enabled = false;

		var waitDialog = GuiManager.I.ShowDialog<DialogWaitMediator>();
        waitDialog.Init(string.Empty);

        ViewModel.ConnectFb((str, authResult) =>
        {
            // The widget is re-enabled only if this view still exists when the callback arrives.
            if(IsDisposed == false)
            {
                FBWidget.enabled = true;
            }

            // Reloads only when sign-in succeeded and an updater exists; any other outcome just
            // closes the wait dialog.
            if(Locator.Updater != null && authResult == true)
            {
                Locator.Updater.ReloadApp(ReloadResaon.FacebookConnectedFromFriendsGUI);
            }
            else
            {
                waitDialog.Close();
            }
        });
	}

    private void OnApplicationPause(bool pause)
    {
		if (IsDisposed == true)
			return;

        // If the app pauses while a Facebook connect is pending, the widget is re-enabled and the
        // current dialog closed, which removes the wait dialog if it is still the current one.
        if (pause == true)
        {
            if (IsDisposed == false && FBWidget.enabled == false)
            {
                FBWidget.enabled = true;

                if (GuiManager.I.Dialog != null && GuiManager.I.Dialog.Current != null)
                {
                    GuiManager.I.Dialog.Current.Close();
                }
            }
        }
    }

    void InviteGcFriends()
    {
		// Same call as InviteFacebookFriends, except that the second argument is true.
		_container.Use<ISocialUser>().InviteFriends(null, true);
    }

	void InviteFacebookFriends()
	{
		_container.Use<ISocialUser>().InviteFriends(null, false);		
    }
	
    public override ViewType ViewType
    {
		get{ return ViewType.ChildComponent;}
    }

	protected override void OnDispose()
	{
		base.OnDispose();

		// Hides every widget as the view is disposed.
		HideGuiElements();
	}
}
