using System.Collections.Generic;

/// <summary>
/// The crops a farm can plant, in the farm's order; setting FarmDef fills the list.
/// </summary>
public class CropSelectionListViewModel : ViewModelBase
{
	private FarmDefinition _farmDef;

	public CropSelectionListViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{
		Crops = new List<ICropElementData>();
	}

	public List<ICropElementData> Crops { get; private set; }

	public FarmDefinition FarmDef
	{
		get { return _farmDef; }
		set
		{
			_farmDef = value;
			var crops = new List<ICropElementData>();
			if (value != null && value.Crops != null)
			{
				foreach (var id in value.CropIds)
				{
					CropDefinition crop;
					if (value.Crops.TryGetValue(id, out crop))
					{
						crops.Add(new CropElementData(crop, value));
					}
				}
			}
			Crops = crops;
			PropertyChanged(() => Crops);
		}
	}
}
