/*
 * View model for the dragon token scenario. It maps a dragon type to a market target id and builds
 * the dragon book view model.
 */
using Scripts.Common.Helpers;
using System.Collections.Generic;
using System.Linq;

public class TokenMarketDragonVm : ViewModelBase
{
	public TokenMarketDragonVm(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}

	public DragonDefinition DragonType { get; set; }

	public List<string> DragonIds
	{
		get
		{
			return base.Use<DragonFiltrationHelper>().GetDragonsFilteredList(base.Use<IDataCenter>(), 0, false);
		}
	}

	public bool IsInPack { get; set; }

	public string GetTargetId(string typeId)
	{
		// Returns the key of the first random egg, in dictionary enumeration order, whose dragon
		// table contains typeId. When no egg contains it, typeId is returned unchanged. With
		// several matching eggs, only the first one enumerated is used.
		Dictionary<string, RandomDragonEggDefinition> eggs = base.Use<IDataCenter>().Definitions.RandomEggs.eggs;
		List<KeyValuePair<string, RandomDragonEggDefinition>> list = (from x in eggs
		where x.Value.dragons.ContainsKey(typeId)
		select x).ToList<KeyValuePair<string, RandomDragonEggDefinition>>();
		if (list.Any<KeyValuePair<string, RandomDragonEggDefinition>>())
		{
			List<string> source = (from x in list
			select x.Key).ToList<string>();
			return source.FirstOrDefault<string>();
		}
		return typeId;
	}

	public DialogDragonBookViewModel CreatDragonBookVM()
	{
		// The book opens preselected on DragonType, in dragon-info mode.
		DialogDragonBookViewModel dialogDragonBookViewModel = base.CreateChildViewModel<DialogDragonBookViewModel>();
		dialogDragonBookViewModel.SelectedDragonId = this.DragonType.TypeId;
		dialogDragonBookViewModel.IsDragonInfo = true;
		return dialogDragonBookViewModel;
	}
}
