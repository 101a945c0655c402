/*
 * Definition of a game object, with buy and sell flags and costs, a preview id, restrictions, and
 * lists of view states and states.
 */
using Assets.Scripts.GameData.Definitions;
using System.Collections.Generic;

public interface IObjectDefinition : IBaseDefinition, IObjectDefinitionDescription
{
	bool Buyable { get; }

	bool Sellable { get; }

	string PreviewId { get; }

	IRestrictionsDefinition Restrictions { get; }

	CostDefinition BuyCost { get; }

	CostDefinition SellCost { get; }

	List<ViewStateDefinition> ViewStates { get; }

	List<StateDefinition> States { get; }
}
