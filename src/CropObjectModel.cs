/*
 * Models a crop belonging to a farm: its visibility follows the farm model named by farm_id, and
 * it registers for map.crops.<id> context events on each parse and unregisters in Destroy.
 */
using Tools;

public class CropObjectModel : ObjectModel<CropDefinition>
{
	public CropObjectModel(CropDefinition definition, IServiceContainer container, AJSValue hash) : base(definition, container, hash)
	{
	}

	public int FarmId { get; private set; }

	public override bool IsVisible
	{
		get { return Use<IDataCenter>().ModelsPool.GetObjectModel(FarmId).IsVisible; }
	}

	public override void Parse(AJSValue hash)
	{
		base.Parse(hash);
		if (hash != null && hash.HasProperty("farm_id"))
		{
			FarmId = hash["farm_id"].AsInt;
		}
		Use<IContextEventDispatcher>().AddHandler("map.crops." + mItemId, this, true);
	}

	public override void Destroy()
	{
		Use<IContextEventDispatcher>().RemoveHandler("map.crops." + mItemId, this);
	}
}
