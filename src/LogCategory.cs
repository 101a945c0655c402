/// <summary>
/// Log tags used by the locale and the Android provider; the same strings as DebugLogs.LoggingTags.
/// </summary>
public static class LogCategory
{
	public const string Common = DebugLogs.LoggingTags.Common;
	public const string Loading = DebugLogs.LoggingTags.Loading;
}
