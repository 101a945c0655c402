using System;
using UnityEngine;

/// <summary>
/// One essence in the storage dialog: its icon, how many are stored and the sell price. A click
/// toggles the selection and reports it; hovering reports it too.
/// </summary>
public class EssenceItemMediator : MonoBehaviour, ICarouselItem<EssenceItemMediator.Data>
{
	/// <summary>
	/// One kind of essence with the stored amount and the price of selling one.
	/// </summary>
	public class Data
	{
		public Data(ResourceDefinition resourceDef, int amount, GameCurrency sellCost)
		{
			ResourceDef = resourceDef;
			Amount = amount;
			SellCost = sellCost;
		}

		public ResourceDefinition ResourceDef { get; private set; }

		public int Amount { get; set; }

		public GameCurrency SellCost { get; private set; }
	}

	[SerializeField]
	private TextureLoaderMediator mIcon;

	[SerializeField]
	private UILabel mAmountLabel;

	[SerializeField]
	private UILabel mSellCostLabel;

	[SerializeField]
	private GameObject mSelectedFrame;

	private bool mIsSelected;

	public event Action<EssenceItemMediator> OnClicked;

	public event Action<EssenceItemMediator> OnHovered;

	public Data Item { get; private set; }

	public bool IsHovered { get; private set; }

	public bool IsSelected
	{
		get { return mIsSelected; }
		set
		{
			mIsSelected = value;
			Disabler.SetActive(mSelectedFrame, value);
		}
	}

	public void SetItem(Data item, bool isOptimizationCall = false)
	{
		Item = item;
		IsSelected = false;
		mAmountLabel.text = item.Amount.ToString();
		if (mSellCostLabel != null)
		{
			mSellCostLabel.text = ToolHelper.StringifyValue(item.SellCost.Get("game_balance"));
		}
		if (!isOptimizationCall)
		{
			mIcon.LoadTexture(item.ResourceDef.IconId, false);
		}
	}

	public void Clear()
	{
		Item = null;
		IsSelected = false;
		IsHovered = false;
	}

	public bool IsVisible(Bounds inBounds, Transform relativeTo)
	{
		return true;
	}

	private void OnClick()
	{
		if (Item == null)
		{
			return;
		}
		IsSelected = !IsSelected;
		if (OnClicked != null)
		{
			OnClicked(this);
		}
	}

	private void OnHover(bool isOver)
	{
		IsHovered = isOver;
		if (Item != null && OnHovered != null)
		{
			OnHovered(this);
		}
	}
}
