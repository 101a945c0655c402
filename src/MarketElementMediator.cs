/*
 * Fills one market cell from a definition and decides which buttons show and whether buy is
 * enabled, using the player's level, the definitions' buyable check and the market filter. Init
 * must run once before SetItem, since it stores the services and hooks up the three buttons; each
 * click reports the product shown at that moment. Clear unregisters the buy button and ends any
 * blinking before the cell shows another product.
 */
using System;
using UnityEngine;

/// <summary>
/// One product in the market carousel: its name, a "new" mark, and the buy, info and present
/// buttons, which report the product they were clicked for.
/// </summary>
public class MarketElementMediator : MonoBehaviour, ICarouselItem<BaseDefinition>
{
	[SerializeField]
	private UILabel mNameLabel;

	[SerializeField]
	private GameObject mNewLabel;

	[SerializeField]
	private UIButton mBuyButton;

	[SerializeField]
	private UIButton mInfoButton;

	[SerializeField]
	private UIButton mPresentButton;

	[SerializeField]
	private UILabel mLockLabel;

	private IDataCenter mDataCenter;

	private IMarketNewLabelHandler mNewLabels;

	private ViewBase.Registrator mRegistrator;

	private IMarketFilter mFilter;

	private BaseDefinition mItem;

	public event Action<BaseDefinition> OnBuyClick;

	public event Action<BaseDefinition> OnInfoClick;

	public event Action<BaseDefinition> OnPresentClick;

	public void Init(IDataCenter dataCenter, IMarketNewLabelHandler newLabels, ViewBase.Registrator registrator, IMarketFilter filter)
	{
		mDataCenter = dataCenter;
		mNewLabels = newLabels;
		mRegistrator = registrator;
		mFilter = filter;
		// The lambdas read the event when clicked, so handlers added after Init are still reached.
		EventDelegate.Add(mBuyButton.onClick, () => Raise(OnBuyClick));
		EventDelegate.Add(mInfoButton.onClick, () => Raise(OnInfoClick));
		EventDelegate.Add(mPresentButton.onClick, () => Raise(OnPresentClick));
	}

	private void Raise(Action<BaseDefinition> handler)
	{
		if (handler != null && mItem != null)
		{
			handler(mItem);
		}
	}

	public void SetItem(BaseDefinition item, bool isOptimizationCall = false)
	{
		Clear();
		mItem = item;
		ObjectDefinition objectDefinition = item as ObjectDefinition;
		// Definitions that aren't objects take their name from the locale string under their type
		// id.
		mNameLabel.text = objectDefinition != null ? objectDefinition.Name : Locale.Instance.GetString(item.TypeId);
		NGUITools.SetActive(mNewLabel, mNewLabels != null && mNewLabels.ShouldAddNewLable(item));
		// Info shows only for dragons and map objects; present shows only for market items that
		// have a non-empty filter.
		NGUITools.SetActive(mInfoButton.gameObject, item is DragonDefinition || item is MapObjectDefinition);
		MarketItemDefinition marketItem = item as MarketItemDefinition;
		NGUITools.SetActive(mPresentButton.gameObject, marketItem != null && !string.IsNullOrEmpty(marketItem.Filter));
		// Definitions that aren't objects, or a cell with no data center, count as buyable;
		// otherwise the definitions decide.
		bool buyable = objectDefinition == null || mDataCenter == null || mDataCenter.Definitions.IsBuyable(item.TypeId);
		// An object that opens at a later level shows the level it needs and can't be bought yet.
		int minLevel = objectDefinition != null && mDataCenter != null ? mDataCenter.Definitions.IsDefMinLevelRestrict(objectDefinition) : 0;
		// minLevel is above 0 only when mDataCenter is set, so PlayerModel is never reached
		// without it. For example, minLevel 10 at player level 8 locks the cell, while at level 10
		// it doesn't.
		bool locked = minLevel > 0 && minLevel > mDataCenter.PlayerModel.Level;
		NGUITools.SetActive(mLockLabel.gameObject, locked);
		mLockLabel.text = locked ? string.Format(Locale.Instance.GetString("level_need"), minLevel) : string.Empty;
		buyable &= !locked;
		// Any filter code other than DisableCode.No disables buying, though the cell still shows.
		if (mFilter != null && mFilter.Filter(item) != DisableCode.No)
		{
			buyable = false;
		}
		NGUIHelper.ButtonEnable(mBuyButton, buyable);
		if (mRegistrator != null)
		{
			// The buy button is registered under the type id, so looking up the product by type id
			// points at its buy button.
			mRegistrator.RegisterObject(item.TypeId, mBuyButton.gameObject);
		}
	}

	public void Clear()
	{
		if (mItem != null && mRegistrator != null)
		{
			mRegistrator.Unregister(mItem.TypeId);
		}
		mItem = null;
		// Removing any WidgetBlinker here is what ends the blinking once the cell is cleared or
		// shows another product.
		Destroy(GetComponent<WidgetBlinker>());
	}

	public bool IsVisible(Bounds inBounds, Transform relativeTo)
	{
		// Measures the widgets in relativeTo's space and tests them against inBounds, which must
		// be in that same space.
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(relativeTo, transform);
		return bounds.Intersects(inBounds);
	}

	/// <summary>Blinks the element until it shows another product.</summary>
	public void StartBlinking()
	{
		NGUIHelper.Highlight(gameObject);
	}
}
