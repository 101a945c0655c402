/*
 * Shows a long item array in a scroll view while creating visual elements only for the lines that
 * overlap the panel's clip region, unless CreateAllElementsOnStart is set. Elements come from a
 * nested pool keyed by item, so scrolled-out elements are deactivated and reused. Momentum events,
 * a per-frame hook during finger drags and spring animations all funnel into OnMove, which swaps
 * elements in and out and decides whether to snap back into bounds, center on a line or settle a
 * spring. Scroll positions are the scroll view's local position; GetExtremePosition gives the
 * first and last positions, from which progress, current index and go-to targets are derived.
 * Methods such as CountItems and GotoElement index mItemsToShow, which stays null until SetItems
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CarouselHandler<T> : IDisposable, IScrollerProvider
{
	/// <summary>
	/// Elements per line across the scroll axis; an item's line is its index divided by this.
	/// CreateElementAtIndex uses integer division by it, so it must be at least 1.
	/// </summary>
	public int MaxPerLine = 1;
	public ScrollType ScrollType;
	public float SlowDownStrength = 4f;
	/// <summary>
	/// Only read in SetItems, where it becomes reverser, so a change takes effect on the next
	/// SetItems.
	/// </summary>
	public bool ReverseDirection;
	public bool RestrictWithinBounds = true;
	/// <summary>
	/// Spring strength used by GotoNearest when snapping to the nearest line.
	/// </summary>
	public float CenterizeStrength = 10f;
	/// <summary>
	/// Extra space kept at both ends, used in the bounds check of OnMove and in GetExtremePosition.
	/// </summary>
	public int Gap;
	public CarouselAlign AlignIfFits;
	/// <summary>
	/// Snaps to the nearest line once inertia stops; it also turns off the AlignIfFits handling in
	/// GetExtremePosition.
	/// </summary>
	public bool CenterOnItemOnRelease;
	public bool CreateAllElementsOnStart;
	public bool UsePrefabOptimization;
	/// <summary>
	/// Turns off the rule in OnMove that keeps the first and last pages alive, and makes
	/// GotoPosition start springs with strength 0.
	/// </summary>
	public bool IsStatic;
	public Comparison<T> SortMethod;
	private readonly UIGrid mScrollerGrid;
	/// <summary>
	/// Parallel to mItemsToShow: true while an element exists for that index.
	/// </summary>
	private bool[] mShownItems;
	private readonly UIScrollView mDraggablePanel;
	private T[] mItemsToShow;
	/// <summary>
	/// Set by OnMove when the view is past either end with no spring running; consumed once by
	/// RestrictWithinBoundsNow.
	/// </summary>
	private bool mRestrictWithinBoundsOnRelease;
	private readonly CarouselElementsPool mElementsPool;
	private bool mDragging;
	private readonly float mElementWidth;
	private readonly float mElementHeight;
	/// <summary>
	/// Items that fit in the clip region plus one extra line; recomputed by CalcPageSize.
	/// </summary>
	public int mPageSize;
	/// <summary>
	/// Offset added to every element's position in CreateElementAtIndex.
	/// </summary>
	public Vector2 Delta = Vector2.zero;
	private readonly UIPanel mPanel;
	/// <summary>
	/// +1 or -1, the sign of the scroll axis. Stays 0 until SetItems runs.
	/// </summary>
	private int reverser;
	/// <summary>
	/// Every item that has had an element created at least once; items are only added to it here.
	/// </summary>
	private readonly List<T> mShowedElements = new List<T>();
	/// <summary>
	/// Item to element for the elements that exist now. It is keyed by item, so duplicate items in
	/// the array share one entry.
	/// </summary>
	private Dictionary<T, ICarouselItem<T>> mVisibleItems = new Dictionary<T, ICarouselItem<T>>();

	/// <summary>
	/// When true, OnMove never marks the panel's widgets as static.
	/// </summary>
	private bool mAnimatedContentInside;

	private bool mManageItemCollider;
	/// <summary>
	/// True while a GotoElement spring is in flight; it stops OnMove from unregistering itself or
	/// jumping to the spring target.
	/// </summary>
	private bool mGoingToItem;
	/// <summary>
	/// Number of OnMove calls after any element change before the panel may be marked static; reset
	/// to 3 on each change.
	/// </summary>
	private int mStaticCountDown = 0;

	public event Action<T> CenterOnItem;

	/// <summary>
	/// Hooks drag and momentum events of the scroll view and registers UpdateOnManualDrag for every
	/// frame; Dispose undoes all of these.
	/// </summary>
	public CarouselHandler(UIScrollView _scrollerPanel, UIGrid _scrollerGrid, ICarouselItemFactory<T> _factory, bool _animatedContentInside = false, bool _manageItemCollider = true)
	{
		mScrollerGrid = _scrollerGrid;
		mDraggablePanel = _scrollerPanel;
		mDraggablePanel.iOSDragEmulation = false;
		mDraggablePanel.smoothDragStart = true;
		mElementsPool = new CarouselElementsPool(_factory);
		mPanel = _scrollerPanel.GetComponent<UIPanel>();
		mAnimatedContentInside = _animatedContentInside;
		mManageItemCollider = _manageItemCollider;

		mDraggablePanel.onDragStarted += OnDragStarted;
		mDraggablePanel.onDragFinished += OnDragFinished;

		mElementWidth = mScrollerGrid.cellWidth;
		mElementHeight = mScrollerGrid.cellHeight;

		// The grid only supplies cell sizes and the parent object; it is disabled and
		// CreateElementAtIndex places each child by hand.
		mScrollerGrid.enabled = false;

		mDraggablePanel.onMomentumMove += OnMove;
		UpdateEventProvider.Add(UpdateOnManualDrag);
	}

	/// <summary>
	/// Momentum events cover inertia only, so this per-frame hook keeps OnMove running while a
	/// finger is dragging.
	/// </summary>
	private void UpdateOnManualDrag()
	{
		if (mDraggablePanel != null && mDraggablePanel.isDragging)
			OnMove();
	}

	public Action onMove { get; set; }

	public UIScrollView DraggablePanel
	{
		get { return mDraggablePanel; }
	}

	public bool IsScrolling()
	{
		return mDraggablePanel != null && (mDraggablePanel.currentMomentum.x != 0 || mDraggablePanel.currentMomentum.y != 0 || mDraggablePanel.currentMomentum.z != 0);
	}

	public bool IsInitialized()
	{
		return mItemsToShow != null;
	}

	public bool IsScrollEnd()
	{
		// Compares the scrolled line index plus the number of created elements with the total item
		// count.
		return CalcCurrentIndex() + VisibleItems.Count() >= CountItems();
	}

	/// <summary>
	/// Computes the page size first, because it bounds how many elements are created now. Example:
	/// vertical clip height 500, cell height 100, MaxPerLine 2 gives 2*5+2 = 12, so with 30 items
	/// indices 0..11 are created. With clearPool false the pool keeps its elements and reuses those
	/// whose item is still present.
	/// </summary>
	public void SetItems(T[] _items, bool clearPool = true)
	{
		CalcPageSize();
		reverser = ReverseDirection ? -1 : 1;
		if (clearPool)
			mElementsPool.Clear();
		if (UsePrefabOptimization)
		{
			mElementsPool.PreparePrefabForItems(_items);
		}


		mItemsToShow = _items;
		mVisibleItems.Clear();

		mDraggablePanel.dampenStrength = SlowDownStrength;

		mShownItems = new bool[mItemsToShow.Length];
		int forLength = CreateAllElementsOnStart ? mItemsToShow.Length : Math.Min(mPageSize, mItemsToShow.Length);
		for (int i = 0; i < forLength; i++)
		{
			CreateElementAtIndex(i);
		}
		// Keeps widgets non-static for the next three OnMove calls so new elements get drawn.
		mStaticCountDown = 3;
	}

	public IEnumerable<ICarouselItem<T>> VisibleItems
	{
		get { return mVisibleItems.Values; }
	}

	/// <summary>
	/// Keeps the created elements that report themselves visible within the widget's bounds, both
	/// measured relative to _relative.
	/// </summary>
	public IEnumerable<ICarouselItem<T>> GetVisibleInClippingWidget(UIWidget _clipping, Transform _relative)
	{
		List<ICarouselItem<T>> visible = new List<ICarouselItem<T>>();
		Bounds bounds = _clipping.CalculateBounds(_relative);
		foreach (ICarouselItem<T> item in VisibleItems)
		{
			if (item.IsVisible(bounds, _relative))
				visible.Add(item);
		}
		return visible;
	}

	public List<T> ShowedElements
	{
		get { return mShowedElements; }
	}

	private void OnMove()
	{
		// Nothing to lay out before SetItems or for an empty array.
		if (mItemsToShow == null || mItemsToShow.Length == 0)
			return;
		// Stops the per-frame callback once the panel object is gone.
		if (mPanel == null)
		{
			UpdateEventProvider.Remove(OnMove);
			return;
		}
		CalcPageSize();
		// The clip region holds its center in x/y and its size in z/w. panelStart is the edge
		// where index 0 lies; reverser -1 swaps the two edges.
		Vector4 finalClipRegion = mPanel.finalClipRegion;
		float width = ScrollType == ScrollType.Horizontal ? mElementWidth : mElementHeight;

		float panelStart = ScrollType == ScrollType.Horizontal ? (finalClipRegion.x - reverser * finalClipRegion.z / 2f) : (finalClipRegion.y - reverser * finalClipRegion.w / 2f);
		float panelEnd = ScrollType == ScrollType.Horizontal ? (finalClipRegion.x + reverser * finalClipRegion.z / 2f) : (finalClipRegion.y + reverser * finalClipRegion.w / 2f);

		// Inset by half a cell. Example: clip x 250, width 500, cell 100, reverser 1 gives start
		// 50 and end 450, so lineStart = floor(0.5) = 0 and lineEnd = ceil(4.5) = 5.
		panelStart += reverser * width / 2f;
		panelEnd -= reverser * width / 2f;

		int lineStart = (int)Mathf.Floor(reverser * panelStart / width);
		int lineEnd = (int)Mathf.Ceil(reverser * panelEnd / width);
		if (!CreateAllElementsOnStart)
		{
			List<int> indicesToRemove = null;
			List<int> indicesToCreate = null;
			for (int i = 0; i < mShownItems.Length; i++)
			{
				var shown = mShownItems[i];
				int line = (int)Math.Floor(i / (float)MaxPerLine);

				if (line < lineStart || line > lineEnd)
				{
					// Off-screen items in the first page are kept while the view lies before them,
					// and items in the last page while the view lies past them, so pulling past
					// either end never leaves the list empty.
					if (!IsStatic && line > lineStart && i < mPageSize) continue;
					if (!IsStatic && line < lineEnd && i > mShownItems.Length - mPageSize) continue;

					if (shown)
					{
						if (indicesToRemove == null)
							indicesToRemove = new List<int>();
						indicesToRemove.Add(i);
					}
				}
				else
				{
					if (!shown)
					{
						if (indicesToCreate == null)
							indicesToCreate = new List<int>();
						indicesToCreate.Add(i);
					}
				}
			}
			// Removals run first, so their elements land on the pool's free list and the creations
			// below can reuse them.
			if (indicesToRemove != null)
			{
				Log("retrieve " + indicesToRemove.Count);
				foreach (int i in indicesToRemove)
				{
					mElementsPool.RetrieveElement(mItemsToShow[i]);
					mVisibleItems.Remove(mItemsToShow[i]);
					mShownItems[i] = false;
					mStaticCountDown = 3;
				}
			}
			if (indicesToCreate != null)
			{
				Log("create " + indicesToCreate.Count);
				foreach (int i in indicesToCreate)
				{
					CreateElementAtIndex(i);
					mStaticCountDown = 3;
				}
			}
		}
		// Narrows the range by Gap for the bounds check only. Example: 12 items with MaxPerLine 2
		// make 6 lines, so lineEnd 6 or more, or lineStart below 0, counts as out of bounds.
		panelStart += reverser * Gap;
		panelEnd -= reverser * Gap;

		lineStart = (int)Mathf.Floor(reverser * panelStart / width);
		lineEnd = (int)Mathf.Ceil(reverser * panelEnd / width);

		bool shouldRestrict = lineEnd >= Math.Ceiling((float)mShownItems.Length / MaxPerLine) || lineStart < 0;

		// An enabled SpringPanel means an animation is running, so no restriction is requested
		// during it.
		SpringPanel sp = mDraggablePanel.GetComponent<SpringPanel>();
		bool isSpring = sp != null && sp.enabled;

		mRestrictWithinBoundsOnRelease = !isSpring && shouldRestrict;
		if (!mDragging)
		{
			//if we're not dragging and at bounds - we restrict within bounds
			if (mRestrictWithinBoundsOnRelease)
				RestrictWithinBoundsNow(20f);
			else if (!isSpring && IsMagnitudeBetween(0, 0.01f))
			{
				//if we're not dragging, not at bounds, and finished moving with inertia - let's center on item
				if (CenterOnItemOnRelease)
					GotoNearest();
			}
			else if (isSpring && !mGoingToItem && IsMagnitudeBetween(0, 0.0001f))
			{
				// The spring has practically stopped short of its target, so the panel is placed
				// exactly on it.
				SetPosition(sp.target);
			}
		}
		// Stops the per-frame calls once motion ends, unless a GotoElement spring still needs
		// them.
		if (!mGoingToItem && IsMagnitudeBetween(0, 0.01f))
		{
			UpdateEventProvider.Remove(OnMove);
		}
		// The panel is marked static only after three quiet calls following a create or remove.
		mPanel.widgetsAreStatic = mStaticCountDown == 0 && !mAnimatedContentInside;
		if (mStaticCountDown > 0) mStaticCountDown--;
		if (onMove != null)
			onMove();
	}

	private bool IsMagnitudeBetween(float min, float max)
	{
		return mDraggablePanel.currentMomentum.magnitude >= min && mDraggablePanel.currentMomentum.magnitude <= max;
	}

	/// <summary>
	/// Returns 0 both when the first item matches and when none does.
	/// </summary>
	public int GetItemIndex(Predicate<T> _predicate)
	{
		for (int i = 0; i < mItemsToShow.Count(); i++)
		{
			if (_predicate(mItemsToShow[i]))
				return i;
		}
		return 0;
	}

	public void GotoElement(T _element, float _strength = 0)
	{
		int index = Array.IndexOf(mItemsToShow, _element);
		if (index > -1)
			GotoElement(index, _strength);
	}

	public void GotoElement(int _index, float _strength = 0, float _diff = 0)
	{
		GotoElement(_index, _strength, true,_diff);
	}

	/// <summary>
	/// An index past the last item is ignored, except 0 on an empty array, which moves to
	/// Vector3.zero. Example: index 7 with MaxPerLine 3 gives row 2.33, floored to 2 when rounding;
	/// the target is the start extreme moved by reverser*cell*2, plus _diff.
	/// </summary>
	public void GotoElement(float _index, float _strength, bool _roundIndex, float _diff = 0){
		if (_index > mItemsToShow.Length - 1 && _index > 0) return;
		// Turns off the scroll view's own restriction so it does not pull against the target;
		// bounds are handled by RestrictWithinBoundsNow.
		mDraggablePanel.restrictWithinPanel = false;
		float row = _index / MaxPerLine;
		if (_roundIndex)
			row = Mathf.Floor(row);
		Vector3 extremePos = GetExtremePosition();
		if (ScrollType == ScrollType.Horizontal)
			extremePos.x -= reverser * mElementWidth * row + _diff;
		else
			extremePos.y -= reverser * mElementHeight * row + _diff;
		if (mItemsToShow.Length == 0)
			GotoPosition(Vector3.zero, _strength);
		else
		{
			// Cleared in the completion callback, which GotoPosition may run at once for an
			// instant move.
			mGoingToItem = true;
			T item = mItemsToShow[Mathf.FloorToInt(_index)];
			GotoPosition(extremePos, _strength, delegate()
			{
				mGoingToItem = false;
				if (CenterOnItem != null)
					CenterOnItem(item);
			});
		}
	}

	/// <summary>
	/// 0 at the start extreme and 1 at the end; overscroll gives values outside that range.
	/// Example: start 0, end -900, current -450 gives 0.5. It returns 1 when both extremes
	/// coincide.
	/// </summary>
	public float GetProgress()
	{
		Vector3 posStart = GetExtremePosition();
		Vector3 posEnd = GetExtremePosition(false);
		Vector3 curPos = mPanel == null ? Vector3.zero : mPanel.transform.localPosition;
		if (ScrollType == ScrollType.Horizontal)
		{
			if (Math.Abs(posEnd.x - posStart.x) < 0.0001f) return 1;
			return (curPos.x - posStart.x) / (posEnd.x - posStart.x);
		}
		else
		{
			if (Math.Abs(posEnd.y - posStart.y) < 0.0001f) return 1;
			return (curPos.y - posStart.y) / (posEnd.y - posStart.y);
		}
	}

	/// <summary>
	/// The raw local coordinate on the scroll axis, not a fraction.
	/// </summary>
	public float GetAbsoluteProgress()
	{
		Vector3 curPos = mPanel.transform.localPosition;
		return ScrollType == ScrollType.Horizontal ? curPos.x : curPos.y;
	}

	/// <summary>
	/// Inverse of GetProgress; it moves instantly because GotoPosition gets strength 0.
	/// </summary>
	public void SetProgress(float _value)
	{
		Vector3 posStart = GetExtremePosition();
		Vector3 posEnd = GetExtremePosition(false);
		Vector3 newpos = posStart;
		if (ScrollType == ScrollType.Horizontal)
			newpos.x += _value * (posEnd.x - posStart.x);
		else
			newpos.y += _value * (posEnd.y - posStart.y);
		GotoPosition(newpos);
	}

	public void SetAbsoluteProgress(float _pixels)
	{
		Vector3 curPos = mPanel.transform.localPosition;
		if (ScrollType == ScrollType.Horizontal)
			curPos.x = _pixels;
		else
			curPos.y = _pixels;
		GotoPosition(curPos);
	}

	/// <summary>
	/// Turns a target size into equal growth on both sides. Example: width 400 to 600 adds 100 left
	/// and 100 right. A negative value leaves that dimension alone.
	/// </summary>
	public void SetClippingSize(float _width = -1, float _height = -1)
	{
		var clippingLocal = mPanel.baseClipRegion;
		float widthAdj = _width < 0 ? 0 : (_width - clippingLocal.z) / 2f;
		float heightAdj = _height < 0 ? 0 : (_height - clippingLocal.w) / 2f;
		AdjustClippingSize(widthAdj, widthAdj, heightAdj, heightAdj);
	}

	/// <summary>
	/// Each side grows by its amount and the center shifts half of it toward that side, so only
	/// that edge moves. Progress is read first and reapplied, keeping the relative scroll position.
	/// </summary>
	public void AdjustClippingSize(float _left = 0, float _right = 0, float _top = 0, float _bottom = 0)
	{
		float prevProgress = GetProgress();
		var clippingLocal = mPanel.baseClipRegion;
		clippingLocal.z += _left;
		clippingLocal.x -= _left / 2f;
		clippingLocal.z += _right;
		clippingLocal.x += _right / 2f;
		clippingLocal.w += _top;
		clippingLocal.w += _bottom;
		clippingLocal.y += _top / 2f;
		clippingLocal.y -= _bottom / 2f;

		mPanel.baseClipRegion = clippingLocal;
		SetProgress(prevProgress);
	}

	/// <summary>
	/// An item that is absent gives index -1, which List.RemoveAt rejects with
	/// ArgumentOutOfRangeException.
	/// </summary>
	public void Remove(T _item)
	{
		RemoveAt(Array.IndexOf(mItemsToShow, _item));
	}

	/// <summary>
	/// Rebuilds everything through SetItems, which clears the pool, then restores the progress
	/// fraction, not the pixel position.
	/// </summary>
	public void RemoveAt(int _index)
	{
		float progress = GetProgress();
		List<T> currentItems = mItemsToShow.ToList();
		currentItems.RemoveAt(_index);

		SetItems(currentItems.ToArray());
		SetProgress(progress);
	}

	/// <summary>
	/// Does nothing when SortMethod is null; otherwise it rebuilds like RemoveAt.
	/// </summary>
	public void ResortItems()
	{
		if(SortMethod != null)
		{
			float progress = GetProgress();
			List<T> currentItems = mItemsToShow.ToList();
			currentItems.Sort(SortMethod);
			
			SetItems(currentItems.ToArray());
			SetProgress(progress);
		}
	}
	
	public void AddAt(int _index, T _item)
	{
		float progress = GetProgress();
		List<T> currentItems = mItemsToShow.ToList();
		currentItems.Insert(_index, _item);
		
		SetItems(currentItems.ToArray());
		SetProgress(progress);
	}

	/// <summary>
	/// Null when the item has no element right now.
	/// </summary>
	public ICarouselItem<T> GetVisibleItem(T _item)
	{
		if (!mVisibleItems.ContainsKey(_item))
			return null;
		return mVisibleItems[_item];
	}

	/// <summary>
	/// Strength below 0.01 or a target within 0.5 units moves instantly. OnMove runs right away
	/// only for strength below 0.01, so elements are refreshed at once. Otherwise a SpringPanel
	/// animates with OnMove called every frame until it finishes.
	/// </summary>
	private void GotoPosition(Vector3 position, float _strength = 0, Action _onComplete = null)
	{
		mDraggablePanel.DisableSpring();
		bool immediately = Math.Abs(_strength) < 0.01f;
		if (immediately || Vector3.Distance(position, mDraggablePanel.transform.localPosition) < 0.5f)
		{
			mDraggablePanel.currentMomentum = Vector3.zero;
			SetPosition(position);
			if (immediately)
				OnMove();
			if (_onComplete != null)
				_onComplete();
			UpdateEventProvider.Remove(OnMove);
		}
		else
		{

			SpringPanel sp = SpringPanel.Begin(mDraggablePanel.gameObject, position, IsStatic ? 0 : _strength);
			UpdateEventProvider.Add(OnMove);
			sp.onFinished += () =>
			{
				if (_onComplete != null)
					_onComplete();
				OnMove();
				UpdateEventProvider.Remove(OnMove);
			};
		}


	}

	/// <summary>
	/// Moves the scroll view and sets the opposite clip offset on the scroll axis, so the clip
	/// region stays put on screen while the content moves.
	/// </summary>
	private void SetPosition(Vector3 position)
	{
		Vector2 offset = mPanel.clipOffset;
		if (ScrollType == ScrollType.Horizontal)
			offset.x = -position.x;
		else
			offset.y = -position.y;
		mDraggablePanel.transform.localPosition = position;
		mPanel.clipOffset = offset;
	}

	/// <summary>
	/// Position at which the first line (_start) or the last line sits at the panel edge, inset by
	/// Gap. The other axis keeps its current value. Example: vertical, 10 items, MaxPerLine 1, cell
	/// 100, panel 500, offset 0, Gap 0, reverser 1 gives start 50-250 = -200 and end -50+250-900 =
	/// -700.
	/// </summary>
	private Vector3 GetExtremePosition(bool _start = true)
	{
		Vector3 pos = mDraggablePanel == null ? Vector3.zero : mDraggablePanel.transform.localPosition;

		int linesCount;
		if (mShownItems != null)
		{
			if (_start)
				linesCount = Mathf.FloorToInt(mShownItems.Length / (float)MaxPerLine);
			else
				linesCount = Mathf.CeilToInt(mShownItems.Length / (float)MaxPerLine);
		}
		else
			linesCount = 1;
		float linesSize, panelSize, panelFinalOffset;
		if (ScrollType == ScrollType.Horizontal)
		{
			linesSize = mElementWidth;
			panelSize = mPanel.finalClipRegion.z;
			panelFinalOffset = mPanel.baseClipRegion.x;
		}
		else
		{
			linesSize = mElementHeight;
			panelSize = mPanel.finalClipRegion.w;
			panelFinalOffset = mPanel.baseClipRegion.y;
		}
		float totalSpace = linesSize * linesCount;
		float additionalOffset = 0;
		// Content shorter than the panel: CENTER adds half the spare space, e.g. 3 lines of 100 in
		// 500 gives 100. START and END force the same extreme for both calls, so no scrolling
		// range remains.
		if (!CenterOnItemOnRelease && totalSpace < panelSize)
		{
			if (AlignIfFits == CarouselAlign.CENTER)
				additionalOffset = (panelSize - totalSpace) / 2;
			else if (AlignIfFits == CarouselAlign.START)
				_start = true;
			else if (AlignIfFits == CarouselAlign.END)
				_start = false;
		}
		totalSpace = linesSize * (linesCount - 1);

		float result = panelFinalOffset;
		if (_start)
			result += reverser * (linesSize / 2 + additionalOffset + Gap - panelSize / 2);
		else
			result += reverser * (-linesSize / 2 - additionalOffset - Gap + panelSize / 2 - totalSpace);

		if (ScrollType == ScrollType.Horizontal)
			pos.x = result;
		else
			pos.y = result;
		// Before SetItems the result is always zero.
		if (mShownItems == null) return Vector3.zero;
		return pos;
	}

	/// <summary>
	/// Visible height divided by the content height, using heights whatever the ScrollType.
	/// </summary>
	public float GetBarSize()
	{
		float totalSize = Mathf.FloorToInt(mShownItems.Length / (float)MaxPerLine) * mElementHeight;
		float visibleSize = mPanel.baseClipRegion.w;

		float barSize = visibleSize / totalSize;
		return barSize;
	}


	/// <summary>
	/// Lines needed to cover the clip region, rounded up, times MaxPerLine, plus one more line.
	/// </summary>
	private void CalcPageSize()
	{
		if (ScrollType == ScrollType.Horizontal)
			mPageSize = MaxPerLine * Mathf.CeilToInt(mPanel.finalClipRegion.z / mElementWidth);
		else
			mPageSize = MaxPerLine * Mathf.CeilToInt(mPanel.finalClipRegion.w / mElementHeight);
		mPageSize += MaxPerLine;
	}

	/// <summary>
	/// Stops any running spring so the finger drag takes over.
	/// </summary>
	private void OnDragStarted()
	{
		mDragging = true;
		mDraggablePanel.DisableSpring();
	}

	/// <summary>
	/// Runs OnMove first so the restrict flag reflects the final drag position before it is used.
	/// </summary>
	private void OnDragFinished()
	{
		if (mDragging)
		{
			mDragging = false;
			OnMove();
			RestrictWithinBoundsNow(10);
		}
	}



	/// <summary>
	/// Does nothing unless OnMove flagged the view as out of bounds and RestrictWithinBounds is on.
	/// It scans inward from both ends to find the nearest created element. Example: 20 items with
	/// only 15..19 created finds index 19 at the first step and goes to the end. When both ends are
	/// found at the same step, the extreme closer to the current position wins.
	/// </summary>
	private void RestrictWithinBoundsNow(float _stength = 10)
	{
		if (mRestrictWithinBoundsOnRelease && RestrictWithinBounds)
		{
			mRestrictWithinBoundsOnRelease = false;
			Vector3 extremeStart = GetExtremePosition();
			Vector3 extremeEnd = GetExtremePosition(false);

			Vector3 targetPos = mDraggablePanel.transform.localPosition;

			Vector3 realPos = extremeStart;
			T selectedItem = mItemsToShow[0];
			for (int i = 0; i < mShownItems.Length; i++)
			{
				int otherI = mShownItems.Length - i - 1;
				if (mShownItems[i] && mShownItems[otherI])
				{
					if (Vector3.Distance(targetPos, extremeStart) < Vector3.Distance(targetPos, extremeEnd))
					{
						selectedItem = mItemsToShow[0];
						realPos = extremeStart;
						Log("start1");
					}
					else
					{
						selectedItem = mItemsToShow[mItemsToShow.Length - 1];
						realPos = extremeEnd;
						Log("end1");
					}
					break;
				}
				else if (mShownItems[i])
				{
					selectedItem = mItemsToShow[0];
					realPos = extremeStart;
					Log("start2");
					break;
				}
				else if (mShownItems[otherI])
				{
					selectedItem = mItemsToShow[mItemsToShow.Length - 1];
					realPos = extremeEnd;
					Log("end2");
					break;
				}
			}
			GotoPosition(realPos, _stength, delegate
			{
				if (CenterOnItem != null)
					CenterOnItem(selectedItem);
			});
		}
	}

	/// <summary>
	/// Rounds the line index and turns it into the first item of that line. Example: 2.6 lines with
	/// MaxPerLine 2 goes to index 6.
	/// </summary>
	private void GotoNearest()
	{
		GotoElement(Mathf.RoundToInt(CalcCurrentIndex()) * MaxPerLine, CenterizeStrength);
	}

	/// <summary>
	/// Distance from the start extreme in cells, as a fractional line count. It is absolute, so
	/// overscroll before the start also counts as positive.
	/// </summary>
	public float CalcCurrentIndex()
	{
		Vector3 extremePos = GetExtremePosition();
		Vector3 currentPos = mDraggablePanel.transform.localPosition;
		float sizeToUse = ScrollType == ScrollType.Horizontal ? mElementWidth : mElementHeight;
		if (ScrollType == ScrollType.Horizontal)
			return Mathf.Abs(currentPos.x - extremePos.x) / sizeToUse;
		else
			return Mathf.Abs(currentPos.y - extremePos.y) / sizeToUse;
	}

	public int CountItems()
	{
		return mItemsToShow.Length;
	}

	private void Log(string str)
	{
	}

	/// <summary>
	/// Replaces the clone suffix with the index. Example: horizontal, MaxPerLine 3, cell 100x50,
	/// index 7 sits at x 200, y 50. ReverseDirection flips only the scroll axis, and Delta is added
	/// last.
	/// </summary>
	private void CreateElementAtIndex(int _index)
	{
		T data = mItemsToShow[_index];
		ICarouselItem<T> item = mElementsPool.GetElement(data, mScrollerGrid.gameObject);
		GameObject go = (item as MonoBehaviour).gameObject;
		go.name = go.name.Replace("(Clone)", "_" + _index);
		NGUITools.SetActiveSelf(go, true);
		Vector3 newPosition = go.transform.localPosition;
		if (ScrollType == ScrollType.Horizontal)
		{
			newPosition.x = (_index / MaxPerLine) * mElementWidth;
			newPosition.y = (_index % MaxPerLine) * mElementHeight;
			if (ReverseDirection)
				newPosition.x *= -1;
		}
		else
		{
			newPosition.x = (_index % MaxPerLine) * mElementWidth;
			newPosition.y = (_index / MaxPerLine) * mElementHeight;
			if (ReverseDirection)
				newPosition.y *= -1;
		}

		newPosition.x += Delta.x;
		newPosition.y += Delta.y;
		ManageCollider(_index, go);
		go.transform.localPosition = newPosition;

		mShownItems[_index] = true;
		mVisibleItems[data] = item;

		if (!mShowedElements.Contains(data))
			mShowedElements.Add(data);
	}

	/// <summary>
	/// With several per line, the collider fills one cell and the last item stretches across the
	/// empty cells of its line. Example: 7 items, MaxPerLine 3 gives down 2, so the width becomes 3
	/// cells and the center shifts by one cell. With one per line only the scroll-axis size is set.
	/// </summary>
	private void ManageCollider(int _index, GameObject _go)
	{
		if (!mManageItemCollider) return;
		BoxCollider boxCollider = _go.transform.GetComponent<Collider>() as BoxCollider;
		if (boxCollider != null)
		{
			Vector3 size = boxCollider.size;
			Vector3 center = boxCollider.center;
			if (MaxPerLine > 1)
			{
				size.x = mElementWidth;
				size.y = mElementHeight;
				bool last = _index == mItemsToShow.Length - 1;
				int down = MaxPerLine - mItemsToShow.Length % MaxPerLine;
				if (last && down > 0)
				{
					if (ScrollType == ScrollType.Vertical)
					{
						size.x += mElementWidth * down;
						center.x = down * mElementWidth / 2f;
					}
					else
					{
						size.y += mElementHeight * down;
						center.y = down * mElementHeight / 2f;
					}
				}
			}
			else
			{
				if (ScrollType == ScrollType.Horizontal)
					size.x = mElementWidth;
				else
					size.y = mElementHeight;
			}
			boxCollider.size = size;
			boxCollider.center = center;
		}
	}


	/// <summary>
	/// Destroys the pooled elements and removes every handler added in the constructor, as well as
	/// OnMove.
	/// </summary>
	public void Dispose()
	{
		mElementsPool.Dispose();
		UpdateEventProvider.Remove(OnMove);
		UpdateEventProvider.Remove(UpdateOnManualDrag);
		mDraggablePanel.onDragStarted -= OnDragStarted;
		mDraggablePanel.onDragFinished -= OnDragFinished;
		mDraggablePanel.onMomentumMove -= OnMove;
		CenterOnItem = null;
	}

	/// <summary>
	/// Elements bound to an item are in _elementsDict; deactivated ones wait in _freeElements for
	/// reuse. _prefab is the optional pruned template from PreparePrefabForItems.
	/// </summary>
	private class CarouselElementsPool
	{
		private ICarouselItemFactory<T> _factory;
		private GameObject _prefab;
		private Dictionary<T, ICarouselItem<T>> _elementsDict = new Dictionary<T, ICarouselItem<T>>();
		private List<ICarouselItem<T>> _freeElements = new List<ICarouselItem<T>>();

		public CarouselElementsPool(ICarouselItemFactory<T> factory)
		{
			_factory = factory;
		}

		/// <summary>
		/// Builds one element from the last item on the prerender layer and applies every item to
		/// it, counting how often each child ends up active. Removable children that are never
		/// active are destroyed. The rest are reactivated and the hidden result replaces the
		/// previous template. Skipped while TutorialModel.InTutorialOld is set, or for null or
		/// empty input.
		/// </summary>
		public void PreparePrefabForItems(T[] items)
		{
			if (TutorialModel.InTutorialOld || items == null || !items.Any())
				return;
			// The factory is only nulled by Dispose, so this marks use after disposal.
			if (_factory == null)
				throw new Exception("Carouselhandler destroyed");
			ICarouselItem<T> newElement = _factory.CreateElementMediator(GuiManager.I.PrerenderLayer, items.Last(), null);
			Component nem = newElement as Component;
			if(nem == null)
				throw new Exception("Mediator is null");
			GameObject newElementGO = nem.gameObject;
			Dictionary<GameObject,int> children = new Dictionary<GameObject, int>();
			List<Transform> childs = newElementGO.GetComponentsInChildren<Transform>().ToList();
			childs.Remove(newElementGO.transform);
			foreach(Transform child in childs)
				children[child.gameObject] = 0;
			foreach(T item in items)
			{
				newElement.SetItem(item, true);
				foreach(Transform child in childs)
				{
					if (child == null)
						throw new Exception("Child been destroyed");
					if (Disabler.GetActive(child.gameObject))
						children[child.gameObject]++;
				}
			}
			foreach(KeyValuePair<GameObject,int> child in children)
			{
				if (child.Key != null && child.Value == 0 && Disabler.IsRemovable(child.Key))
					UnityEngine.Object.DestroyImmediate(child.Key);
			}
			newElement.Clear();
			foreach(Transform child in childs)
			{
				if (child != null)
					Disabler.SetActive(child, true);
			}
			Disabler.SetActive(newElementGO, false);
			if (_prefab != null)
				UnityEngine.Object.Destroy(_prefab);
			_prefab = newElementGO;
		}

		/// <summary>
		/// Tries the element already bound to this item first, then the oldest free element, and
		/// only then creates a new one from the template. Each result is activated, reparented,
		/// cleared and rebound, so duplicate items share one element.
		/// </summary>
		public ICarouselItem<T> GetElement(T _def, GameObject _parent = null)
		{
			ICarouselItem<T> item;
			if (_elementsDict.ContainsKey(_def))
			{
				item = _elementsDict[_def];
			}
			else if (_freeElements.Count > 0)
			{
				item = _freeElements[0];
				_freeElements.RemoveAt(0);
			}
			else
			{
				item = _factory.CreateElementMediator(_parent, _def, _prefab);
			}
			GameObject go = (item as Component).gameObject;
			Disabler.SetActive(go, true);
			go.transform.parent = _parent.transform;
			item.Clear();
			item.SetItem(_def, false);
			_elementsDict[_def] = item;
			return item;
		}

		/// <summary>
		/// An unknown item is ignored; the element is deactivated and kept for reuse, not
		/// destroyed.
		/// </summary>
		public void RetrieveElement(T def)
		{
			if (!_elementsDict.ContainsKey(def))
			{
				return;
			}
			ICarouselItem<T> item = _elementsDict[def];
			_elementsDict.Remove(def);
			_freeElements.Add(item);
			Component component = (item as Component);
			if (component != null)
			{
				Disabler.SetActive(component, false);
			}
		}

		/// <summary>
		/// Returns every bound element to the free list, then destroys all free elements. The
		/// template is kept.
		/// </summary>
		public void Clear()
		{
			List<T> allElements = _elementsDict.Keys.ToList();
			foreach (T element in allElements)
				RetrieveElement(element);
			List<ICarouselItem<T>> freeElements = new List<ICarouselItem<T>>();
			freeElements.AddRange(_freeElements);
			foreach (ICarouselItem<T> item in freeElements)
			{
				item.Clear();
				Component component = (item as Component);
				if (component != null)
				{
					GameObject go = component.gameObject;
					NGUITools.DestroyImmediate(go);
				}
			}
			_elementsDict = new Dictionary<T, ICarouselItem<T>>();
			_freeElements = new List<ICarouselItem<T>>();
		}

		/// <summary>
		/// After this the factory is null, so PreparePrefabForItems throws.
		/// </summary>
		public void Dispose()
		{
			Clear();
			_factory = null;
			if (_prefab != null)
				UnityEngine.Object.Destroy(_prefab);
		}
	}
}
