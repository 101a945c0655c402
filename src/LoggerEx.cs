/*
 * Writes Unity log messages to a rotating set of files under Application.persistentDataPath, named
 * 0_debug_log.txt to 2_debug_log.txt by default. OnContainerSet sets the limits, opens file 0 and
 * writes a session header. LogHandler formats each entry, moves to the next file when the size
 * limit would be passed, and hands errors to LogOnError for reporting. ReadLogs joins all the
 * files oldest first, and GetCompressedLogs compresses that text into logs.gz. OnDispose stores
 * whether errors occurred, and the next OnContainerSet reads that back into IsThereWereErrors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garsatia.Core.Config;
using UnityEngine;

public sealed class LoggerEx : LoggerExBase
{
    private class LogFileInfo
    {
        public int Index;
        public string Path;
        public bool IsExisting;
        public DateTime LastWriteTime;
    }

    public int MaxLogFileSize { get; set; }
    public int MaxLogFiles { get; set; }
    public bool IsThereWereErrors { get; private set; }

    protected override string LogFileName
    {
        get { return _logFileName; }
    }

    protected override string LogPath
    {
        get { return _logPath; }
    }

    public override void OnContainerSet()
    {
        base.OnContainerSet();

        MaxLogFiles = 3;
        // 262144 bytes is 256 KiB per file. MaxLogEntries of 100 is the number of entries written
        // between explicit flushes.
        MaxLogFileSize = 262144;

        _logFileName = "debug_log.txt";
        _logPath = Application.persistentDataPath;

        MaxLogEntries = 100;

        // The preference keyed by the log path holds 1 when the previous session was disposed with
        // errors recorded.
        IsThereWereErrors = PlayerPreferences.GetPreferenceIntValue(LogPath) > 0;
        // Indexing starts at 0 on every launch, and FileMode.Create truncates the file, so writing
        // begins on an empty file 0.
        mCurrentLogFileIndex = 0;
        mLogWriter = GetLogWriter();
        var sessionstartTag = string.Format("\r\n######### Log Initialized at {0} #########", DateTime.Now);
        if ((FileLogLevel)Use<IConfig>().FileLogLevel != FileLogLevel.None)
        {
            mLogWriter.WriteLine(sessionstartTag);
            mLogWriter.WriteLine(GetDeviceInfo());
        }
    }

    void mLogSender_OnUploadCompleted(object sender, LogUploadEventArgs e)
    {
        if (e.Error == null)
        {
            IsThereWereErrors = false;
        }
    }

    System.IO.StreamWriter GetLogWriter()
    {
        // FileShare.ReadWrite lets ReadLog open the same file while this writer still holds it.
        var fs = new FileStream(GetLogPath(mCurrentLogFileIndex), System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
        var file = new StreamWriter(fs);
        return file;
    }

    string GetLogPath(int logFileIndex)
    {
        return GetLogPath(logFileIndex, LogFileName, LogPath);
    }

    /// <summary>
    /// Each line is re-appended with '\n', which replaces the file's own line endings.
    /// </summary>
    static void ReadLog(System.Text.StringBuilder sb, string path)
    {
        using (var logFile = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
        {
            using (var reader = new System.IO.StreamReader(logFile))
            {
                while (!reader.EndOfStream)
                {
                    sb.AppendFormat("{0}\n", reader.ReadLine());
                }
            }
        }
    }

    /// <summary>
    /// First lists every expected file with its state and last write time, then appends the
    /// contents of each existing file between start and end markers.
    /// </summary>
    public override string ReadLogs()
    {
        var logFiles = GetLogFiles();

        var sb = new System.Text.StringBuilder();
        sb.AppendLine("=== Log Files:");
        foreach (var f in logFiles)
        {
            sb.AppendFormat("=== {0} {1} - ", f.Index, f.Path);
            if (f.IsExisting)
                sb.Append("OK - " + f.LastWriteTime);
            else
                sb.Append("NOT FOUND!");
            sb.AppendLine();
        }
        foreach (var f in logFiles)
        {
            if (!f.IsExisting)
            {
                sb.AppendFormat("File {1} with index {0} not found \n", f.Index, f.Path);
                continue;
            }

            sb.AppendFormat("--- Start file {0} {1}\n", f.Index, f.Path);
            ReadLog(sb, f.Path);
            sb.AppendFormat("--- End file {0} {1}\n", f.Index, f.Path);
        }

        return sb.ToString();
    }

    List<LogFileInfo> GetLogFiles()
    {
        var logFiles = new List<LogFileInfo>();

        // Gather files
        for (int i = 0; i < MaxLogFiles; i++)
        {
            var info = new LogFileInfo();
            info.Index = i;
            info.Path = GetLogPath(i);
            info.IsExisting = File.Exists(info.Path);
            info.LastWriteTime = info.IsExisting ? File.GetLastWriteTime(info.Path) : DateTime.MinValue;

            logFiles.Add(info);
        }

        // Sort files
        logFiles = logFiles.OrderBy(p => p.LastWriteTime).ToList();
        return logFiles;
    }

    public override string GetCompressedLogs()
    {
        DebugLogs.D.Log("Common", "Compress logs");
        var gzPath = Application.persistentDataPath + "/logs.gz";
        var zipName = "debug_log.txt";
        Container.Use<IZipService>().CompressStringToFile(ReadLogs(), zipName, gzPath);
        return gzPath;
    }

    /// <summary>
    /// Runs when the current file would overflow. It closes the writer and moves to the next index.
    /// Past the last index, files shift down and writing resumes on the last index. With
    /// MaxLogFiles 3, overflowing index 2 gives 3: file 0 is deleted, 1 becomes 0, 2 becomes 1, and
    /// the index returns to 2.
    /// </summary>
    void IncreaseLogFileIndex()
    {
        SafeDispose();
        mLogEntriesCounter = 0;
        mCurrentLogFileIndex++;

        bool dataloss = false;

        if (mCurrentLogFileIndex == MaxLogFiles)
        {
            dataloss = true;

            for (int i = 0; i < MaxLogFiles; ++i)
            {
                string oldReadBackUpPath = GetLogPath(i);
                if (!File.Exists(oldReadBackUpPath))
                    continue;
                if (i == 0)
                {
                    File.Delete(oldReadBackUpPath);
                }
                else
                {
                    string newPath = GetLogPath(i - 1);
                    File.Move(oldReadBackUpPath, newPath);
                }
            }

            mCurrentLogFileIndex = MaxLogFiles - 1;
        }

        // The index is saved under the log path plus "idx", while OnContainerSet here always
        // starts from 0.
        PlayerPreferences.SetPreference(LogPath + "idx", mCurrentLogFileIndex);
        mLogWriter = GetLogWriter();
        if ((FileLogLevel)Use<IConfig>().FileLogLevel != FileLogLevel.None)
        {
            if (dataloss)
                mLogWriter.WriteLine("######### MAX INDEX REACHED! Files were swapped #########");

            mLogWriter.WriteLine("######### Log file overfilled; index: {0} at {1} #########", mCurrentLogFileIndex, DateTime.Now);
            mLogWriter.WriteLine(GetDeviceInfo());
            // The entry that caused the rotation is written here, because LogHandler returns right
            // after rotating.
            mLogWriter.WriteLine(mLastLogEntry);
        }
    }

    public override void SwapLogToFile()
    {
        mLogWriter.Flush();
    }

    public override void LogHandler(string logString, string stackTrace, LogType type)
    {
        // Save uncatched exception for future check on a game start after crash
        if (logString.StartsWith("Unhandled Exception") && !PlayerPreferences.UncaughtExceptionUnityFlag)
        {
            PlayerPreferences.UncaughtExceptionUnityFlag = true;
            PlayerPreferences.UncaughtExceptionUnityReason = logString;
            PlayerPreferences.UncaughtExceptionUnityTrace = stackTrace;
        }

        CustomLogger.UnityLog(logString, stackTrace, type);

        if (mLogWriter == null)
            return;
        try
        {
            mLastLogEntry = string.Format("{0} ---{1}--- {2}", type, DateTime.Now.ToLongTimeString(), logString);
            if (type != LogType.Log)
                mLastLogEntry += Environment.NewLine + stackTrace;

            // The size is estimated with a UTF-16 byte count, about two bytes per character, and
            // added to the stream length. For example, a 200-character entry counts as 400 bytes.
            var bytesCount = System.Text.Encoding.Unicode.GetByteCount(mLastLogEntry);
            var bytesCout = mLogWriter.BaseStream.Length;

            if (bytesCout + bytesCount > MaxLogFileSize)
            {
                IncreaseLogFileIndex();
                return;
            }

            if ((FileLogLevel)Use<IConfig>().FileLogLevel != FileLogLevel.None)
            {
                mLogWriter.WriteLine(mLastLogEntry);
            }

            mLogEntriesCounter++;
            if (mLogEntriesCounter > MaxLogEntries)
            {
                mLogWriter.Flush();
                mLogEntriesCounter = 0;
            }
        }
        finally
        {
            // Sits in finally so that errors are reported even if writing throws. Once set,
            // IsThereWereErrors stays true until a successful upload clears it.
            bool isTypeCatched = LogOnError(logString, stackTrace, type);
            IsThereWereErrors = IsThereWereErrors || isTypeCatched;
        }
    }

    public override string TryGetAttachmentLogs()
    {
        double newtime = Use<ITimeProvider>().GetTime();
        // With the timeout at 0, the empty result comes only when the time has not moved past the
        // last stored whole value. Otherwise all logs are read, and a read failure yields an empty
        // attachment.
        if (_lastSendFileTime != 0 && newtime - _lastSendFileTime <= SEND_FILE_TIMOUT_MS)
        {
            return string.Empty;            
        }
        else
        {
            _lastSendFileTime = (long)newtime;
            try
            {
                return ReadLogs();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }

    void SendLogAfterRestart(bool sendLog)
    {
        PlayerPreferences.SetPreference(LogPath, sendLog ? 1 : 0);
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        SendLogAfterRestart(IsThereWereErrors);
        SafeDispose();
    }

    /// <summary>
    /// Flushes and closes the writer. On any exception the reference is still dropped, so
    /// LogHandler skips writing until a new writer is opened.
    /// </summary>
    void SafeDispose()
    {
        if (mLogWriter == null)
            return;
        try
        {
            mLogWriter.Flush();
            mLogWriter.Dispose();
            mLogWriter = null;
        }
        catch (Exception ex)
        {
            DebugLogs.D.LogWarning("Common", "Exception in SafeDispose : " + ex.Message + "/n " + ex.StackTrace);
            mLogWriter = null;
        }
    }

    private int mLogEntriesCounter;
    private int mCurrentLogFileIndex;
    private string mLastLogEntry;
    private StreamWriter mLogWriter;

    const long SEND_FILE_TIMOUT_MS = 0;
    public const int MAX_ATTACHMENT_SIZE_BYTES = 102400;
    string _logFileName;
    string _logPath;
    long _lastSendFileTime;


}
