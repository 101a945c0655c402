/*
 * Holds an item id, a remaining count and a time, fixed at construction.
 */
using Tools;

public class LastHelpInfo
{
	public LastHelpInfo(int itemId, int remaining, long time)
	{
		ItemId = itemId;
		Remaining = remaining;
		Time = time;
	}

	public int ItemId { get; private set; }
	public int Remaining { get; private set; }
	public long Time { get; private set; }
}
