/*
 * Lets the player choose a dragon to wear one stored armor. OnCreate builds the dragon list and
 * maps the buttons; Init then loads the armor, the element filter and the before/after armor
 * panels, and fills the list. Changing the element filter rebuilds the list. Selecting a dragon
 * shows its preview and its current armor next to the new one. Confirming sends the wear command,
 * invokes ItemSelected and closes.
 */
using Garsatia.Core.Config;
using Scripts.Gui.Dialog.Wrappers;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Garsatia.Gui.PlatformSpecificView(RunPlatform.All, typeof(DialogCloakRoomMediator), "DialogCloakRoom")]
public class DialogCloakRoomMediator : ViewBase
{
	/// <summary>
	/// Invoked after the wear command is sent and before the dialog closes.
	/// </summary>
	public System.Action ItemSelected;

	[SerializeField]
	private UILabel mHeaderLabel;

	[SerializeField]
	private UIButton mCloseButton;

	[SerializeField]
	private UILabel mCloseButtonLabel;

	[SerializeField]
	private GameObject mListPrefab;

	[SerializeField]
	private GameObject mListContainer;

	[SerializeField]
	private ElementsFilterMediator mElementsFilter;

	[SerializeField]
	private ColoredButton mButtonSelect;

	[SerializeField]
	private CloakRoomArmorInfoMediator mBeforeArmorState;

	[SerializeField]
	private CloakRoomArmorInfoMediator mAfterArmorState;

	[SerializeField]
	private DragonPreviewMediator mDragonPreview;

	private const int mDepthForDragonsList = 13;

	private DragonSelectionListMediator mList;

	private IDragonSelectionFilter mFilter;

	private ArmorModel mArmor;

	/// <summary>
	/// Relies on OnCreate having created mList, because InitDragonsList fills it. The select button
	/// stays hidden until a dragon is selected.
	/// </summary>
	public void Init(int _armorId, List<int> _filter = null, int _defaultElement = 0)
	{
		mHeaderLabel.text = Locale.Instance.GetString("dialog_cloak_room");
		NGUITools.SetActive(mButtonSelect.gameObject, false);
		mCloseButtonLabel.text = Locale.Instance.GetString("choose");
		mArmor = base.DataCenter.ForgeStorage.Items[_armorId] as ArmorModel;
		mFilter = new CloakRoomFilter(base.DataCenter.Definitions.DLFCommonDefinition.DragonLevelForBattleRequire, mArmor);
		Events.Map(mElementsFilter.onChange, OnFilterChanged);
		mElementsFilter.Init(base.DataCenter.Definitions.ElementsTable, _defaultElement);
		mAfterArmorState.Init(base.DataCenter.Definitions.Armors.GetArmor(mArmor.TypeId), mArmor);
		mBeforeArmorState.InitEmpty();
		InitDragonsList(_defaultElement);
	}

	private void ClearDragonPreview()
	{
		if (mDragonPreview != null)
		{
			mDragonPreview.ClearPreview();
		}
	}

	private void OnFilterChanged()
	{
		ClearDragonPreview();
		NGUITools.SetActive(mButtonSelect.gameObject, false);
		InitDragonsList(mElementsFilter.SelectedElement);
	}

	public override ViewType ViewType
	{
		get
		{
			return global::ViewType.Dialog;
		}
	}

	/// <summary>
	/// Creates the list as a child of the container, sized to the container widget, and raises its
	/// depth so it draws at the depth set for the dragon list.
	/// </summary>
	public override void OnCreate()
	{
		Events.Map(mCloseButton.onClick, Close);
		Events.Map(mButtonSelect.onClick, OnSelect);
		UIWidget listContainerWidget = mListContainer.GetComponent<UIWidget>();
		mList = NGUITools.AddChild(mListContainer, mListPrefab).GetComponent<DragonSelectionListMediator>();
		mList.SetSize(listContainerWidget.width, listContainerWidget.height);
		mList.SetIsRankLabelVisible(true);
		mList.OnElementSelectChanged += ElementSelectChangedHandler;
		NGUITools.AdjustDepth(mList.gameObject, mDepthForDragonsList);
	}

	/// <summary>
	/// With no selection, or no armor loaded, the select button is hidden and both panels are
	/// reset. Otherwise the dragon is previewed in the new armor. The before panel shows the
	/// dragon's current armor, or null values when it has none, and the after panel compares
	/// against it.
	/// </summary>
	private void ElementSelectChangedHandler(DragonSelectionListMediator _list)
	{
		ClearDragonPreview();
		if (_list.SelectedElement == null || mArmor == null)
		{
			NGUITools.SetActive(mButtonSelect.gameObject, false);
			ClearDragonPreview();
			mBeforeArmorState.InitEmpty();
			mAfterArmorState.CompareArmors(null);
			return;
		}
		DragonObjectModel dragonObjectModel = base.DataCenter.ModelsPool.GetObjectModel(_list.SelectedElement.Id) as DragonObjectModel;
		ClearDragonPreview();
		mDragonPreview.SetDragon(dragonObjectModel, base.DataCenter.Definitions.Armors.GetArmor(mArmor.TypeId), true);
		NGUITools.SetActive(mButtonSelect.gameObject, true);
		ArmorDefinition armorDefinition = null;
		ArmorModel armorModel = null;
		if (dragonObjectModel.ArmorId.HasValue)
		{
			armorDefinition = GetArmorDef(dragonObjectModel.ArmorId.Value);
			armorModel = (base.DataCenter.ForgeStorage.Items[dragonObjectModel.ArmorId.Value] as ArmorModel);
		}
		mBeforeArmorState.Init(armorDefinition, armorModel);
		mAfterArmorState.CompareArmors(armorModel);
	}

	private ArmorDefinition GetArmorDef(int _armorId)
	{
		ArmorModel armorModel = base.DataCenter.ForgeStorage.Items[_armorId] as ArmorModel;
		return base.DataCenter.Definitions.Armors.GetArmor(armorModel.TypeId);
	}

	/// <summary>
	/// Does nothing unless a dragon is selected, so the dialog stays open.
	/// </summary>
	private void OnSelect()
	{
		if (mList.SelectedElement != null)
		{
			SharedLogicCommands.WearArmor(mList.SelectedElement.Id, mArmor.ItemId);
			if (ItemSelected != null)
			{
				ItemSelected();
			}
			Close();
		}
	}

	/// <summary>
	/// An element mask of 0 means no element filter, so every dragon in the models pool is
	/// returned.
	/// </summary>
	private List<DragonObjectModel> AllOwnedDragonsOfElements(int elements)
	{
		if (elements == 0)
		{
			return base.DataCenter.ModelsPool.Dragons.ToList();
		}
		return base.DataCenter.ModelsPool.AllOwnedDragonsOfElements(elements);
	}

	/// <summary>
	/// Keeps only dragons in the normal state, wraps them with the cloak-room filter, and sorts
	/// them with the wear-armor ordering before filling the list.
	/// </summary>
	private void InitDragonsList(int _elementType)
	{
		List<DragonObjectModel> value = AllOwnedDragonsOfElements(_elementType);
		List<IDragonElementData> list = (from x in value.Select((DragonObjectModel dragon) => new DragonElementFromModel(dragon, mFilter, null))
						where x.StateId == DragonObjectModel.DRAGON_NORMAL_STATE
						select x).OfType<IDragonElementData>().ToList();
		list.Sort(DragonElementSortingHelper.WearArmorDragonSort);
		mList.Init(list.ToArray(), 0L, 0, true);
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		if (mList != null)
		{
			mList.Dispose();
		}
	}
}
