/*
 * Base for items in forge storage: it holds the item's numeric id and type id and notifies
 * listeners through ModelUpdated, while subclasses supply the handling of context changes.
 */
using Guilds.Parsing;

public class ForgeStorageItemModel : ActiveModel
{
    public int ItemId
    {
        get;
        private set;
    }
    public string TypeId
    {
        get;
        protected set;
    }
    /// <summary>
    /// Computed anew on every read from shared logic, using ItemId.
    /// </summary>
    public ArmorAmuletsEffects EffectsList { get { return Use<SharedLogicQuery>().Armors.GetAllArmorEffects(ItemId); } }

    public System.Action ModelUpdated;

    /// <summary>
    /// Reads item_id and type_id from the item's hash.
    /// </summary>
    public ForgeStorageItemModel(AJSValue hash, IServiceContainer container) : base(container)
    {
        ItemId = hash["item_id"].AsInt;
        TypeId = hash["type_id"].AsString;
    }

    protected ForgeStorageItemModel(IServiceContainer container) : base(container){}   
    
    protected void InvokeModelUpdated()
    {
        if (ModelUpdated != null)
            ModelUpdated();
    }

    public bool IsIdentical(ForgeStorageItemModel fsim)
    {
        // Compares type only: two items with different ItemId but the same TypeId count as
        // identical.
        return fsim.TypeId == TypeId;
    }

    /// <summary>
    /// Subclasses must override this, because ForgeStorageModel forwards deeper item paths here and
    /// the base version throws.
    /// </summary>
    public virtual void HandleContextEvent(string[] path, AJSValue value)
    {
        throw new System.Exception("You must override this method, dude!");
    }
}
