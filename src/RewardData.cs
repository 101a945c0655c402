/// <summary>
/// One reward as a reward label shows it: amount, icon (a sprite or a texture) and name.
/// </summary>
public class RewardData : IRewardData
{
	public int Amount { get; private set; }

	public bool IsSpriteView { get; private set; }

	public string IconID { get; private set; }

	public string Name { get; private set; }

	public static RewardData Create(int amount, string iconId, string name, bool isSpriteView)
	{
		return new RewardData { Amount = amount, IconID = iconId, Name = name, IsSpriteView = isSpriteView };
	}
}
