/*
 * Mobile and develop variant of the achievements dialog that decides how the social connect button
 * appears on the running platform.
 */
using Garsatia.Gui;
using Garsatia.Core.Config;

[PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof(DialogAchievementsMediatorBase), "DialogAchievements")]
public class DialogAchievementsMediator : DialogAchievementsMediatorBase
{
    protected override void PrepareSocialButton()
    {
        // iOS and Wp hide the connect button; other platforms initialize it with the platform id
        // and the Game Center sign-in flag.
        if (this.Use<IConfig>().PlatformId == RunPlatform.iOS || this.Use<IConfig>().PlatformId == RunPlatform.Wp)
        {
            mConnectButtonEnabler.gameObject.SetActive(false);
        }
        else
        {
            mConnectButtonView.init(_container.Use<IConfig>().PlatformId, _container.Use<ISocialUser>().AuthenticatedInGameCenter);
        }
    }
}
