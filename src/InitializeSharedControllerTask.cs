/*
 * Prepares shared game services and finishes only when the shared controller reports its outcome.
 * Start subscribes to InitCompleted and InitFailed, registers singletons, and initializes tools,
 * the tutorial, the tick controller and query helpers. It also starts the zeppelin load and then
 * requests leaderboards. The leaderboard callback chooses between a room switch, controller
 * initialization or immediate completion. Success calls CallComplete and failure force-stops the
 * queue, and both handlers then unsubscribe. OnAfterTutorial is handed to the tutorial service and
 * shows reward, gift, review and news dialogs, but only on the local map.
 */
using Assets.Scripts.GameData.Definitions;
using System.Collections.Generic;
using UnityEngine;
using Garsatia.SocialManagement;

public class InitializeSharedControllerTask : ContainerAsyncTask
{
    /// <summary>
    /// Resolved from the container on each access, not cached.
    /// </summary>
    private ISocialManager socialManager
    {
        get
        {
            return Container.Use<ISocialManager>();
        }
    }

	public override void Start ()
	{
		base.Start();
        var sharedController = Container.Use<ISharedController>();
        // Subscribed before any branch below can finish the task, including the direct call in the
        // leaderboard callback.
        sharedController.InitCompleted += SharedControllerOnInitCompleted;
		sharedController.InitFailed += SharedControllerOnInitFailed;
        IMapView mapView = Container.Use<IMapView>();
		IDataCenter dataCenter = Container.Use<IDataCenter>();
        Container.RegisterInstance<EventMapManager>(EventMapManager.Instance);
        EventMapManager.Instance.Init();
        Container.RegisterInstance<TutorialLogger>(TutorialLogger.Instance);
        TutorialLogger.Instance.Init(dataCenter.TutorialModel);

        IToolManager toolManager = Container.Use<IToolManager>();
        toolManager.SetDefaultToolAndInit("click");

        IGameCamera mapCamera = Container.Use<IGameCamera>();
		ICameraMoverSwitcher cameraSwitcher = Container.Use<ICameraMoverSwitcher>();

		ITutorialService tutorialService = Container.Use<ITutorialService>();
		// OnAfterTutorial runs whenever the tutorial service invokes it, not as part of this
		// method.
		tutorialService.Init(OnAfterTutorial, dataCenter.TutorialModel.SkipTutorial);

        Container.Use<ITickController>().Init();

        IGameObjectsMediator gameObjectsMediator = Container.Use<IGameObjectsMediator>();

		// The zeppelin loads asynchronously, and this task's completion does not wait for it.
		ResourceStorage.Instance.GetUnsafe<GameObject>("Zeppelin", OnZeppelinLoaded);

        IMusicManager musicManager = Container.Use<IMusicManager>();
		musicManager.ClearAudioSources();

        ModelHelper.SetData(dataCenter.ModelsPool, dataCenter.PlayerModel);

        ObjectViewQuery.SetData(dataCenter.ModelsPool, mapView, dataCenter.Definitions);
        ObjectModelQuery.SetData(dataCenter.ModelsPool, dataCenter.Definitions);

        PublishHelper.Init(Container);

        socialManager.GetLeaderboards(() =>
        {
            DebugLogs.D.Log("Social", "Visited hybryd is : " + Locator.VisitUserHybridId);
            DebugLogs.D.Log("Social", "sharedController.IsInitialized : " + sharedController.IsInitialized);
            // A non-empty visited user id starts a room switch. Its handler only detaches itself,
            // so the task still finishes through InitCompleted or InitFailed.
            if (!Locator.VisitUserHybridId.IsEmpty)
            {
                sharedController.OnSwitchRoomCompleted += SwitchRoomCompletedHandler;
                sharedController.InitSwitchRoom(Locator.VisitUserHybridId);
            }
            else if (!sharedController.IsInitialized)
            {
                sharedController.Init();
            }
            else
            {
                // The controller is already initialized and no event is awaited, so the completion
                // handler is called directly.
                SharedControllerOnInitCompleted();
            }
        }, true);
	}

    void UnsubscribeSharedController()
	{
        var sharedController = Container.Use<ISharedController>();
        sharedController.InitCompleted -= SharedControllerOnInitCompleted;
		sharedController.InitFailed -= SharedControllerOnInitFailed;
	}

    private void SharedControllerOnInitCompleted()
    {
		// The task completes first, and the handlers are detached afterwards.
		CallComplete();

        UnsubscribeSharedController();
    }

    private void SharedControllerOnInitFailed()
	{
		// Failure stops the task queue instead of completing this task.
		Queue.ForceStop();

        UnsubscribeSharedController();
    }

    private void SwitchRoomCompletedHandler( )
    {
        var sharedController = Container.Use<ISharedController>();

        sharedController.OnSwitchRoomCompleted -= SwitchRoomCompletedHandler;
    }

    void OnAfterTutorial()
	{
		IGuiManager guiManager = Container.Use<IGuiManager>();
        // Any map state other than the local map returns before rewards or dialogs.
        if (socialManager.MapState != MapSocialState.LOCAL_MAP) return;

        Container.Use<IAdReward>().GetReward();

		ISharedLogicQuery logicQuery = Container.Use<ISharedLogicQuery>();
		// The daily rewards tab opens for any status other than NotReady.
		if (logicQuery.MonthDailyReward.CheckCanGetReward() != MonthDailyReward.RewardStatus.NotReady)
		{
			guiManager.ShowDialog<DialogAchievementsMediatorBase>(null, null, ShowMethod.AddFront).Init(DialogAchievementsMediatorBase.InitTab.DailyRewards);;
        }
        
        var helper = Container.Use<IPlayGameServices>();
        var giftCheckResult = helper.CheckGifts();

        // Gift warnings and invite rewards are skipped during the old tutorial. Each warning opens
        // its own OK dialog with an empty confirm handler.
        if (!TutorialModel.InTutorialOld)
        {
            if (giftCheckResult.GiftTimerWarning) {
                DialogYesNoMediator dlg = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
                dlg.InitOK(Locale.Instance.GetString("gift_dialog_title"),
                           Locale.Instance.GetString("gift_sender_error_text"),
                           "close");
                dlg.OnConfirm += (obj) =>
                {
                    
                };
             }
             if (giftCheckResult.GiftCounterWarning) {
                 DialogYesNoMediator dlg = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
                 dlg.InitOK(Locale.Instance.GetString("gift_dialog_title"),
                            Locale.Instance.GetString("gift_counter_error_text"),
                            "close");
                 dlg.OnConfirm += (obj) =>
                 {
                     
                 };
             }

            var gifts = Container.Use<ISharedLogicQuery>().GetInviteGiftReward();

            if (gifts != null) {
                // The invite reward dialog is queued only when the game or real balance is
                // positive, and the real balance is passed before the game balance.
                if (GameCurrencyResources.GameCurrencyTools.GetGameBalane(gifts) > 0 || GameCurrencyResources.GameCurrencyTools.GetRealBalane(gifts) > 0) {
                    Container.Use<IGuiManager>().ShowDialog<DialogQuestCompleteMediator>(
                        null,
                        null,
                        ShowMethod.Queued,
                        dialog => dialog.InitGiftReciever(GameCurrencyResources.GameCurrencyTools.GetRealBalane(gifts), GameCurrencyResources.GameCurrencyTools.GetGameBalane(gifts), new Dictionary<string, string>()));
                }
            }
        }

		var giftForReviewHelper = Container.Use<GiftsForReviewHelper>();
		// The review gift dialog takes priority, and the rate-us dialog is checked only when no
		// gift is due.
		if (giftForReviewHelper.ShouldShowGiftDialog())
		{
			giftForReviewHelper.ShowGiftDialog();
		}
		else
		{
			if (giftForReviewHelper.ShouldShowRateUsDialog())
			{
				giftForReviewHelper.ShowRateUsDialog();
			}
		}

        var newsHelper = Container.Use<INewsHelper>();
        // if there are un unseen news
        if (newsHelper.HasNews &&
            PlayerPreferences.GetUnseenNewsCount(Container, newsHelper.GetActiveNews()) > 0 &&
            !newsHelper.FirstOpened)
        {
            // The flag is set before the dialog is created, so the news dialog opens once while
            // the flag stays true.
            newsHelper.FirstOpened = true;
            Container.Use<IGuiManager>().CreateView<DialogNewsMediator>();
        }
    }

	private void OnZeppelinLoaded(GameObject zeppelin)
	{
		// A failed load registers neither the zeppelin mover nor the scheduler.
		if (zeppelin == null)
		{
			return;
		}
		// Spawned at (1000, 1000, 1000) under "gameObjects". The scheduler comes from the child
		// named "ZeppelinScheduler". Both parts are registered before the world bounds are
		// reinitialized.
		GameObject zeppelinSpawner = Container.Use<Instantiator>().Instantiate("gameObjects", zeppelin, new Vector3(1000f, 1000f, 1000f), Quaternion.identity);
		ZeppelinMover zeppelinMover = zeppelinSpawner.GetComponent<ZeppelinMover>();
		ZeppelinScheduler zeppelinScheduler = zeppelinSpawner.transform.FindChild("ZeppelinScheduler").GetComponent<ZeppelinScheduler>();
		Container.RegisterInstance<IZeppelinScheduler>(zeppelinScheduler);
		Container.RegisterInstance<IZeppelinMover>(zeppelinMover);
        Container.Use<IWorldBoundsModel>().ReinitWorldBounds();
	}
}
