/*
 * A logger variant that keeps no files. ReadLogs, GetCompressedLogs and TryGetAttachmentLogs all
 * return empty text, and each message is only cleaned up and passed to LogOnError.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class LoggerExWeb : LoggerExBase
{
    protected override string LogFileName
    {
        get { return "log.txt"; }
    }

    protected override string LogPath
    {
        get { return string.Empty; }
    }    

    public override void LogHandler(string logString, string stackTrace, LogType type)
    {
        // Strips a leading date and time with milliseconds followed by " >>> ". Messages about
        // PlayerPrefs not being saved then get the prefs size info appended.
        logString = Regex.Replace(logString, @"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3}\s\>{3}\s", string.Empty);

        if (logString.Contains("PlayerPrefs will not be saved"))
        {
            logString = logString + "\n" + PlayerPreferences.GetPrefsSizeInfo();
        }

        LogOnError(logString, stackTrace, type);
    }

    public override void SwapLogToFile()
    {
    }

    public override string ReadLogs()
    {
        return string.Empty;
    }

    public override string GetCompressedLogs()
    {
        return string.Empty;
    }

    public override string TryGetAttachmentLogs()
    {
        return string.Empty;
    }
}
