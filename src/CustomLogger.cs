/*
 * Logger that only records in the Windows or OS X editor. Each Log* call and each Unity log
 * callback builds a CustomLoggerLog and hands it to a lazily created ProducerConsumerQueue. That
 * queue's background thread moves records into a capped in-memory console list. When file logging
 * is enabled, it also appends them to a tab-separated text file. The same class keeps a name-keyed
 * registry of watched values, which a console can overwrite. It also has helpers that POST logs to
 * a server with a bounded number of retries.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;

public class CustomLogger
{
    /// <summary>
    /// Severity of a record. Records of type internalLog reach the console list but are never
    /// written to the file.
    /// </summary>
    public enum CustomLogType
    {
        debug,
        info,
        warning,
        error,
        exeption,
        internalLog
    }

    /// <summary>
    /// One log record. The times are preformatted strings, and isUnityLog receives PrintLog's
    /// _isProductionLog argument, which is true only for records from UnityLog.
    /// </summary>
    public class CustomLoggerLog
    {
        public CustomLogType type;
        public bool isUnityLog;
        public string tag;
        public string message;
        public string stackTrace;
        public string localTime;
        public string serverTime;

        public CustomLoggerLog()
        {
        }

        public CustomLoggerLog(CustomLogType _type, bool _isUnityLog, string _tag, string _message, string _stackTrace, string _localTime, string _serverTime)
        {
            type = _type;
            isUnityLog = _isUnityLog;
            tag = _tag;
            message = _message;
            stackTrace = _stackTrace;
            localTime = _localTime;
            serverTime = _serverTime;
        }

        /// <summary>
        /// PrintLog uses this overload, so serverTime is simply a copy of localTime.
        /// </summary>
        public CustomLoggerLog(CustomLogType _type, bool _isUnityLog, string _tag, string _message, string _stackTrace, string _localTime)
        {
            type = _type;
            isUnityLog = _isUnityLog;
            tag = _tag;
            message = _message;
            stackTrace = _stackTrace;
            localTime = _localTime;
            serverTime = _localTime;
        }
    }

    /// <summary>
    /// Callers add records to incomeTasks under locker and signal wh. The worker thread moves
    /// everything into tasksToWork while holding the lock, then processes that queue without the
    /// lock, so logging callers are not blocked while records are handled.
    /// </summary>
    private class ProducerConsumerQueue : System.IDisposable, IProducerConsumerQueue
    {
        private Thread worker;
        private List<CustomLoggerLog> consoleLogsList;
        /// <summary>
        /// Returns a copy made under the lock, so the caller can iterate it while the worker keeps
        /// appending.
        /// </summary>
        public List<CustomLoggerLog> consoleLogs
        {
            get
            {
                lock (locker)
                {
                    return consoleLogsList == null ? null : new List<CustomLoggerLog>(consoleLogsList);
                }
            }
        }

        /// <summary>
        /// An AutoResetEvent releases one WaitOne per Set. It is set to null in Dispose, after
        /// which EnqueueTask silently drops records.
        /// </summary>
        private EventWaitHandle wh = new AutoResetEvent(false);
        private object locker = new object();
        private Queue<CustomLoggerLog> incomeTasks;
        /// <summary>
        /// Only the worker thread dequeues from this queue; Dispose also clears it under the lock.
        /// </summary>
        private Queue<CustomLoggerLog> tasksToWork;
        private CustomLoggerLog taskToWork;

        private string dataPatch;
        private string fileName;

        private StreamWriter sw;
        private RuntimePlatform currentPlatform;

        /// <summary>
        /// File setup runs only when IS_PRINT_LOGS_IN_LOGS_FILE is set. If the existing file is
        /// larger than MAX_FILE_SIZE whole megabytes, it is deleted and recreated; otherwise it is
        /// opened for appending. Because of integer division, 12,582,912 bytes counts as 12 and is
        /// cleared, but 10.9 MB counts as 10 and is kept.
        /// </summary>
        public ProducerConsumerQueue(string _dataPatch, string _fileName, RuntimePlatform platform)
        {
            dataPatch = _dataPatch;
            fileName = _fileName;
            currentPlatform = platform;
            if (IS_PRINT_LOGS_IN_LOGS_FILE)
            {
                if (platform == RuntimePlatform.WindowsEditor ||
                    platform == RuntimePlatform.WindowsPlayer ||
                    Application.platform == RuntimePlatform.OSXEditor)
                {
                    if (File.Exists(dataPatch + fileName))
                    {
                        FileInfo info = new FileInfo(dataPatch + fileName);
                        if (info != null && (info.Length / 1024) / 1024 > MAX_FILE_SIZE)
                        {
                            ClearLogFile();
                        }
                        else
                        {
                            OpenLogFile();
                        }
                    }
                    else
                    {
                        CreateLogFile();
                    }
                }
            }

            // The queues and console list must exist before the worker starts, because DoWork
            // reads them immediately.
            tasksToWork = new Queue<CustomLoggerLog>();
            incomeTasks = new Queue<CustomLoggerLog>();
            consoleLogsList = new List<CustomLoggerLog>();
            
            worker = new Thread(DoWork);
            // A background thread does not keep the process alive on exit.
            worker.IsBackground = true;
            worker.Start();
        }

        private void ClearLogFile()
        {
            File.Delete(dataPatch + fileName);
            CreateLogFile();
        }

        /// <summary>
        /// If opening fails, sw stays null, which turns off file output because PrintLogInTextFile
        /// and the flush both check for null.
        /// </summary>
        private void OpenLogFile()
        {
            try
            {
                sw = new StreamWriter(dataPatch + fileName, true);
            }
            catch (System.Exception)
            {
                sw = null;
            }
        }

        /// <summary>
        /// Opens the file in append mode and writes a header row whose columns match the order used
        /// by PrintLogInTextFile, followed by a separator line.
        /// </summary>
        private void CreateLogFile()
        {
            sw = new StreamWriter(dataPatch + fileName, true);

            sw.Write(
                "Level\t | " +
                "Local time\t\t | " +
                "Server time\t\t | " +
                "Message\t\t | " +
                "StackTrace\t\t | " +
                sw.NewLine
                );

            sw.Write(
                "------------------------------------------------------------------------------------------------------------------------------------------------------------------------" +
                sw.NewLine
                );

            sw.Flush();
        }

        /// <summary>
        /// A null record is the stop marker that Dispose sends. The signal is raised after the lock
        /// is released.
        /// </summary>
        public void EnqueueTask(CustomLoggerLog enqueuedLog)
        {
            if (wh != null)
            {
                lock (locker)
                {
                    incomeTasks.Enqueue(enqueuedLog);
                }
                wh.Set();
            }
        }
        
        /// <summary>
        /// Pending records are dropped so the null stop marker is reached without processing a
        /// backlog. Join waits for the worker to exit before the wait handle and writer are closed,
        /// so the worker does not use them after closing.
        /// </summary>
        public void Dispose()
        {
            lock (locker)
            {
                incomeTasks.Clear();
                tasksToWork.Clear();
            }

            EnqueueTask(null);
            worker.Join();
            wh.Close();
            wh = null;
            if (sw != null)
            {
                sw.Close();
            }
        }

        /// <summary>
        /// Runs forever on the worker thread. Each pass moves all incoming records, sleeps if there
        /// are none, or else processes the batch in order and flushes the file once per batch.
        /// </summary>
        private void DoWork()
        {
            while (true)
            {
                lock (locker)
                {
                    while (incomeTasks.Count > 0)
                    {
                        tasksToWork.Enqueue(incomeTasks.Dequeue());
                    }
                }

                if (tasksToWork.Count == 0)
                {
                    // If Set was called while a batch was being processed, the AutoResetEvent
                    // stays signalled, so this wait returns at once and the new records are picked
                    // up.
                    wh.WaitOne();
                }
                else
                {
                    // Receives a snapshot of the whole batch before it is consumed below.
                    SendFilteredLogsToServer(tasksToWork.ToArray());

                    while (tasksToWork.Count > 0)
                    {
                        taskToWork = tasksToWork.Dequeue();
                        // The null from Dispose ends the thread; any records queued after it in
                        // the same batch are skipped.
                        if (taskToWork == null) return;
                        PrintLogInConsole(taskToWork);

                        if (IS_PRINT_LOGS_IN_LOGS_FILE && currentPlatform != RuntimePlatform.WindowsWebPlayer && taskToWork.type != CustomLogType.internalLog)
                        {
                            PrintLogInTextFile(taskToWork);
                        }
                    }

                    if (currentPlatform != RuntimePlatform.WindowsWebPlayer && sw != null)
                    {
                        sw.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// When the count already exceeds MAX_LOGS_IN_CONSOLE, the whole list is cleared rather
        /// than trimmed. It therefore grows to 5001 entries and then restarts from one.
        /// </summary>
        private void PrintLogInConsole(CustomLoggerLog log)
        {
            lock (locker)
            {
                if (consoleLogsList.Count > MAX_LOGS_IN_CONSOLE)
                {
                    consoleLogsList.Clear();
                }

                // Runs on the worker thread under the lock, while readers use ConsoleLogs
                // from the main thread.
                consoleLogsList.Add(log);
            }
        }

        public void ClearConsole()
        {
            lock (locker)
            {
                consoleLogsList.Clear();
            }
        }

        /// <summary>
        /// Writes the type, both times, the message and the stack trace, separated by tabs and
        /// pipes; the tag and isUnityLog are not written. Newlines inside a message or stack trace
        /// are written as they are, so one record can span several lines.
        /// </summary>
        private void PrintLogInTextFile(CustomLoggerLog log)
        {
            if (sw != null)
            {
                sw.Write(
                    log.type.ToString() + "\t | " +
                    log.localTime + "\t | " +
                    log.serverTime + "\t | " +
                    log.message + "\t | " +
                    log.stackTrace + "\t | " +
                    sw.NewLine
                    );
            }
        }
    }

    private interface IProducerConsumerQueue : System.IDisposable
    {
        List<CustomLoggerLog> consoleLogs { get; }
        void EnqueueTask(CustomLoggerLog enqueuedLog);
        void ClearConsole();
    }

    /// <summary>
    /// Relative to Application.dataPath in the editor.
    /// </summary>
    private const string LOGS_PATCH = "/Scripts/CustomLogger/";
    private const string LOGS_FILE_NAME = "Logs.dl";
    private const int MAX_LOGS_IN_CONSOLE = 5000;
    /// <summary>
    /// Measured in whole megabytes by the size check in the ProducerConsumerQueue constructor.
    /// </summary>
    private const int MAX_FILE_SIZE = 10;
    //Отправка логов на сервер
    private const int maxAttempts = 5;
    private const string logServer = "";
    /// <summary>
    /// These readonly statics have no initializer, so they hold false.
    /// </summary>
    private static readonly bool IS_SEND_LOGS_TO_SERVER;
    private static readonly bool IS_PRINT_LOGS_IN_LOGS_FILE;
    /// <summary>
    /// Created by the first PrintLog call and shared by every static method; null before that.
    /// </summary>
    private static IProducerConsumerQueue tasksQueue;

    /// <summary>
    /// Returns a copy of the list that the worker appends to, taken under the queue lock; an empty
    /// list is returned before the first log.
    /// </summary>
    public static List<CustomLoggerLog> ConsoleLogs
    {
        get
        {
            if (tasksQueue != null && tasksQueue.consoleLogs != null)
            {
                return tasksQueue.consoleLogs;
            }
            return new List<CustomLoggerLog>();
        }
    }

    /// <summary>
    /// Does nothing before the first record has been logged.
    /// </summary>
    public static void ClearConsole()
    {
        if (tasksQueue != null)
        {
            tasksQueue.ClearConsole();
        }
    }

    /// <summary>
    /// Ignores its arguments and writes a fixed Unity message. If SubscribeToUnityLog has run, that
    /// message comes back through UnityLog as an info record.
    /// </summary>
    public static void Log(string str, object warning, string appFilesAccessor)
    {
        Debug.Log("Fake custom log");
    }

    /// <summary>
    /// Captures the caller's stack trace and the local time in yyyy-MM-dd HH:mm:ss format. The
    /// other level methods below differ only in the type they pass.
    /// </summary>
    public static void LogDebug(string message, string tag = "")
    {
        PrintLog(CustomLogType.debug, false, tag, message, UnityEngine.StackTraceUtility.ExtractStackTrace(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    public static void LogInfo(string message, string tag = "")
    {
        PrintLog(CustomLogType.info, false, tag, message, UnityEngine.StackTraceUtility.ExtractStackTrace(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    public static void LogWarning(string message, string tag = "")
    {
        PrintLog(CustomLogType.warning, false, tag, message, UnityEngine.StackTraceUtility.ExtractStackTrace(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    public static void LogError(string message, string tag = "")
    {
        PrintLog(CustomLogType.error, false, tag, message, UnityEngine.StackTraceUtility.ExtractStackTrace(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    //интернальные логи, для предупреждения об ошибках файловой системы
    public static void LogInternal(string message, string tag = "")
    {
        // Because of its internalLog type, this record reaches the console list but is never
        // written to the file. Send reports its failures through this method.
        PrintLog(CustomLogType.internalLog, false, tag, message, UnityEngine.StackTraceUtility.ExtractStackTrace(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }
    
    /// <summary>
    /// The tag comes first in the Format variants, unlike the plain ones. string.Format throws
    /// FormatException if the message refers to more placeholders than there are arguments, for
    /// example "{1}" with a single argument.
    /// </summary>
    public static void LogDebugFormat(string tag, string message, params object[] args)
    {
        PrintLog(CustomLogType.debug, false, tag, string.Format(message, args), UnityEngine.StackTraceUtility.ExtractStackTrace(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    public static void LogInfoFormat(string tag, string message, params object[] args)
    {
        PrintLog(CustomLogType.info, false, tag, string.Format(message, args), UnityEngine.StackTraceUtility.ExtractStackTrace(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    public static void LogWarningFormat(string tag, string message, params object[] args)
    {
        PrintLog(CustomLogType.warning, false, tag, string.Format(message, args), UnityEngine.StackTraceUtility.ExtractStackTrace(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    public static void LogErrorFormat(string tag, string message, params object[] args)
    {
        PrintLog(CustomLogType.error, false, tag, string.Format(message, args), UnityEngine.StackTraceUtility.ExtractStackTrace(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    /// <summary>
    /// Maps Unity log types onto CustomLogType, with Assert treated as error. It tags each record
    /// "Unity", marks it as a Unity log, and keeps Unity's own stack trace. Any other log type is
    /// ignored.
    /// </summary>
    public static void UnityLog(string condition, string stacktrace, LogType type)
    {
        switch (type)
        {
            case LogType.Error:
            case LogType.Assert:
                PrintLog(CustomLogType.error, true, "Unity", condition, stacktrace, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                break;
            case LogType.Exception:
                PrintLog(CustomLogType.exeption, true, "Unity", condition, stacktrace, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                break;
            case LogType.Log:
                PrintLog(CustomLogType.info, true, "Unity", condition, stacktrace, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                break;
            case LogType.Warning:
                PrintLog(CustomLogType.warning, true, "Unity", condition, stacktrace, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Removing the handler before adding it means that calling this twice still leaves a single
    /// subscription.
    /// </summary>
    public static void SubscribeToUnityLog()
    {
        Application.logMessageReceived -= CustomLogger.UnityLog;
        Application.logMessageReceived += CustomLogger.UnityLog;
    }

    public static void UnSubscribeToUnityLog()
    {
        Application.logMessageReceived -= UnityLog;
    }
    [SuppressMessage("ReSharper", "RedundantIfElseBlock", Justification = "Logger.")]
    private static void PrintLog(CustomLogType _type, bool _isProductionLog, string _tag, string _message, string _stackTrace, string _localTime)
    {
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
        {
            return;
        }
        if (tasksQueue == null)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.OSXEditor)
            {
                tasksQueue = CreateQueue(Application.dataPath + LOGS_PATCH, LOGS_FILE_NAME, Application.platform);
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                tasksQueue = CreateQueue(Application.dataPath + "/", LOGS_FILE_NAME, Application.platform);
            }
        }
        if (tasksQueue != null)
        {
            tasksQueue.EnqueueTask(new CustomLoggerLog(_type, _isProductionLog, _tag, _message, _stackTrace, _localTime));
        }
    }

    private static IProducerConsumerQueue CreateQueue(string dataPatch, string fileName, RuntimePlatform platform)
    {
        return new ProducerConsumerQueue(dataPatch, fileName, platform);
    }

    /// <summary>
    /// Clears the console list only in play mode, and only when isClearOnPlay is set.
    /// </summary>
    public static void OnEditorCallBack(bool isClearOnPlay)
    {
        if (Application.isPlaying)
        {
            if (isClearOnPlay)
            {
                ClearConsole();
            }
        }
        else
        {

        }
    }

    /// <summary>
    /// Stops the worker and closes the file. tasksQueue is not reset, so records logged afterwards
    /// reach the disposed queue, which drops them because its wait handle is null.
    /// </summary>
    public static void OnNeedDispose()
    {
        if (tasksQueue != null)
        {
            tasksQueue.Dispose();
        }
    }

    #region WATCH VALUE
    public enum WatcherDataType
    {
        Float,
        Int,
        Long,
        Bool,
        String,
        Vector2,
        Vector3,
        Rect,
        Image,
        Color
    }

    /// <summary>
    /// data holds the current value. An edit made from the console goes into newDataFromConsole
    /// together with isDataChangedInConsole, and the next Watch call for that name applies it once.
    /// </summary>
    public class Watcher
    {
        public Watcher(string _name, WatcherDataType _type, object _data)
        {
            name = _name;
            dataType = _type;
            data = _data;
            isDataChangedInConsole = false;
            newDataFromConsole = _data;
        }

        public string name;
        public WatcherDataType dataType;
        public object data;
        public bool isDataChangedInConsole;
        public object newDataFromConsole;

        /// <summary>
        /// Copies every field from newValue, including a pending console edit.
        /// </summary>
        public void Update(Watcher newValue)
        {
            name = newValue.name;
            dataType = newValue.dataType;
            data = newValue.data;
            isDataChangedInConsole = newValue.isDataChangedInConsole;
            newDataFromConsole = newValue.newDataFromConsole;
        }
    }

    /// <summary>
    /// Keyed by watcher name; each name keeps the type it was first registered with.
    /// </summary>
    private static Dictionary<string, Watcher> watchers = new Dictionary<string, Watcher>();
    public static Dictionary<string, Watcher> WatchersList
    {
        get
        {
            if (watchers != null)
            {
                return watchers;
            }
            return new Dictionary<string, Watcher>();
        }
        // Replaces the dictionary only while the current one is not null.
        set
        {
            if (watchers != null)
            {
                CustomLogger.watchers = value;
            }
        }
    }

    /// <summary>
    /// Each overload returns either its input or a console override. For example, Watch("speed",
    /// 2f) registers the name and returns 2. If the console then stores 5 with the flag set,
    /// Watch("speed", 3f) returns 5 and clears the flag, and the next call returns 3 again.
    /// </summary>
    public static float Watch(string Name, float varaible)
    {
        return (float)UpdateWatcher(Name, WatcherDataType.Float, varaible);
    }

    public static int Watch(string Name, int varaible)
    {
        return (int)UpdateWatcher(Name, WatcherDataType.Int, varaible);
    }

    public static long Watch(string Name, long varaible)
    {
        return (long)UpdateWatcher(Name, WatcherDataType.Long, varaible);
    }

    public static bool Watch(string Name, bool varaible)
    {
        return (bool)UpdateWatcher(Name, WatcherDataType.Bool, varaible);
    }

    public static string Watch(string Name, string varaible)
    {
        return (string)UpdateWatcher(Name, WatcherDataType.String, varaible);
    }

    public static Vector2 Watch(string Name, Vector2 varaible)
    {
        return (Vector2)UpdateWatcher(Name, WatcherDataType.Vector2, varaible);
    }
    
    public static Vector3 Watch(string Name, Vector3 varaible)
    {
        return (Vector3)UpdateWatcher(Name, WatcherDataType.Vector3, varaible);
    }

    public static Rect Watch(string Name, Rect varaible)
    {
        return (Rect)UpdateWatcher(Name, WatcherDataType.Rect, varaible);
    }

    public static Texture Watch(string Name, Texture varaible)
    {
        return (Texture)UpdateWatcher(Name, WatcherDataType.Image, varaible);
    }

    public static Color Watch(string Name, Color varaible)
    {
        return (Color)UpdateWatcher(Name, WatcherDataType.Color, varaible);
    }

    /// <summary>
    /// Outside the Windows editor, the value is passed straight through. If a name is reused with a
    /// different type, the stored watcher is left unchanged and the input is returned.
    /// </summary>
    private static object UpdateWatcher(string _name, WatcherDataType _type, object _data)
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            return _data;
        }
        if (watchers.ContainsKey(_name))
        {
            if (CheckMatchType(_type, watchers[_name]))
            {
                if (watchers[_name].isDataChangedInConsole)
                {
                    watchers[_name].isDataChangedInConsole = false;
                    watchers[_name].data = watchers[_name].newDataFromConsole;
                }
                else
                {
                    watchers[_name].data = _data;
                }
            }
            else
            {
                return _data;
            }
        }
        else
        {
            watchers.Add(_name, new Watcher(_name, _type, _data));
        }
        return watchers[_name].data;
    }

    /// <summary>
    /// Checks the runtime type of the stored data, not the recorded dataType. A watcher whose data
    /// is null fails every check, so its name then always returns the caller's input unchanged.
    /// </summary>
    private static bool CheckMatchType(WatcherDataType _type, Watcher watcher)
    {
        switch (_type)
        {
            case WatcherDataType.Float:
                return watcher.data is float;
            case WatcherDataType.Int:
                return watcher.data is int;
            case WatcherDataType.Long:
                return watcher.data is long;
            case WatcherDataType.Bool:
                return watcher.data is bool;
            case WatcherDataType.String:
                return watcher.data is string;
            case WatcherDataType.Vector2:
                return watcher.data is Vector2;
            case WatcherDataType.Vector3:
                return watcher.data is Vector3;
            case WatcherDataType.Rect:
                return watcher.data is Rect;
            case WatcherDataType.Image:
                return watcher.data is Texture;
            case WatcherDataType.Color:
                return watcher.data is Color;
            default:
                return false;
        }
    }
    #endregion

    #region LogServer

    public static string ownExternalIP { get; private set; }

    /// <summary>
    /// Called by the worker thread with each batch snapshot. It returns at once while
    /// IS_SEND_LOGS_TO_SERVER is false.
    /// </summary>
    private static void SendFilteredLogsToServer(CustomLoggerLog[] logs)
    {
        if (!IS_SEND_LOGS_TO_SERVER)
        {
            return;
        }
    }

    /// <summary>
    /// Shared retry counter: SendLogsToServer resets it to 0 and CheckAnswer increments it on each
    /// rejected reply.
    /// </summary>
    private static int attempts;
    private static void SendLogsToServer(CustomLoggerLog[] log)
    {
        attempts = 0;
    }

    /// <summary>
    /// Exceptions are logged as internal records tagged "post" and do not count towards attempts.
    /// </summary>
    private static void Send(string json)
    {
        try
        {
            string textAnswer = POST(logServer, json);
            CheckAnswer(json, textAnswer);
        }
        catch (System.Exception e)
        {
            LogInternal(e.Message + " stackTrace:" + e.StackTrace, "post");
        }
    }

    /// <summary>
    /// Only the exact reply "OK." counts as success; anything else triggers a resend through Send.
    /// Starting from 0, failures raise attempts to 1, 2, 3 and 4 with a resend each time, and the
    /// fifth failure stops, for five sends in total.
    /// </summary>
    private static void CheckAnswer(string textRequest, string textAnswer)
    {
        if (textAnswer == "OK.")
        {
            return;
        }
        else
        {
            LogInternal("============== Error in CheckAnswer (SendCustomLogs), answer: " + textAnswer, "post");
            attempts++;
            if (attempts < maxAttempts)
            {
                Send(textRequest);
            }
        }
    }

    /// <summary>
    /// Sends Data as a form-encoded body in code page 1251 with a 100-second timeout, then reads
    /// the reply as UTF-8.
    /// </summary>
    private static string POST(string Url, string Data)
    {
        WebRequest req = WebRequest.Create(Url);
        req.Method = "POST";
        req.Timeout = 100000;
        req.ContentType = "application/x-www-form-urlencoded";
        byte[] sentData = Encoding.GetEncoding(1251).GetBytes(Data);
        req.ContentLength = sentData.Length;
        var sendStream = req.GetRequestStream();
        sendStream.Write(sentData, 0, sentData.Length);
        sendStream.Close();
        WebResponse res = req.GetResponse();
        var receiveStream = res.GetResponseStream();
        StreamReader sr = new StreamReader(receiveStream, Encoding.UTF8);
        //Кол-во принятых символов
        char[] read = new char[256];
        // The reply is read in 256-character chunks until Read returns 0.
        int count = sr.Read(read, 0, 256);
        string Out = string.Empty;

        while (count > 0)
        {
            // Only count characters are used, because the last read can fill just part of the
            // buffer.
            string chunk = new string(read, 0, count);
            Out += chunk;
            count = sr.Read(read, 0, 256);
        }
        return Out;
    }
    #endregion
}
