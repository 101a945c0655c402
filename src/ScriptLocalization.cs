/// <summary>
/// Keys of the localized strings that scripts name in code; each constant is its key in the
/// language tables, passed on to Locale.
/// </summary>
public static class ScriptLocalization
{
	public const string close = "close";
	public const string no = "no";
	public const string yes = "yes";
	public const string sell_map_object_title = "sell_map_object_title";
	public const string sell_map_object_1 = "sell_map_object_1";
	public const string sell_map_object_2 = "sell_map_object_2";
}
