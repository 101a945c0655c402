/*
 * Base class for the loggers. Subclasses supply the file name and folder and handle each Unity log
 * message. LogOnError turns errors and exceptions into error events that carry a stack trace and
 * any attachment text from TryGetAttachmentLogs. The base also builds the device info header and
 * the indexed log file paths.
 */
using System;
using System.Diagnostics;
using System.IO;
using Garsatia.Core.Config;
using UnityEngine;
using UWP;
using Debug = UnityEngine.Debug;

public abstract class LoggerExBase : ServiceBase, ILoggerEx
{
    protected abstract string LogFileName { get; }
    protected abstract string LogPath { get; }

    public int MaxLogEntries { get; set; }

    public enum FileLogLevel
    {
        Usual,
        Extended,
        None
    };

    protected LoggerExBase()
    {
    }

    /// <summary>
    /// Returns true for Error and Exception entries, which are reported, and false for all other
    /// types. The invalid object handle error is sent only the first time; later repeats return
    /// true without sending.
    /// </summary>
    protected bool LogOnError(string logString, string stackTrace, LogType type)
    {
        if (type != LogType.Error && type != LogType.Exception)
        {
            return false;
        }

        if (type == LogType.Error && logString.StartsWith("An invalid object handle was used.",
                StringComparison.OrdinalIgnoreCase))
        {
            if (InvalidHandleErrorReceived)
                return true;

            InvalidHandleErrorReceived = true;
        }

        // check exception's StackTrace to be null or empty
        if (String.IsNullOrEmpty(stackTrace))
        {
            stackTrace = UWPWrapper.GetStackTrace();
        }

        // ArgumentOutOfRangeException messages become "AOORE: " plus up to 25 characters of the
        // trace, which keeps the name at no more than 32 characters. For example, a 10-character
        // trace gives a 17-character name.
        logString = CheckAndUpdateArgumentOutOfRangeException(logString, stackTrace);

        UserEventLog.LogEvent(UserEventType.error, null, logString, stackTrace, TryGetAttachmentLogs());
        return true;
    }

    const string ArgumentOutOfRangeExceptionNotation = "AOORE: ";
    private static string CheckAndUpdateArgumentOutOfRangeException(string log, string trace)
    {
        string modifiedLog = log;
        if (log.StartsWith("ArgumentOutOfRangeException"))
        {
            modifiedLog = ArgumentOutOfRangeExceptionNotation + trace.Substring(0, Math.Min(trace.Length, 32 - ArgumentOutOfRangeExceptionNotation.Length));
        }

        return modifiedLog;
    }

    public virtual string TryGetAttachmentLogs()
    {
        return string.Empty;
    }

    bool InvalidHandleErrorReceived = false;

    protected string GetDeviceInfo()
    {
        string result = string.Empty;
        result += string.Format("       ID: {0}\r\n", this.Use<IHardwareInfo>().ReturnMacAddress());
        result += string.Format("       OS: {0}\r\n", SystemInfo.operatingSystem);
        result += string.Format("   Device: {0}\r\n", SystemInfo.deviceModel);
        result += string.Format("Processor: {0}\r\n", SystemInfo.processorType);
        result += string.Format("   Memory: {0} Mb\r\n", SystemInfo.systemMemorySize);

        return result;
    }

    public string GetLogPath(int logFileIndex, string logFileName, string logFilePath)
    {
        return FindLogPath(logFileIndex, logFileName, logFilePath);
    }

    public string FindLogPath(int logFileIndex, string logFileName, string logFilePath)
    {
        // Index 1 with debug_log.txt in folder P gives P combined with 1_debug_log.txt, using the
        // platform's path separator.
        string logFile = String.Format("{0}_{1}", logFileIndex, logFileName);
        string path = System.IO.Path.Combine(logFilePath, logFile);

        return path;
    }

    #region ILoggerEx implementation
    public abstract void LogHandler(string condition, string stacktrace, LogType type);

    public abstract void SwapLogToFile();

    public abstract string ReadLogs();
    public abstract string GetCompressedLogs();

    public virtual void SendLog()
    {
    }
    #endregion
}
