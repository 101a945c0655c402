/*
 * Logger service whose handler matches Unity's log callback shape, with a maximum entry count,
 * file swapping, reading, compression, sending and disposal.
 */
using System;
using UnityEngine;

public interface ILoggerEx : IDisposable, IServiceBase
{
	void LogHandler(string condition, string stacktrace, LogType type);

	string GetLogPath(int i, string memoryprofileTxt, string persistentDataPath);

	int MaxLogEntries
	{
		get;
		set;
	}

	void SendLog();

	void SwapLogToFile();

	string ReadLogs();

	string GetCompressedLogs();
}
