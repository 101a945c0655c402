/// <summary>
/// Log tags used by the shared controller; the same strings as DebugLogs.LoggingTags.
/// </summary>
public static class Tags
{
	public const string Common = DebugLogs.LoggingTags.Common;
	public const string SharedLogic = DebugLogs.LoggingTags.SharedLogic;
}
