/*
 * Builds a carousel of dragon cards from IDragonElementData and tracks the one selected dragon.
 * Init subscribes to every dragon's OnSelectedChange. OnSelectedChanged keeps a single dragon
 * selected by clearing the previous flag, then raises OnElementSelectChanged; clicks on cards only
 * flip flags. The carousel calls CreateElementMediator to build cards. The built cards are kept so
 * the rank label setting can reach existing ones. OnDestroy and Dispose drop the subscriptions and
 * the carousel.
 */
using System;
using System.Collections.Generic;
using Scripts.Gui.Dialog.Wrappers;
using UnityEngine;

/// <summary>
/// Carousel of dragons to pick one from (breeding, cloak room, training, battle team); an
/// optional last entry offers to buy a dragon. Selection lives in the dragons' Selected flags.
/// </summary>
public class DragonSelectionListMediator : MonoBehaviour, IDisposable, ICarouselItemFactory<DragonSelectionListElementData>
{
	[SerializeField]
	protected UIGrid mGrid;

	[SerializeField]
	protected UIPanel mPanel;

	[SerializeField]
	protected GameObject mElementPrefab;

	public bool isShowElemets = true;

	public bool isShowGotoButton = false;

	private CarouselHandler<DragonSelectionListElementData> mCarousel;
	private ViewBase.Registrator mRegistrator;
	private bool mIsRankLabelVisible;
	/// <summary>
	/// Set by SetSize. With a zero width, vertical cards fall back to the grid cell width.
	/// </summary>
	private Vector2 mSize;
	private IDragonElementData[] mDragons;
	/// <summary>
	/// Holds every card built, so SetIsRankLabelVisible can update existing ones. Cards that were
	/// destroyed compare null and are skipped.
	/// </summary>
	private readonly List<DragonSelectionListElementProxyMediator> mCreated = new List<DragonSelectionListElementProxyMediator>();

	public event Action<DragonSelectionListMediator> OnElementSelectChanged;

	public event Action OnBuyButtonClick;

	public event Action<DragonSelectionListElementMediator> ClickGotoButton;

	public IDragonElementData SelectedElement { get; protected set; }

	public IDragonElementData[] Dragons
	{
		get { return mDragons; }
	}

	private CarouselHandler<DragonSelectionListElementData> Carousel
	{
		get
		{
			// The carousel is built on first use, so SetSize and Init can be called in either
			// order.
			if (mCarousel == null)
			{
				mCarousel = new CarouselHandler<DragonSelectionListElementData>(mPanel.GetComponent<UIScrollView>(), mGrid, this, true, true);
				// Scroll direction follows the grid arrangement.
				mCarousel.ScrollType = mGrid.arrangement == UIGrid.Arrangement.Vertical ? ScrollType.Vertical : ScrollType.Horizontal;
				mCarousel.UsePrefabOptimization = true;
			}
			return mCarousel;
		}
	}

	public void SetSize(int width, int height)
	{
		mSize = new Vector2(width, height);
		Carousel.SetClippingSize(width, height);
	}

	public void SetRegistrator(ViewBase.Registrator registrator)
	{
		mRegistrator = registrator;
	}

	public void SetIsRankLabelVisible(bool isVisible)
	{
		mIsRankLabelVisible = isVisible;
		foreach (var element in mCreated)
		{
			if (element != null)
			{
				element.SetIsRankLabelVisible(isVisible);
			}
		}
	}

	/// <summary>
	/// Shows the dragons, with a buy entry at the end when price is above zero, scrolls to
	/// showIndex and, if asked, selects the first available dragon.
	/// </summary>
	public void Init(IDragonElementData[] dragons, long price = 0, int showIndex = 0, bool selectFirstAvailable = false)
	{
		// Detaches from the previous dragons before the array is replaced.
		Unsubscribe();
		mDragons = dragons ?? new IDragonElementData[0];
		SelectedElement = null;
		var items = new List<DragonSelectionListElementData>();
		foreach (var dragon in mDragons)
		{
			// The first dragon already flagged becomes SelectedElement, without raising
			// OnElementSelectChanged.
			if (dragon.Selected && SelectedElement == null)
			{
				SelectedElement = dragon;
			}
			dragon.OnSelectedChange += OnSelectedChanged;
			items.Add(new DragonSelectionListElementData(dragon));
		}
		if (price > 0)
		{
			// The buy entry carries no dragon, only the price.
			var buy = new DragonSelectionListElementData(null, price);
			buy.OnBuyClick = OnBuyClick;
			items.Add(buy);
		}
		Carousel.SetItems(items.ToArray(), true);
		// Example: showIndex 5 with 3 entries goes to 2, and an empty list goes to 0.
		Carousel.GotoElement(Mathf.Clamp(showIndex, 0, Mathf.Max(0, items.Count - 1)), 0f, 0f);
		// Selection is made through the flag, which leaves the bookkeeping to OnSelectedChanged,
		// as a click does.
		if (selectFirstAvailable && SelectedElement == null)
		{
			foreach (var dragon in mDragons)
			{
				if (dragon.Availability == DragonAvailability.Available)
				{
					dragon.Selected = true;
					break;
				}
			}
		}
	}

	public int ElementsCount()
	{
		return Carousel.CountItems();
	}

	public void SetSelected(int dragonId)
	{
		if (mDragons == null)
		{
			return;
		}
		for (int i = 0; i < mDragons.Length; i++)
		{
			// A dragon's index in mDragons is also its carousel index, because the buy entry comes
			// after all dragons.
			if (mDragons[i].Id == dragonId)
			{
				mDragons[i].Selected = true;
				Carousel.GotoElement(i, 0f, 0f);
				return;
			}
		}
	}

	public void ClearSelected()
	{
		var selected = SelectedElement;
		// SelectedElement is cleared before the flag. OnSelectedChanged then finds the dragon is
		// not SelectedElement, returns early, and raises no callback.
		SelectedElement = null;
		if (selected != null)
		{
			selected.Selected = false;
		}
	}

	/// <summary>
	/// One dragon at a time: a newly selected dragon deselects the previous one.
	/// </summary>
	protected virtual void OnSelectedChanged(IDragonElementData dragon)
	{
		// Example: with A selected, picking B sets SelectedElement to B and clears A. A's change
		// then takes the final return branch, so only one callback fires.
		if (dragon.Selected)
		{
			var previous = SelectedElement;
			SelectedElement = dragon;
			if (previous != null && previous != dragon)
			{
				previous.Selected = false;
			}
		}
		else if (SelectedElement == dragon)
		{
			SelectedElement = null;
		}
		else
		{
			return;
		}
		ImplementCallback(this);
	}

	protected void ImplementCallback(DragonSelectionListMediator list)
	{
		if (OnElementSelectChanged != null)
		{
			OnElementSelectChanged(list);
		}
	}

	private void OnBuyClick()
	{
		if (OnBuyButtonClick != null)
		{
			OnBuyButtonClick();
		}
	}

	private void OnGotoClick(DragonSelectionListElementMediator element)
	{
		if (ClickGotoButton != null)
		{
			ClickGotoButton(element);
		}
	}

	public ICarouselItem<DragonSelectionListElementData> CreateElementMediator(GameObject parent, DragonSelectionListElementData item, GameObject pref = null)
	{
		var element = NGUITools.AddChild(parent, pref ?? mElementPrefab).GetComponent<DragonSelectionListElementProxyMediator>();
		element.SetRegistor(mRegistrator);
		// A vertical list's entries span its width; a horizontal list's entries fill one cell.
		element.SetWidth(mGrid.arrangement == UIGrid.Arrangement.Vertical && mSize.x > 0 ? (int)mSize.x : Mathf.RoundToInt(mGrid.cellWidth));
		element.SetIsRankLabelVisible(mIsRankLabelVisible);
		if (element.mDragonInfo != null)
		{
			element.mDragonInfo.isShowElemets = isShowElemets;
			element.mDragonInfo.isShowGotoButton = isShowGotoButton;
			// A card's goto clicks are forwarded through this list's ClickGotoButton.
			element.mDragonInfo.ClickGotoButton += OnGotoClick;
		}
		mCreated.Add(element);
		return element;
	}

	private void Unsubscribe()
	{
		// Guards a second run: Dispose calls OnDestroy, and OnDestroy clears mDragons.
		if (mDragons == null)
		{
			return;
		}
		foreach (var dragon in mDragons)
		{
			dragon.OnSelectedChange -= OnSelectedChanged;
		}
	}

	private void OnDestroy()
	{
		Unsubscribe();
		mDragons = null;
		if (mCarousel != null)
		{
			mCarousel.Dispose();
			mCarousel = null;
		}
	}

	public void Dispose()
	{
		OnDestroy();
	}
}
