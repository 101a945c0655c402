/*
 * Reports a crash from the previous session at the next startup, using flags, reasons and traces
 * kept in PlayerPreferences. HasCrashInfo is true when any uncaught-exception flag is set or the
 * app did not pause before it exited. TryLogCrashReport sends nothing on the first call that sees
 * crash info; it only arms ReadyToSendUncaughtException, and the next call sends the report. That
 * call sends at most one uncaught-exception event, plus a memory-crash event or a fallback
 * no-pause event, then clears every stored flag. Initialize and SaveLog feed the recent GUI and
 * the last log line into the uncaught-exception event.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

namespace Assets.Scripts.Core
{
    public static class UncaughtExceptionReporter
    {
        /// <summary>
        /// Marker in an Android trace; the crash group starts right after its first occurrence.
        /// </summary>
        private const string AndroidUncaughtExceptionTraceWords = "Caused by: ";

        /// <summary>
        /// Last message passed to SaveLog. It is added to the "Last logs" part of an
        /// uncaught-exception event and stays null until SaveLog runs, which string.Format prints
        /// as empty.
        /// </summary>
        private static string _lastLogStr;

        /// <summary>
        /// GUI recorded in PlayerPreferences before this start. Initialize copies it here and then
        /// clears the stored copy, so it must run before a report is built.
        /// </summary>
        private static string _recentGuiCached;

        /// <summary>
        /// Markers checked in order on each iOS trace line. "Reason:" is tried before "Reason :",
        /// and only the first one found on a line is stripped.
        /// </summary>
        private static readonly List<string> IosUncaughtExceptionTraceWords = new List<string> { "Reason:", "Reason :" };

        /// <summary>
        /// True after an uncaught exception or after any exit that was not preceded by a pause,
        /// which is taken as a crash with no other evidence.
        /// </summary>
        public static bool HasCrashInfo
        {
            get
            {
                return CrashedWithUncaught || !PlayerPreferences.ApplicationPausedBeforeExitCached;
            }
        }

        private static bool CrashedWithUncaught
        {
            get
            {
                return PlayerPreferences.UncaughtExceptionUnityFlag
                    || PlayerPreferences.UncaughtExceptionAndroidFlag
                    || PlayerPreferences.UncaughtExceptionIosFlag;
            }
        }

        public static void Initialize()
        {
            _recentGuiCached = PlayerPreferences.GetRecentGui();
            PlayerPreferences.ClearRecentGui();
        }

        public static void SaveLog(string message)
        {
            _lastLogStr = message;
        }

        /// <summary>
        /// Needs two calls that both see crash info: the first only sets
        /// ReadyToSendUncaughtException to true, and the second sends the events and resets that
        /// flag to false.
        /// </summary>
        public static void TryLogCrashReport()
        {
            if (HasCrashInfo)
            {
                if (PlayerPreferences.ReadyToSendUncaughtException)
                {
                    DebugLogs.D.Log("Common", "PlayerPreferences.ReadyToSendUncaughtException: true");

                    // Both checks run, so a session with an uncaught exception and a memory
                    // warning sends two events. NoPauseCrash is sent only when neither check sent
                    // anything.
                    var isException = TryLogUncaughtException();
                    var saved = TryLogPossibleMemoryCrash();
                    if (!isException && !saved)
                    {
                        LogUnknownCrash();
                    }
                    // Clears every flag and stored trace, so the same crash is not sent again on
                    // the next start.
                    ResetExceptionFlags();

                    PlayerPreferences.ReadyToSendUncaughtException = false;
                }
                else
                {
                    DebugLogs.D.Log("Common", "PlayerPreferences.ReadyToSendUncaughtException: false");
                    PlayerPreferences.ReadyToSendUncaughtException = true;
                }
            }
        }

        /// <summary>
        /// Disarms sending and stores the build number that later crash events are tagged with.
        /// </summary>
        public static void ResetReporter(string buildNumber)
        {
            PlayerPreferences.ReadyToSendUncaughtException = false;
            PlayerPreferences.CrashBuildNumber = buildNumber;
        }

        private static bool TryLogPossibleMemoryCrash()
        {
            if (PlayerPreferences.ReceivedMemoryWarning)
            {
                DebugLogs.D.Log("Common", "Sending Possible crash by memory event");
                LogCrash("PossibleMemoryCrash");

                return true;
            }

            return false;
        }

        private static void LogUnknownCrash()
        {
            DebugLogs.D.Log("Common", "Sending no pause crash");
            LogCrash("NoPauseCrash");
        }

        /// <summary>
        /// The || chain stops at the first set flag, checked in the order Unity, iOS, Android. Only
        /// one uncaught exception is reported per call, even though ResetExceptionFlags later
        /// clears all three.
        /// </summary>
        public static bool TryLogUncaughtException()
        {
            return CheckUnityUncaughtException() || CheckIosUncaughtException() || CheckAndroidUncaughtException();
        }

        private static bool CheckUnityUncaughtException()
        {
            if (PlayerPreferences.UncaughtExceptionUnityFlag)
            {
                var reason = PlayerPreferences.UncaughtExceptionUnityReason;
                var trace = PlayerPreferences.UncaughtExceptionUnityTrace;

                LogUncaughtException("Unity Uncaught Exception", reason, trace);
                return true;
            }

            return false;
        }

        private static bool CheckIosUncaughtException()
        {
            if (PlayerPreferences.UncaughtExceptionIosFlag)
            {
                var reason = PlayerPreferences.UncaughtExceptionIosReason;
                var trace = PlayerPreferences.UncaughtExceptionIosTrace;

                var group = GetGroupIosUncaughtException(trace);

                LogUncaughtException(group, reason, trace);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a short group key from the text after the first "Reason" marker, taking following
        /// pieces up to the first one that contains a colon. Example: "Reason: Foo bar.Baz\nThread:
        /// x" splits into "Reason: Foo bar", "Baz", "Thread: x". That gives "Crash:  Foo barBaz",
        /// with the dots dropped by Split. The result is cut to 32 characters.
        /// </summary>
        private static string GetGroupIosUncaughtException(string trace)
        {
            var groupBuilder = new StringBuilder();
            groupBuilder.Append("Crash: ");

            var delims = new[] { Environment.NewLine, "." };
            // Splitting on "." as well as on newlines breaks dotted names into separate pieces,
            // and their dots are lost from the group key.
            var lines = trace.Split(delims, StringSplitOptions.None);

            var shouldAppend = true;
            foreach (var line in lines)
            {
                if (shouldAppend)
                {
                    foreach (var word in IosUncaughtExceptionTraceWords)
                    {
                        if (line.Contains(word))
                        {
                            groupBuilder.Append(line.Replace(word, string.Empty));
                            shouldAppend = false;
                            break;
                        }
                    }
                }
                else
                {
                    if (line.Contains(":"))
                    {
                        break;
                    }

                    groupBuilder.Append(line);
                }
            }

            var group = groupBuilder.ToString();
            return group.Substring(0, Math.Min(32, group.Length));
        }

        private static bool CheckAndroidUncaughtException()
        {
            if (PlayerPreferences.UncaughtExceptionAndroidFlag)
            {
                var reason = PlayerPreferences.UncaughtExceptionAndroidReason;
                var trace = PlayerPreferences.UncaughtExceptionAndroidTrace;

                var group = GetGroupAndroidUncaughtException(trace);

                LogUncaughtException(group, reason, trace);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Takes up to 25 characters after the first "Caused by: ", or from the start of the trace
        /// if that marker is missing. Example: "...\nCaused by: java.lang.NullPointerException: x"
        /// gives "Crash: java.lang.NullPointerExce".
        /// </summary>
        private static string GetGroupAndroidUncaughtException(string trace)
        {
            var causeIndex = trace.IndexOf(AndroidUncaughtExceptionTraceWords);
            var groupIndex = causeIndex < 0 ? 0 : causeIndex + AndroidUncaughtExceptionTraceWords.Length;
            return "Crash: " + trace.Substring(groupIndex, Math.Min(25, trace.Length - groupIndex));
        }

        private static void ResetExceptionFlags()
        {
            PlayerPreferences.ReceivedMemoryWarning = false;
            PlayerPreferences.ReadyToSendUncaughtException = false;

            PlayerPreferences.ApplicationPausedBeforeExit = false;
            PlayerPreferences.ApplicationPausedBeforeExitCached = false;

            PlayerPreferences.UncaughtExceptionUnityFlag = false;
            PlayerPreferences.UncaughtExceptionUnityReason = string.Empty;
            PlayerPreferences.UncaughtExceptionUnityTrace = string.Empty;

            PlayerPreferences.UncaughtExceptionIosFlag = false;
            PlayerPreferences.UncaughtExceptionIosReason = string.Empty;
            PlayerPreferences.UncaughtExceptionIosTrace = string.Empty;

            PlayerPreferences.UncaughtExceptionAndroidFlag = false;
            PlayerPreferences.UncaughtExceptionAndroidReason = string.Empty;
            PlayerPreferences.UncaughtExceptionAndroidTrace = string.Empty;
        }

        /// <summary>
        /// Sends an error event with three parameters: the group, the reason and trace with "empty"
        /// put in for blank values, and the cached last GUI and last log line. A missing reason or
        /// trace is logged but does not stop the event.
        /// </summary>
        private static void LogUncaughtException(string error, string reason, string trace)
        {
            if (string.IsNullOrEmpty(reason) || string.IsNullOrEmpty(trace))
            {
                DebugLogs.D.Log("Common", "UncaughtException was logged without reason or stack trace!");
            }

            DebugLogs.D.Log("Common", string.Format("Sending {0} crash event", error));

            var traceStr = string.IsNullOrEmpty(trace) ? "empty" : trace;
            var reasonStr = string.IsNullOrEmpty(reason) ? "empty" : reason;

            var lastLogMessage = string.Format("Last activity : {0}\nLast logs :\n{1}", _recentGuiCached, _lastLogStr);
            var lastExCause = string.Format("Reason : \n{0}\nTrace : \n{1}", reasonStr, traceStr);

            UserEventLog.LogEvent(UserEventType.error, PlayerPreferences.CrashBuildNumber, _params: new object[] { error, lastExCause, lastLogMessage });
        }

        /// <summary>
        /// Sends an error event whose only parameter is the crash name, with no reason, trace or
        /// activity text.
        /// </summary>
        private static void LogCrash(string errorName)
        {
            UserEventLog.LogEvent(UserEventType.error, PlayerPreferences.CrashBuildNumber, _params: new object[] { errorName });
        }

        private static string GetPlatformText()
        {
            var result = string.Empty;
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    result = "Android";
                    break;

                case RuntimePlatform.IPhonePlayer:
                    result = "iOS";
                    break;

                default:
                    result = "Unity";
                    break;
            }

            return result;
        }
    }
}
