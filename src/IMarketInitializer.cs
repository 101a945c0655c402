/*
 * Builds market category data from a data center, resorts items, reports a DisableCode per item
 * for a category and filter, updates map override items and clears.
 */
using System.Collections.Generic;

public interface IMarketInitializer : IViewService, IServiceBase
{
	MarketCategoryData[] Data { get; }

	void Resort(BaseDefinition[] items);

	Dictionary<ObjectDefinition, DisableCode> GetItemsAvailabilityFrom(string categoryId, string filterId);

	void UpdateMapOverrideItems();

	void Init(IDataCenter dataCenter);

	void Clear();
}
