/*
 * Market queries over object definitions: visibility, count limits, needed buildings, buildings
 * that must move, availability as a DisableCode with a description, new-item counts and labels,
 * and categories including a stored last category.
 */
using System.Collections.Generic;

public interface IMarketHelper : IServiceBase
{
	bool CheckForShow(ObjectDefinition definition);

	/// <summary>
	/// Returns a bool and also sets the current and maximum object counts through out parameters.
	/// </summary>
	bool GetMaxCountForElement(ObjectDefinition definition, out int objectCount, out int maxObjectCount);

	bool CheckForNeedBuildings(ObjectDefinition definition, out string description, out string firstElementNeed);

	bool NeedToMoveBuildingsToBuy(ObjectDefinition definition, out string buildingName);

	IEnumerable<int> GetNeedToMoveBuildings();

	DisableCode CheckForAvailable(ObjectDefinition definition, out string description);

	bool CheckForCountRestrictions(ObjectDefinition definition);

	int GetNewElementsCountForMarket();

	int GetNewElementsCount();

	/// <summary>
	/// The overload without arguments returns a GameCurrency, while the one with a category returns
	/// an int.
	/// </summary>
	GameCurrency NewItemsCountByCategory();

	int NewItemsCountByCategory(string category);

	bool IsElementNew(ObjectDefinition definition);

	bool ShouldAddNewLable(BaseDefinition definition);

	string GetCategory(BaseDefinition def);

	IEnumerable<MarketLabelType> GetLabels(string typeId);

	MarketLabelType ConvertToLable(string lableId);

	string GetDefaultCategory();

	void SetLastCategory(string category);
}
