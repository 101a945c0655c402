/// <summary>
/// Seven buy dialog kinds numbered 0 to 6; default(BuyDialogType) is SIMPLE, not UNDEFINED.
/// </summary>
public enum BuyDialogType
{
	SIMPLE,
	CLEAN,
	ARMOR,
	AMULET,
	DRAGON,
	ISLAND,
	UNDEFINED
}
