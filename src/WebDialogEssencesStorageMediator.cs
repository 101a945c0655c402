/*
 * Web variant of the essences storage dialog. Each essence item reports clicks and hovers; a click
 * selects the item and moves a shared hint over it, and the hint's button sells that item. A left
 * mouse press anywhere else hides the hint and clears the selection. The view model's
 * CurrentSelectedItem holds the one selected item, and the progress bar shows stored resources
 * against storage capacity.
 */
using System.Linq.Expressions;
using Assets.Scripts;
using Assets.Scripts.Gui.Dialog;
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;


[PlatformSpecificView(RunPlatform.Web, typeof (DialogEssencesStorageMediatorBase), "DialogEssencesStorage")]
public class WebDialogEssencesStorageMediator : DialogEssencesStorageMediatorBase
{
	[SerializeField] private UIProgressBar mProgressBar;
	[SerializeField] private ScrollBarWithBtnMediator mScrollBar;
	[SerializeField] private UIButton mClickableHint;

	#region Data Handlers

	public override void Init(GameCurrency essences)
	{
		base.Init(essences);
		if (mScrollBar != null)
			mScrollBar.Init(ViewModel.CarouselHandler);
	}

	public override void Update()
	{
		base.Update();
		if (Input.GetMouseButtonDown(0))
		{
			// Any left press whose UI hit is not the hint itself closes the hint and deselects the
			// current item.
			if (UICamera.lastHit.transform.gameObject != mItemHint)
			{
				NGUITools.SetActive(mItemHint, false);
				if (ViewModel.CurrentSelectedItem != null)
				{
					ViewModel.CurrentSelectedItem.IsSelected = false;
					ViewModel.CurrentSelectedItem = null;
				}
			}
		}
	}

	private void HandleItemClicked(EssenceItemMediator _item)
	{
		// The hint's handlers are cleared first, so its button sells only the item clicked last.
		mClickableHint.onClick.Clear();
		mClickableHint.onClick.Add(new EventDelegate(() => { SellEssenceClickHandler(_item); }));

		NGUITools.SetActive(mItemHint, _item.IsSelected);
		if (ViewModel.CurrentSelectedItem != null && ViewModel.CurrentSelectedItem != _item)
		{
			ViewModel.CurrentSelectedItem.IsSelected = false;
		}

		if (_item.IsSelected)
		{
			ViewModel.CurrentSelectedItem = _item;
			// The hint is placed at the centre of the item's world-space widget bounds.
			Bounds itemBounds = NGUIMath.CalculateAbsoluteWidgetBounds(ViewModel.CurrentSelectedItem.transform);
			mItemHint.transform.position = itemBounds.center;
		}
	}

	private void HandleItemHovered(EssenceItemMediator _item)
	{
		if (_item.IsHovered)
		{
			// The sell cost depends on the player's current level, and only its GameBalance is
			// shown in the label.
			var sellCost = _item.Item.ResourceDef.GetSellCost(Locator.Player.Level);
			mItemInfoLabel.text = Locale.Instance.GetString("click_to_sell_essence",
				ToolHelper.StringifyValue(sellCost.GameBalance));
		}
	}

	protected override void AddHandlers(EssenceItemMediator essenceItem)
	{
		essenceItem.OnClicked += HandleItemClicked;
		essenceItem.OnHovered += HandleItemHovered;
	}

	protected override void ClearHandlers(EssenceItemMediator essenceItem)
	{
		essenceItem.OnClicked -= HandleItemClicked;
		essenceItem.OnHovered -= HandleItemHovered;
	}

	protected override void UpdateStatus()
	{
		base.UpdateStatus();
		// The cast forces float division. For example, 30 resources in a storage of capacity 120
		// give 0.25 instead of the integer result 0.
		mProgressBar.value = (float) ViewModel.ResourcesCount/ViewModel.CurrentStorageLevel.Capacity;
	}

	#endregion
}
