using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// What an armory dialog lists and what picking an entry does: crafting or storage, armors or
/// amulets. The element mask filter (0 = all) is set by the dialog's element tabs; ItemsChanged
/// asks the list to rebuild.
/// </summary>
public abstract class BaseArmoryStrategy
{
	public IDataCenter mDataCenter;
	public ForgeMapObjectModel mForge;

	protected DialogArmoryMediatorBase mDialogArmoryMediator;
	protected ForgeItemPicker mPicker;
	protected ForgeItemFilter mItemFilter;
	protected int mFilter;

	public event Action ItemsChanged;

	protected BaseArmoryStrategy(IDataCenter _dataCenter,
	                             DialogArmoryMediatorBase _dialogArmoryMediator,
	                             ForgeMapObjectModel _forge,
	                             ForgeItemPicker _picker = null,
	                             ForgeItemFilter _filter = null)
	{
		mDataCenter = _dataCenter;
		mDialogArmoryMediator = _dialogArmoryMediator;
		mForge = _forge;
		mPicker = _picker;
		mItemFilter = _filter;
	}

	public DialogArmoryMediatorBase DialogArmoryMediatorBase
	{
		get { return mDialogArmoryMediator; }
	}

	/// <summary>
	/// Y position of the list container in the dialog.
	/// </summary>
	public float craftItemsContainerY { get; set; }

	public void SetFilter(int filter)
	{
		mFilter = filter;
	}

	public abstract ForgeItemData[] GetItems();

	public abstract void OnItemAction(ForgeItemData item);

	/// <summary>
	/// Accessible entries first, then by weight, higher rarity, element table order and name.
	/// </summary>
	public virtual ForgeArmorItemData[] SortArmors(List<ForgeArmorItemData> dataList)
	{
		return dataList.OrderBy(x => string.IsNullOrEmpty(x.DisableReason) ? 0 : 1)
		               .ThenBy(x => x.Weight)
		               .ThenByDescending(x => (int)x.Definition.Rarity)
		               .ThenBy(x => ElementIndex(x.Definition.Elements))
		               .ThenBy(x => x.Definition.Name)
		               .ToArray();
	}

	/// <summary>
	/// The same order as SortArmors, for amulets.
	/// </summary>
	public virtual ForgeAmuletItemData[] SortAmulets(List<ForgeAmuletItemData> dataList)
	{
		return dataList.OrderBy(x => string.IsNullOrEmpty(x.DisableReason) ? 0 : 1)
		               .ThenBy(x => x.Weight)
		               .ThenByDescending(x => (int)x.Definition.Rarity)
		               .ThenBy(x => ElementIndex(x.Definition.Elements))
		               .ThenBy(x => x.Definition.Name)
		               .ToArray();
	}

	public virtual void Dispose()
	{
	}

	protected void OnItemsChanged()
	{
		if (ItemsChanged != null)
		{
			ItemsChanged();
		}
	}

	/// <summary>
	/// Index in the elements table of the element with the lowest bit of the mask.
	/// </summary>
	protected int ElementIndex(int elementsMask)
	{
		int firstBit = ToolHelper.GetFirstBit(elementsMask);
		var elements = mDataCenter.Definitions.ElementsTable.Elements;
		return elements.IndexOf(elements.FirstOrDefault(x => x.BitMask == firstBit));
	}
}
