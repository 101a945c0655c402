/*
 * Pairs an item with its typed id and a settable Loaded flag for loading it later.
 */
using Guilds.Models;
using Guilds.Parsing;

public class DelayedLoadable<TId, TItem> : IDelayedLoadable, INotifyingEntity
{
	public DelayedLoadable(SId<TId> id, TItem item, bool loaded = false)
	{
		Item = item;
		Id = id;
		Loaded = loaded;
	}

	public TItem Item { get; set; }
	public SId<TId> Id { get; set; }
	public bool Loaded { get; set; }
}
