
/// <summary>
/// Crafting entry for an amulet, holding a reals price and a player.
/// </summary>
public class CraftAmuletData : ForgeAmuletItemData
{
	public int CraftPriceInReals;
	public IPlayerModel player;
}
