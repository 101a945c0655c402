/*
 * Base for resource definitions. It reads name, icon, real balance cost, resource type and a
 * per-level list of sell costs from the data hash. Parse is virtual and called from this
 * constructor, so a subclass override runs before the subclass's own constructor body and sees
 * none of its fields set. All five values are read without presence checks, so the hash must
 * contain each of them.
 */
using System.Linq;
using Assets.Scripts.Gui.Dialog;
using Newtonsoft.Json;
using System;
using System.Runtime;
using Object = System.Object;

public abstract class ResourceDefinition : BaseDefinition, IObjectDefinitionDescription, IRewardSource
{
    private const string ICON_ID_PROPERTY_NAME = "icon_id";
	private const string NAME_PROPERTY_NAME = "name";
	private const string REAL_BALANCE_COST_PROPERTY_NAME = "real_balance_cost";
	private const string SELL_COSTS_PROPERTY_NAME = "sell_costs";
	private const string RESOURCE_TYPE = "resource_type";

    private CostDefinition[] mSellCosts;

    public ResourceDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public string Name { get; private set; }
    public string Description {get {return string.Empty;}}
    public string IconId { get; private set; }
    public InfoType InfoType { get { return InfoType.None; } }
    public IBaseDefinition InfoDefinition { get { return this; } }

	public string ResourceType { get; private set; }
	public int RealBalanceCost { get; private set; }

	protected virtual void Parse(AJSValue hash)
    {
        Name = hash[NAME_PROPERTY_NAME].AsString;
        IconId = hash[ICON_ID_PROPERTY_NAME].AsString;
		RealBalanceCost = hash[REAL_BALANCE_COST_PROPERTY_NAME].AsInt;
		ResourceType = hash[RESOURCE_TYPE].AsString;

		var sellCosts = hash[SELL_COSTS_PROPERTY_NAME].ToList();
		mSellCosts = new CostDefinition[sellCosts.Count];
		int costIndex = 0;
		// Costs keep list order, so entry i serves level i + 1 in GetSellCost.
		foreach (var sellCost in sellCosts)
		{
			mSellCosts[costIndex] = new CostDefinition(null, sellCost, _defGenerator);
			costIndex++;
		}
	}

    public CostDefinition GetSellCost(int level)
    {
        // Level is 1-based and capped at the last entry: with 4 costs, level 9 gives cost 4; level
        // 0 gives cost 1; an empty list throws.
        return mSellCosts[Math.Max(Math.Min(level, mSellCosts.Length) - 1, 0)];
    }

	/// <summary>
	/// A reward of this resource shows the resource's own icon.
	/// </summary>
	public string RewardIconKey { get {return IconId;} }
}
