/*
 * Ensures a LogSender object exists, creating one when none is found in the scene. When the config
 * enables Vertica, the new sender becomes the user-event transport and the event senders are
 * registered. The task then hands the container to the sender and logs the in-app purchase service
 * type. It can also emit a test log message of the configured kind.
 */
using System;
using UnityEngine;

public class CreateGameObjectsTask : ContainerTask
{
    public CreateGameObjectsTask()
    {

    }

    public override void Start()
    {
        base.Start();

        LogSender logSender = UnityEngine.Object.FindObjectOfType(typeof(LogSender)) as LogSender;
        // Senders are registered only when a new LogSender is created, so a run that finds an
        // existing one adds no duplicate senders.
        if (logSender == null)
        {
            var senderObj = new GameObject("LogSender");
            senderObj.AddComponent<PersistentObject>();
            logSender = senderObj.AddComponent<LogSender>();

            DebugLogs.D.Log("Loading", "Vertica enabled status : " + Container.Use<IConfig>().EnableVertica);
            if (Container.Use<IConfig>().EnableVertica)
            {
                UserEventRequest.LogSender = logSender;
                // The performance sender is stored on the updater and also added to the sender
                // list, so both refer to one instance.
                Locator.Updater.PerformanceStatSender = new PerformanceStatSender(Container);
                UserEventLog.AddUserLogSender(new EvtVerticaSender(Container));
                UserEventLog.AddUserLogSender(new TrackAppSender(Container));
                UserEventLog.AddUserLogSender(new ErrorLogSender(Container));
                UserEventLog.AddUserLogSender(Locator.Updater.PerformanceStatSender);
                UserEventLog.AddUserLogSender(new MtuVerticaSender(Container));
                UserEventLog.AddUserLogSender(new PageRequestLogSender(Container));
                UserEventLog.AddUserLogSender(new CpuLogSender(Container));
                UserEventLog.AddUserLogSender(new ApaVerticaSender(Container));
                UserEventLog.AddUserLogSender(new EvtLoadingSender(Container));
                UserEventLog.AddUserLogSender(new InsVerticaSender(Container));
                UserEventLog.AddUserLogSender(new InrVerticaSender(Container));
                UserEventLog.AddUserLogSender(new PstVerticaSender(Container));
                UserEventLog.AddUserLogSender(new PsrVerticaSender(Container));
                UserEventLog.AddUserLogSender(new ConversionVerticaSender(Container));
                UserEventLog.AddUserLogSender(new FunnelVerticaSender(Container));
                UserEventLog.AddUserLogSender(new Assets.Scripts.Core.Log.UserEvents.UnityAdsSender(Container));
                UserEventLog.AddUserLogSender( new Assets.Scripts.Core.Log.UserEvents.GuildSender(Container));
            }
        }

        // This runs in both branches, so an existing sender also receives the current container.
        logSender.SetContainer(Container);

        // Resolved here to log the concrete type the container returns for the purchase service.
        IInAppPurchase iapService = Container.Use<IInAppPurchase>();
        DebugLogs.D.Log("Loading", string.Format("iap service registred. iap type = {0}", iapService.GetType()));

        // Disabled returns early, so the switch's Disabled case below is not reached from this
        // path.
        if (Container.Use<IConfig>().GenerateLogMessage == Garsatia.Core.Config.TestLogMessageType.Disabled)
        {
            return;
        }

        switch (Container.Use<IConfig>().GenerateLogMessage)
        {
            case Garsatia.Core.Config.TestLogMessageType.LogException:
                DebugLogs.D.LogException("Common", new Exception("Test Log Exception"));
                break;

            case Garsatia.Core.Config.TestLogMessageType.LogWarning:
                DebugLogs.D.LogWarning("Common", "Test Log Warning");
                break;

            case Garsatia.Core.Config.TestLogMessageType.LogError:
                DebugLogs.D.LogError("Common", "Test Log Error");
                break;

            case Garsatia.Core.Config.TestLogMessageType.ThrowNewException:
                // Unlike the other test modes, this one throws out of Start instead of only
                // logging.
                throw new Exception("Test Log Throwed Exception");

            case Garsatia.Core.Config.TestLogMessageType.Disabled:
            default:
                break;
        }

    }
}
