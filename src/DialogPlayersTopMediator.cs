/*
 * Leaderboard dialog mediator, registered by its attribute for the Develop, Android, iOS, Amazon
 * and Wp platforms. It overrides the base dialog's hooks so that the social connect button, the
 * info help, the friend invite action and the invite block text depend on the platform id read
 * from IConfig.
 */
using Assets.Scripts.GameData.ViewModels;
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

using ViewType = global::ViewType;

[PlatformSpecificView(
	RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp,
	typeof(DialogPlayersTopMediator), "DialogPlayersTop")]
class DialogPlayersTopMediator : DialogPlayersTopMediatorBase
{

	protected override void PrepareSocialButton()
	{
		// On iOS and Wp the connect button is only hidden and gets no click handler. On every
		// other platform the button view is given the platform id and the Game Center
		// authentication flag, and its click is mapped to LookButtonClickHandler.
		if (Use<IConfig>().PlatformId == RunPlatform.iOS || Use<IConfig>().PlatformId == RunPlatform.Wp)
		{
			mConnectButton.gameObject.SetActive(false);
		}
		else
		{			
			mConnectButtonView.init(_container.Use<IConfig>().PlatformId,
				_container.Use<ISocialUser>().AuthenticatedInGameCenter);
			Events.Map(mConnectButton.onClick, LookButtonClickHandler);
		}
	}

	protected override void OnInfoButtonClick()
	{
		// The help dialog is opened with this dialog passed to ShowDialog, and filled with fixed
		// locale keys for its description and title.
		GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this).Init("helper_players_top_tokens_980_description", "leaderboards_title");
	}

	protected override void OnInviteFriendsClick()
	{
		GuiManager.I.ShowDialog<DialogFriendsMediator>();
		// The leaderboard closes itself right after the friends dialog is shown, so only the
		// friends dialog remains open.
		Close();
	}

	protected override void PrepareInviteFriendsBlock()
	{
		// Only iOS, Amazon, Android and Wp choose an invite text. On Develop no branch matches,
		// and ShowInviteFriendsBlock is not called from here.
		if (_container.Use<IConfig>().PlatformId == RunPlatform.iOS)
		{
			ShowInviteFriendsBlock("invite_more_friends_ios");
		}
		else if (_container.Use<IConfig>().PlatformId == RunPlatform.Amazon)
		{
			ShowInviteFriendsBlock("no_social_platform_friends_desc_amazon");
		} 
		else if (_container.Use<IConfig>().PlatformId == RunPlatform.Android)
		{
			ShowInviteFriendsBlock("invite_more_friends_android");
		}
		else if (_container.Use<IConfig>().PlatformId == RunPlatform.Wp)
		{
			ShowInviteFriendsBlock("invite_more_friends_uwp");
		}
    }
}
