/// <summary>
/// Holds the wins_min, wins_max and group_index integers from a hash; Parse sets each only when its
/// key exists, so a missing key keeps the prior value, which is 0 on a new instance.
/// </summary>
public class DLFTournamentTeamPowerDiff
{
	private const string WINS_MIN 	 = "wins_min";
	private const string WINS_MAX 	 = "wins_max";
	private const string GROUP_INDEX = "group_index";

	public int WinMin { get; private set; }
	public int WinMax { get; private set; }
	public int GroupIndex { get; private set; }

	public void Parse(AJSValue _hash)
	{
		if (_hash.HasProperty(WINS_MIN))
		{
			WinMin = _hash[WINS_MIN].AsInt;
		}
		
		if (_hash.HasProperty(WINS_MAX))
		{
			WinMax = _hash[WINS_MAX].AsInt;
		}

		if (_hash.HasProperty(GROUP_INDEX))
		{
			GroupIndex = _hash[GROUP_INDEX].AsInt;
		}
	}
}
