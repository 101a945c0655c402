/// <summary>
/// Prefab names of views whose mapping names them through a constant.
/// </summary>
public static class ViewName
{
	public const string DialogPlayersTop = "DialogPlayersTop";
	public const string DialogPurchaseWait = "DialogPurchaseWait";
	public const string DialogRandomEggInfo = "DialogRandomEggInfo";
	public const string DialogRarityTypes = "DialogRarityTypes";
	public const string DialogRateUs = "DialogRateUs";
	public const string DialogRestoreEnergy = "DialogRestoreEnergy";
}
