/*
 * Shows the main and player screens and sends user statistics. It ends the game-helpers timer and
 * may reload the app. On non-iOS platforms it grants first-connection social rewards, then starts
 * the session, the tutorial, the GUI and the cursor before completing.
 */
using System.Collections.Generic;

public class ShowMainScreenTask : ContainerAsyncTask
{
	public ShowMainScreenTask() {}

	public override void Start()
	{
		base.Start();

		IGuiManager guiManager = Container.Use<IGuiManager>();

		// With no GUI manager or screen, the method returns without calling CallComplete.
		if (guiManager == null || guiManager.Screen == null) return;

		ScreenMainMediatorBase mainScreen = guiManager.ShowScreen<ScreenMainMediatorBase>(false);
        Container.Use<IScreenMapServices>().InitInMapScene();

		ScreenPlayerMediator screenPlayerMediator = guiManager.ShowScreen<ScreenPlayerMediator>(true);
        screenPlayerMediator.Init();
        Container.Use<IGameStateService>().ShowScreenPlayer = true;

		SendUserStats();

		mainScreen.Initialize();

        // Ends the game-helpers timer that ContinueInitializingTask started and logs progress
        // "100".
        UserEventLog.LogEvent(UserEventType.loading_evt, null, EvtLoadingSender.LoadingEvent._068_game_helpers_init.ToString(), "100", TimeTracker.Instance.End(EvtLoadingSender.LoadingEvent._068_game_helpers_init.ToString()).ToString());

		// The flag is cleared before the reload, and this path also returns without calling
		// CallComplete.
		if (Locator.ShouldReloadAfterLoaded)
		{
			Locator.ShouldReloadAfterLoaded = false;
			Container.Use<ISceneUpdater>().ReloadApp(ReloadResaon.BadKoreanLocale);
			return;
		}

        Garsatia.Core.Config.RunPlatform platform = Container.Use<IConfig>().PlatformId;
        // Each social reward command is sent only while the matching first-time flag on the player
        // model is false.
        if (platform != Garsatia.Core.Config.RunPlatform.iOS)
        {
            IDataCenter dataCenter = Container.Use<IDataCenter>();

            if (Container.Use<ISocialUser>().AuthenticatedInGameCenter)
            {
                if(!dataCenter.PlayerModel.HasFirstTimeGameCenterReward)
                {
                    InvokeSocialConnectedRewardCommand("first_time_game_center_reward");
                }
            }

            if (Container.Use<ISocialUser>().AuthenticatedInFacebook)
            {
                if (!dataCenter.PlayerModel.HasFirstTimeFacebookReward)
                {
                    InvokeSocialConnectedRewardCommand("first_time_facebook_reward");
                }
            }

        }

        SharedLogicCommands.StartSession();
        SharedLogicCommands.CleanClaws();

        Container.Use<IDataCenter>().TutorialModel.StartOrContinue();

        guiManager.Init();

        Container.Use<ICursorManager>().Init();

        VoodooFixImeChangeLanguage();

        CallComplete();
    }
    public void VoodooFixImeChangeLanguage()
    {
    }

    private void InvokeSocialConnectedRewardCommand(string commandName)
    {
        var parameters = new Dictionary<string, object>();
        // The command is sent with an empty parameter dictionary.
        Container.Use<ISharedController>().OnAction(commandName, parameters);
    }

	private void SendUserStats()
	{
        var dataCenter = Container.Use<IDataCenter>();
        int armorCount = dataCenter.ForgeStorage.GetCountOfItems<ArmorModel>();
        int amuletCount = dataCenter.ForgeStorage.GetCountOfItems<AmuletModel>();

        int tokensCount = dataCenter.Tokens.TokensCount;
        // Stats are sent in this order: habitat count, dragons, total resources, user hybrid id,
        // islands, armor, amulets and tokens.
        UserEventLog.LogEvent(UserEventType.cpu_data_garsatia, string.Empty, null,
            dataCenter.ModelsPool.GetMapObjectsOfMapItemType("habitat").Count.ToString(),
            dataCenter.ModelsPool.Dragons.Length.ToString(),
            dataCenter.PlayerModel.Resources.TotalCount.ToString(),
            Container.Use<IConfig>().UserHybridId,
            dataCenter.ModelsPool.Islands.Length.ToString(),
            armorCount.ToString(),
            amuletCount.ToString(),
            tokensCount.ToString()
            );
	}
}
