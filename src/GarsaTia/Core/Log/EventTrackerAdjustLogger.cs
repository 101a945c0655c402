/*
 * Adapts tracker events to the Adjust SDK. The constructor reads the token map from config and
 * starts Adjust in sandbox or production according to TestMode, and the log methods turn event ids
 * into Adjust events through that map.
 */
using System.Collections.Generic;
using Garsatia.Core;

namespace Garsatia.Core.Log
{
public class EventTrackerAdjustLogger : IEventTrackerLogger
{

    /// <summary>
    /// Static and shared by all instances; it stays false when config has no Adjust keys, so the
    /// log calls return early.
    /// </summary>
    private static bool available;


    public EventTrackerAdjustLogger(IServiceContainer container)
    {
        idToTokenMap = container.Use<IConfig>().AdjustKeys;
        if (idToTokenMap != null)
        {
            available = true;
            var environment = container.Use<IConfig>().TestMode ?
                com.adjust.sdk.AdjustEnvironment.Sandbox : com.adjust.sdk.AdjustEnvironment.Production;

            var adjustConfig = new com.adjust.sdk.AdjustConfig(idToTokenMap["Token"], environment);
            adjustConfig.setLogLevel(com.adjust.sdk.AdjustLogLevel.Verbose);
            
            com.adjust.sdk.Adjust.start(adjustConfig);
        }
    }

    private static Dictionary<string, string> idToTokenMap = null;

    public void LogEvent(EventTracker.EventsIds id)
    {
        if (!available)
        {
            return;
        }

        // If the map has no key for the id's name, the lookup throws KeyNotFoundException.
        com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(idToTokenMap[id.ToString()]);
        com.adjust.sdk.Adjust.trackEvent(adjustEvent);
    }

    public void LogIAP(float price, string currency, int amount)
    {
    }

    public void LogLevelUp(int level)
    {
        if (!available)
        {
            return;
        }

        com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(idToTokenMap[EventTracker.EventsIds.LevelUp.ToString()]);
        com.adjust.sdk.Adjust.trackEvent(adjustEvent);
    }
}
}
