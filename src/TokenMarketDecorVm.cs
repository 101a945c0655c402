/*
 * View model for the decor token scenario. It compares the number of pooled items of the token's
 * target type with the token's maximum count, and it builds the dragon book view model.
 */
using Scripts.Common.Helpers;
using System.Collections.Generic;

public class TokenMarketDecorVm : ViewModelBase
{
	public TokenMarketDecorVm(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}

	public TokenItemData Token { get; set; }

	public bool AllDecorCreated
	{
		get
		{
			List<int> itemsIdByType = base.Use<IDataCenter>().ModelsPool.GetItemsIdByType(this.Token.TargetId);
			// Example: with MaxCount 5, four pooled items make IsGoingToCompleate true, and five
			// make AllDecorCreated true.
			return itemsIdByType.Count == Token.MaxCount;
		}
	}

	public bool IsGoingToCompleate
	{
		get
		{
			List<int> itemsIdByType = base.Use<IDataCenter>().ModelsPool.GetItemsIdByType(this.Token.TargetId);
			return itemsIdByType.Count == Token.MaxCount - 1;
		}
	}

	public DragonDefinition DragonType { get; set; }

	public List<string> DragonIds
	{
		get
		{
			return base.Use<DragonFiltrationHelper>().GetDragonsFilteredList(base.Use<IDataCenter>(), 0, false);
		}
	}

	public bool RightDecorSecleted(BaseDefinition selectedItem)
	{
		return selectedItem.TypeId == this.Token.TargetId;
	}

	public DialogDragonBookViewModel CreatDragonBookVM()
	{
		// A child view model that opens the book on DragonType, in dragon-info mode.
		DialogDragonBookViewModel dialogDragonBookViewModel = base.CreateChildViewModel<DialogDragonBookViewModel>();
		dialogDragonBookViewModel.SelectedDragonId = this.DragonType.TypeId;
		dialogDragonBookViewModel.IsDragonInfo = true;
		return dialogDragonBookViewModel;
	}
}
