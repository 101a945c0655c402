/// <summary>
/// Per-reward-type display settings; any property left null or empty makes RecievedReward fall back
/// to the definition or the amount.
/// </summary>
public class RewardTypeInfo
{
	public RewardTypeInfo()
	{
	}

	public string LableTextTemplate { get; set; }
	public string HintTextKey { get; set; }
	public string HintTextTemplate { get; set; }
	public string NameKey { get; set; }
	public string ThumbIconKey { get; set; }

	public string RandomRewardIconKeyTemplate { get; set; }
}
