/*
 * Tracks which elements count as new for market labels, handles level up, saves, and raises
 * Updated.
 */
using System;

public interface IMarketNewLabelHandler : IViewService, IServiceBase, IModelService
{
	event Action Updated;

	void HandleOnLevelUp();

	bool ShouldAddNewLable(BaseDefinition def);

	void Save();

	void MarkElementKnown(ObjectDefinition objectDefinition);
}
