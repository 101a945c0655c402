// Stand-in for the Adjust SDK's Adjust, AdjustConfig, AdjustEvent and AdjustLogLevel (SDK not available): no
// tracking service here; the session start and each tracked event are accepted and logged.
using System;
using UnityEngine;

namespace com.adjust.sdk
{
    public enum AdjustLogLevel
    {
        Verbose = 1,
    }

    public class AdjustConfig
    {
        public string AppToken { get; private set; }
        /// <summary>The environment's name. AdjustEnvironment itself is declared in the game's code.</summary>
        public string Environment { get; private set; }
        public AdjustLogLevel? LogLevel { get; private set; }

        public AdjustConfig(string appToken, Enum environment)
        {
            AppToken = appToken;
            Environment = environment.ToString();
        }

        public void setLogLevel(AdjustLogLevel logLevel)
        {
            LogLevel = logLevel;
        }
    }

    public class AdjustEvent
    {
        public string EventToken { get; private set; }

        public AdjustEvent(string eventToken)
        {
            EventToken = eventToken;
        }
    }

    public static class Adjust
    {
        static AdjustConfig config;

        public static void start(AdjustConfig adjustConfig)
        {
            if (adjustConfig == null)
            {
                Debug.LogError("Adjust: missing config");
                return;
            }
            config = adjustConfig;
            Debug.Log("Adjust: started, app " + config.AppToken + ", environment " + config.Environment);
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            if (config == null)
            {
                Debug.LogWarning("Adjust: event " + (adjustEvent != null ? adjustEvent.EventToken : "null") + " dropped, Adjust.start() has not been called");
                return;
            }
            if (adjustEvent == null)
            {
                Debug.LogError("Adjust: missing event");
                return;
            }
            Debug.Log("Adjust: event tracked " + adjustEvent.EventToken);
        }
    }
}
