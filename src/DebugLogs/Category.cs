namespace DebugLogs
{
	/// <summary>
	/// Log tags used by the battle resource loaders; the same strings as LoggingTags.
	/// </summary>
	public static class Category
	{
		public const string Resources = LoggingTags.Resources;
	}
}
