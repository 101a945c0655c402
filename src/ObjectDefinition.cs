/*
 * Base definition for game objects, parsing shared fields from the hash in its constructor. Those
 * fields are name and description keys, icon, buy and sell flags, preview id, view states, states,
 * buy and sell costs, and restrictions. Nested entries are built through the inherited definition
 * generator with a null type id, so each becomes its own typed definition. Name and Description
 * pass the stored keys through Locale on every read. InfoType and RewardIconKey are virtual for
 * subclasses such as DragonDefinition, and InfoDefinition returns the object itself.
 */
using Assets.Scripts.GameData.Definitions;
using System.Collections.Generic;
using Assets.Scripts.Gui.Dialog;

public class ObjectDefinition : BaseDefinition, IBaseDefinition, IObjectDefinitionDescription, IObjectDefinition, IRewardSource
{
    string mName;
    public string Name
    {
        get { return Locale.Instance.GetString(this.mName); }
    }

    string mDescription;
    public string Description
    {
        get { return Locale.Instance.GetString(this.mDescription); }
    }

    public string IconId { get; private set; }

    public virtual InfoType InfoType
    {
        get
        {
            return InfoType.None;
        }
    }

    public IBaseDefinition InfoDefinition
    {
        get { return this; }
    }

    public bool Buyable { get; private set; }
    public bool Sellable { get; private set; }
    public string PreviewId { get; private set; }
    public IRestrictionsDefinition Restrictions { get; private set; }
    public CostDefinition BuyCost { get; private set; }
    public CostDefinition SellCost { get; private set; }
    public List<ViewStateDefinition> ViewStates { get; private set; }
    public List<StateDefinition> States { get; private set; }

    public ObjectDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    void Parse(AJSValue hash)
    {
        // "name" and "description" are required here, unlike the optional fields below.
        mName = hash["name"].AsString;
        mDescription = hash["description"].AsString;
        IconId = hash.HasProperty("icon_id") ? hash["icon_id"].AsString : null;
        // The && short-circuits, so a missing key reads as false without touching the value.
        Buyable = hash.HasProperty("buyable") && hash["buyable"].AsBool;
        Sellable = hash.HasProperty("sellable") && hash["sellable"].AsBool;

        if (hash.HasProperty("preview_index"))
        {
            PreviewId = hash["preview_index"].AsString;
        }

        if (hash.HasProperty("view_states"))
        {
            // ViewStates and States stay null, not empty, when their key is absent.
            List<AJSValue> viewStatesJSON = hash["view_states"].ToList();
            if (viewStatesJSON != null)
            {
                ViewStates = new List<ViewStateDefinition>();

                foreach (AJSValue viewStateJSON in viewStatesJSON)
                {
                    ViewStates.Add(this._defGenerator.GenerateDefinition<ViewStateDefinition>(null, viewStateJSON));
                }
            }
        }

        if (hash.HasProperty("states"))
        {
            List<AJSValue> statesJSON = hash["states"].ToList();
            if (statesJSON != null)
            {
                States = new List<StateDefinition>();

                foreach (AJSValue stateJSON in statesJSON)
                {
                    States.Add(this._defGenerator.GenerateDefinition<StateDefinition>(null, stateJSON));
                }
            }
        }

        // A missing "sell_cost" gets the shared ZERO_COST_DEFINITION instance, while a present key
        // whose value is null leaves SellCost null; BuyCost below follows the same rule.
        if (hash.HasProperty("sell_cost"))
        {
            AJSValue sellCostData = hash.GetProperty("sell_cost");
            if (sellCostData != null)
            {
                this.SellCost = this._defGenerator.GenerateDefinition<CostDefinition>(null, sellCostData);
            }
        }
        else
        {
            this.SellCost = CostDefinition.ZERO_COST_DEFINITION;
        }

        if (hash.HasProperty("buy_cost"))
        {
            AJSValue buyCostData = hash.GetProperty("buy_cost");
            if (buyCostData != null)
            {
                this.BuyCost = this._defGenerator.GenerateDefinition<CostDefinition>(null, buyCostData);
            }
        }
        else
        {
            this.BuyCost = CostDefinition.ZERO_COST_DEFINITION;
        }

        // Restrictions has no zero default and stays null when absent; the value is built as
        // RestrictionsDefinition but exposed through the interface type.
        if (hash.HasProperty("restrictions"))
        {
            AJSValue restrictionData = hash.GetProperty("restrictions");
            if (restrictionData != null)
            {
                this.Restrictions = this._defGenerator.GenerateDefinition<RestrictionsDefinition>(null, restrictionData);
            }
        }
    }

    /// <summary>
    /// Defaults to the general IconId, and DragonDefinition overrides this to use its name icon.
    /// </summary>
    public virtual string RewardIconKey
    {
        get { return IconId; }
    }
}
