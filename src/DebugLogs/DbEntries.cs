namespace DebugLogs
{
	/// <summary>
	/// Log tags used by the request layer; the same strings as LoggingTags.
	/// </summary>
	public static class DbEntries
	{
		public const string Common = LoggingTags.Common;
		public const string Loading = LoggingTags.Loading;
	}
}
