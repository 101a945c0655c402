/*
 * Storage dialog that shows the stored essences in a carousel. Init sets up the view model and
 * hands this object over as the carousel's item factory. It then fills the carousel, writes the
 * header, capacity and status texts, and wires the buttons. Each item built in
 * CreateElementMediator is hooked through AddHandlers and kept in ViewModel.EssenceItems, so
 * OnDispose can unhook every one through ClearHandlers before emptying the list. Subclasses decide
 * what an item click does.
 */
using System.Collections.Generic;
using Garsatia.Gui;
using UnityEngine;
using Assets.Scripts.GameData.ViewModels;

public class DialogEssencesStorageMediatorBase : ViewBaseForViewModel<DialogEssenceStorageViewModel>, ICarouselItemFactory<EssenceItemMediator.Data> {

	[SerializeField]
	private UIButton mCloseButton;

	[SerializeField]
	private UIButton mUpgradeButton;

	[SerializeField]
	private UILabel mHeaderLabel;

	[SerializeField]
	private UILabel mCapacityLabel;

	[SerializeField]
	private UILabel mStatusLabel;

	[SerializeField]
	private UILabel mPlaceholderLabel;

	[SerializeField]
	private UIScrollView mScrollView;

	[SerializeField]
	private UIGrid mItemsTable;

	[SerializeField]
	private GameObject mEssenceItemPrefab;

	[SerializeField]
	protected GameObject mItemHint;

	[SerializeField]
	protected UILabel mItemInfoLabel;

	[SerializeField]
	private UIButton mInfoButton;

	protected List<EssenceItemMediator.Data> _items;

	public virtual void Init(GameCurrency essences)
	{
		ViewModel.Init(essences);
		NGUITools.SetActive(mItemHint, false);
		// Passing this makes CreateElementMediator the factory for the items filled in on the next
		// line.
		ViewModel.InitCarouselHandler(mScrollView, mItemsTable, this);
		ViewModel.FillCarouselHandlerWithItems();
		UpdateStatus();
		// The header shows ResourceStorageLevel plus one, so a level of 0 is passed as 1.
		mHeaderLabel.text = Locale.Instance.GetString("warehouse_title") + " " + ToolHelper.ArabianToRome(ViewModel.ResourceStorageLevel + 1);
		mCapacityLabel.text = Locale.Instance.GetString("warehouse_desription_text", ViewModel.CurrentStorageLevel.Capacity);
		if (mItemInfoLabel != null)
			mItemInfoLabel.text = Locale.Instance.GetString("click_to_sell");
		UpdateUpgradeButton();

		Events.Map(mCloseButton.onClick, Close);
		Events.Map(mInfoButton.onClick,ButtonInfoClickHandler);
		Events.Map(mUpgradeButton.onClick, ButtonUpgradeClickHandler);
	}

	public ICarouselItem<EssenceItemMediator.Data> CreateElementMediator(GameObject parent, EssenceItemMediator.Data item, GameObject pref = null)
	{
		// A null pref falls back to the dialog's own item prefab.
		var prefab = pref ?? mEssenceItemPrefab;
		var go = NGUITools.AddChild(parent, prefab);
		var mediator = go.GetComponent<EssenceItemMediator>();

		AddHandlers(mediator);

		ViewModel.EssenceItems.Add(mediator);

		return mediator;
	}

	protected virtual void AddHandlers(EssenceItemMediator essenceItem)
	{
	}

	private void ButtonInfoClickHandler()
	{
		GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this).Init("helper_essenses_storage_description","warehouse_title");
	}

	protected virtual void UpdateStatus()
	{
		mStatusLabel.text = Locale.Instance.GetString("progress_essences", ViewModel.ResourcesCount, ViewModel.CurrentStorageLevel.Capacity);
		// The placeholder shows only while the count is zero or below.
		mPlaceholderLabel.gameObject.SetActive(ViewModel.ResourcesCount <= 0);
	}

	private void ClearEssences()
	{
		foreach (var essenceItem in ViewModel.EssenceItems)
		{
			ClearHandlers(essenceItem);
		}

		ViewModel.EssenceItems.Clear();
	}

	protected virtual void ClearHandlers(EssenceItemMediator essenceItem)
	{
	}

	/// <summary>
	/// Sells by the item's resource type, then lets the view model reduce the item. A true result
	/// hides the item hint, and the status is refreshed either way.
	/// </summary>
	protected void SellEssenceClickHandler(EssenceItemMediator item)
	{
		ViewModel.ProcessSellEssence(item.Item.ResourceDef.TypeId);
		
		if (ViewModel.ProcessReduceEssence(item.Item))
			NGUITools.SetActive(mItemHint, false);

		UpdateStatus();
	}

	private void ButtonUpgradeClickHandler()
	{
		ViewModel.ProcessUpgrade(Close);
	}

	private void UpdateUpgradeButton()
	{
		// Visibility comes from CanUpgradeStorage and is set only once, in Init.
		NGUITools.SetActive(mUpgradeButton.gameObject, ViewModel.ResourcesStorageHelper.CanUpgradeStorage());
	}

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	protected override void OnDispose()
	{
		ClearEssences();
		base.OnDispose();
	}
}
