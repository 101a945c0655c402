/*
 * Handles the shared platform-login button. When logged into game center it takes a logout path,
 * otherwise a login path, and each path depends on PlatformId. Amazon and Wp logout ask for
 * confirmation in a yes/no dialog, whose handlers DestroyDialog detaches on either answer or on
 * dispose. A successful login or logout reloads the app; a failed logout shows a connection-lost
 * message.
 */
using Garsatia.Core;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Garsatia.SocialManagement;

public class GcAuthinicationService : ServiceBase, IGcAuthinicateionService
{
  private DialogYesNoMediator _logoutDialog;
  private const string FAIL_MESSAGE_NAME = "internetConnectionLostMessage";

  public void Authinicate()
	{
		if(Use<ISocialUser>().AuthenticatedInGameCenter)
		{
			TryExitGC();
		}
		else
		{
			TryAuthGC();
		}
	}
  
  protected override void OnDispose()
  {
    base.OnDispose();
    
    DestroyDialog();
  }

  /// <summary>
  /// On iOS no login starts here; the game-center players page opens instead. Other platforms
  /// authenticate and reload the app only when signed in.
  /// </summary>
  private void TryAuthGC()
	{
    if(Container.Use<IConfig>().PlatformId != RunPlatform.iOS)
      Use<ISocialUser>().AuthenticateInGameCenter((signedIn) =>
      {
        if(signedIn)
          Locator.Updater.ReloadApp(ReloadResaon.GCConnectedFromFriendsGUI);
      });
    else
      Use<ISocialReportManager>().OpenGameCenterPlayersPage();
	}


	/// <summary>
	/// Platforms other than Amazon and Wp, such as iOS and Android, open the game-center home page
	/// instead of logging out.
	/// </summary>
	private void TryExitGC()
	{
		if(Use<IConfig>().PlatformId == RunPlatform.Amazon)
		{
			ShowLogoutDialog(Locale.Instance.GetString("logout_warning_amazon"));
		}
		else if(Use<IConfig>().PlatformId == RunPlatform.Wp)
		{
			ShowLogoutDialog(Locale.Instance.GetString("logout_warning_msa"));
		}
		else
		{
			Use<ISocialReportManager>().OpenGameCenterHomePage();
		}
	}

	private void ShowLogoutDialog(string warningString)
	{
		_logoutDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
    _logoutDialog.InitYesNo(string.Empty, warningString, "yes", "no");
		_logoutDialog.OnConfirm += OnLogoutConfirm;
		_logoutDialog.OnCancel += OnLogoutCancel;
	}

	private void OnLogoutCancel()
	{
    DestroyDialog();
	}

	/// <summary>
	/// Returns at once when no dialog is held, so cancel, confirm and dispose can each call it.
	/// </summary>
	private void DestroyDialog()
	{
		if(_logoutDialog == null)
			return;
		_logoutDialog.OnCancel -= OnLogoutCancel;
		_logoutDialog.OnConfirm -= OnLogoutConfirm;
		_logoutDialog = null;
	}

	private void OnLogoutConfirm(bool dontAskAgain)
	{
    // Handlers are detached before logout starts, so a later confirm from the same dialog does
    // nothing; dontAskAgain is not read.
    DestroyDialog();
		
		Use<ISocialUser>().LogoutGC(value =>
		{
			if(value)
				Locator.Updater.ReloadApp(ReloadResaon.AmazonLogOut);
			else
				ShowErrorWindow();
		});
	}

	private void ShowErrorWindow()
	{
		var window = GuiManager.I.ShowDialog<DialogYesNoMediator>();
		window.InitOK(string.Empty, Locale.Instance.GetString(FAIL_MESSAGE_NAME), "close");
	}
}
