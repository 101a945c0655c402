/*
 * Finishes loading synchronously. It logs the completion and timing events, lets the shared
 * controller's context events reach the GUI, restores the sleep timeout, stops coroutines tied to
 * the queue and starts the tick scheduler. It also logs the launch push notification.
 */
using Assets.Scripts.GameData.Definitions;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class InitializerLoadCompleateTask : ContainerTask
{
	public InitializerLoadCompleateTask()
	{
	}

	public override void Start()
	{
		base.Start();

        var navigationService = Container.Use<INavigationService>();

        // True only when the navigation service exists and reports an archipelago switch. The
        // activated event is skipped in that case, and "pgr" is also skipped after a battle scene.
        bool isArchipelagoSwitching = navigationService != null && navigationService.IsSwithchingArchipelagoProcess;
        bool isBattleScene = Container.Use<ISceneUpdater>().PreviousScene == GameScene.Battle;

        if (!isArchipelagoSwitching)
        {
            Garsatia.Core.Log.EventTracker.SendActivatedEvent();
        }

        // Ends the timer started under the loading-begin key and logs its value formatted with the
        // invariant culture.
        UserEventLog.LogEvent(UserEventType.loading_evt, null, EvtLoadingSender.LoadingEvent._070_loading_done.ToString(), "100",
            TimeTracker.Instance.End(EvtLoadingSender.LoadingEvent._010_loading_begin.ToString()).ToString(CultureInfo.InvariantCulture));
        UserEventLog.LogEvent(UserEventType.start_game, null, "true");
        UserEventLog.LogEvent(UserEventType.app_load_end);
        UserEventLog.LogEvent(UserEventType.app_load, null, "true");
        if (!isArchipelagoSwitching && !isBattleScene)
        {
            UserEventLog.LogEvent(UserEventType.pgr);
        }

        Container.Use<DevelopmentLogger>().Log("Initializing complete. Loading screen closed");
        var eventDispatcher = Container.Use<ISharedController>().ContextEvents;
        if (eventDispatcher != null) eventDispatcher.AllowGuiEventProcessing();

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Container.Use<IHardwareInfo>().WakeUnlock();

        //очищаем стек корутин привязанный к этому таску
        Container.Use<CoroutineDispatcher>().StopForObject(Queue);
        Container.Use<ITickController>().StartScheduler();

        UWP.UWPWrapper.UnloadUnusedAssets(this);

        // The first_interaction_required event is logged once, and then the config flag is set.
        if (!Container.Use<IConfig>().FirstInteractionRequired)
        {
            UserEventLog.LogEvent(UserEventType.first_interaction_required);
            Container.Use<IConfig>().FirstInteractionRequired = true;
        }
        PushNotificationInfo pushNotificationInfo = PushNotificationHandler.GetLaunchPushNotificationInfo();
        PushNotificationToVertica.SendToVertica(pushNotificationInfo);
    }

    private void OnIFrameParams(Dictionary<string, object> _params)
    {
    }
}
