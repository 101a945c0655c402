/*
 * Turns a small set of child widgets into an endless list over a longer run of slot positions,
 * moving each child that scrolls past the panel edge to the slot at the far end.
 * SetChildrensPosition builds the slot list, a sort method places the children on the first slots,
 * and WrapContent runs on every clip move to recycle children or jump them all at once. UpdateItem
 * reports each placed child with its slot index through onInitializeItem. WrapContent rebuilds
 * childrensTransform from childrensWidget, and UpdateItem keeps that widget list in on-screen
 * order.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// This script, when attached to a UIPanel and linked with a UIGrid, will ensure that your scrolling will
/// always work regardless of how many elements you add to the panel. As you scroll, elements will be shifted
/// to either top or bottom, depending on where the scrolling is heading.
/// </summary>
[AddComponentMenu("NGUI/Interaction/OW Wrap Content")]
public class OWWrapContent : MonoBehaviour {
	/// <summary>
	/// When minIndex equals maxIndex, WrapContent moves children past either end without checking
	/// IsLastElement; otherwise it stops at the first and last slot.
	/// </summary>
	public int minIndex;
	public int maxIndex;
	/// <summary>
	/// Not read in this class; ScrollableDialogMediator passes it as the size of every item.
	/// </summary>
	public int itemSize = 100;
	/// <summary>
	/// True only during the WrapContent call made from Start, so children that stay in range are
	/// also reported once.
	/// </summary>
	bool firstTime = true;
	public delegate void OnInitializeItem (GameObject go, int wrapIndex, int realIndex);

	public OnInitializeItem onInitializeItem;

	Transform trans;
	UIPanel panel;
	UIScrollView scroll;

	List<Transform> childrensTransform = new List<Transform>();
	List<UIWidget> childrensWidget = new List<UIWidget>();
	/// <summary>
	/// One slot position per data item along the scroll axis; the list index is the real index, and
	/// GetRealIndex maps a rounded position back to it.
	/// </summary>
	List<float> childrensPosition = new List<float>();
	bool horizontal = false;

	float itemsSizeSum = 0;
	bool itemsAreDifferentSizes = false;
	
	private void OnValidate()
	{
		if(this.maxIndex < this.minIndex)
			this.maxIndex = this.minIndex;

		if(this.minIndex > this.maxIndex)
			this.maxIndex = this.minIndex;
	}

	public bool ItemsAreDifferentSizes
	{
		get { return itemsAreDifferentSizes; }
	}

	public float ItemsSizeSum
	{
		get { return itemsSizeSum; }
	}
	
	/// <summary>
	/// Ratio of the panel's clip length to the total item length, e.g. a 400 clip over 12 items of
	/// 100 gives 400/1200 ≈ 0.33; returns 1 when no scroll view is found or the sum is zero.
	/// </summary>
	public float GetBarSize()
	{
		if(!this.CacheScrollView())
			return 1;

		float itemsRealSize = this.horizontal ? this.panel.baseClipRegion.z : this.panel.baseClipRegion.w;
		float k = this.ItemsSizeSum == 0 ? 1 : itemsRealSize/this.ItemsSizeSum;

		return k;
	}
	
	/// <summary>
	/// Builds one slot per size, starting at 0. Vertical slots step down by the previous size, so
	/// sizes 100,100,100 give 0,-100,-200. Horizontal slots step by the previous size plus half the
	/// size change, so sizes 100,50 give 0,75.
	/// </summary>
	public void SetChildrensPosition(List<float> childrensSize)
	{
		if(!this.CacheScrollView())
			return;
		
		this.childrensPosition.Clear();
		
		float childPosition = 0;
		this.itemsSizeSum = 0;
		
		for(int i = 0, imax = childrensSize.Count; i < imax; i++)
		{
			if(i > 0)
			{
				float prevSize = childrensSize[i-1];
				float currSize = childrensSize[i];
				
				if (this.scroll.movement == UIScrollView.Movement.Vertical)
					childPosition -= prevSize;
				else
					childPosition += prevSize + (currSize - prevSize)/2;
			}
			
			this.childrensPosition.Add(childPosition);
			this.itemsSizeSum += childrensSize[i];
			// Raised by any non-empty list and cleared only by ResetWrap; the mediator checks it
			// so the slots are built once.
			this.itemsAreDifferentSizes = true;
		}
	}
	
	/// <summary>
	/// Forgets children, widgets and slots, so a later sort has no positions to place children on
	/// until SetChildrensPosition runs again.
	/// </summary>
	public void ResetWrap()
	{
		this.childrensTransform.Clear();
		this.childrensWidget.Clear();
		this.childrensPosition.Clear();
		this.itemsSizeSum = 0;
		this.itemsAreDifferentSizes = false;
	}

	/// <summary>
	/// The first WrapContent runs with firstTime set, so every child is reported even if none has
	/// to move.
	/// </summary>
	void Start () {
		SortBasedOnScrollMovement();
		WrapContent();
		
		if(scroll != null)
			scroll.GetComponent<UIPanel>().onClipMove = OnMove;
		
		firstTime = false;
	}

	void OnMove (UIPanel panel) {
		WrapContent();
	}

	/// <summary>
	/// Collects the direct children, orders them by their current position, and puts child i on
	/// slot i. childrensPosition must hold at least as many slots as there are children.
	/// </summary>
	[ContextMenu("Sort Based on Scroll Movement")]
	public virtual void SortBasedOnScrollMovement () {
		if(!CacheScrollView())
			return;
		
		childrensTransform.Clear();
		
		for (int i = 0; i < trans.childCount; ++i)
		{
			childrensTransform.Add(this.trans.GetChild(i));
		}

		if (horizontal) childrensTransform.Sort(UIGrid.SortHorizontal);
		else childrensTransform.Sort(UIGrid.SortVertical);

		FillChildrensWidget();
		ResetChildPositions();
	}

	/// <summary>
	/// Same as the positional sort but orders children by name, so zero-padded names such as "0003"
	/// give creation order.
	/// </summary>
	[ContextMenu("Sort Alphabetically")]
	public virtual void SortAlphabetically ()
	{
		if(!CacheScrollView())
			return;

		childrensTransform.Clear();
		
		for (int i = 0; i < trans.childCount; ++i)
		{
			childrensTransform.Add(this.trans.GetChild(i));
		}
	
		childrensTransform.Sort(UIGrid.SortByName);
		
		FillChildrensWidget();
		ResetChildPositions();
	}
	
	public void FillChildrensWidget()
	{
		this.childrensWidget.Clear();
		
		foreach(Transform child in this.childrensTransform)
		{
			this.childrensWidget.Add(child.GetComponent<UIWidget>());
		}
	}

	/// <summary>
	/// Returns false when the parent panel has no scroll view or the scroll view moves on both
	/// axes; otherwise it records which axis to wrap on.
	/// </summary>
	bool CacheScrollView ()
	{
		this.trans = this.transform;
		this.panel = NGUITools.FindInParents<UIPanel>(this.gameObject);
		this.scroll = this.panel.GetComponent<UIScrollView>();

		if (this.scroll == null) return false;
		
		if (this.scroll.movement == UIScrollView.Movement.Horizontal)
			this.horizontal = true;
		else if (this.scroll.movement == UIScrollView.Movement.Vertical)
			this.horizontal = false;
		else return false;
		
		return true;
	}

	void ResetChildPositions()
	{
		for (int i = 0, imax = this.childrensTransform.Count; i < imax; ++i)
		{
			var t = this.childrensTransform[i];
			t.localPosition = horizontal ? new Vector3(this.childrensPosition[i], 0f, 0f) : new Vector3(0f, this.childrensPosition[i], 0f);

			UpdateItem(t, i);
		}
	}

	/// <summary>
	/// Measures each child's distance from the panel centre in local space. A child more than half
	/// the total child length away is moved by one full set of children, and a far larger gap
	/// triggers a jump of the whole set.
	/// </summary>
	void WrapContent ()
	{
		// Half the summed child lengths, e.g. 12 widgets of height 100 give 600.
		float halfSize = ((horizontal) ? childrensWidget.Aggregate(0f, (current, widget) => current + (widget.width)) : childrensWidget.Aggregate(0f, (current, widget) => current + (widget.height))) * .5f;
		// The widget list is kept in on-screen order by UpdateItem, so transform i is the i-th
		// visible child.
		childrensTransform.Clear();
		foreach (var widget in childrensWidget)
		{
			childrensTransform.Add(widget.cachedTransform);
		}

		Vector3[] corners = panel.worldCorners;
		
		// Panel corners are turned into this object's local space so distances compare with child
		// localPositions; corners 0 and 2 are diagonal, giving the centre.
		for (int j = 0; j < 4; ++j)
		{
			Vector3 w = corners[j];
			w = trans.InverseTransformPoint(w);
			corners[j] = w;
		}
		
		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
		
		bool needIncrement = true;

		if (horizontal) {
			for (int i = 0, imax = childrensTransform.Count; i < imax; ++i)
			{
				Transform t = childrensTransform[i];
				float distance = t.localPosition.x - center.x;
			
				// The leading child lies more than 1.5 half-lengths behind, as after a scrollbar
				// drag, so the whole set is re-placed around the visible edge instead of stepping
				// one child at a time.
				if (i == 0 && distance < -halfSize*1.5f && !IsLastElement(false))
				{
					WrapAfterScrollBar(corners, true);
					return;
				}

				if (distance < -halfSize)
				{
					if (minIndex == maxIndex || !IsLastElement(false)) {
						// Moves the child forward by the number of children, e.g. with 12 children
						// the one on slot 3 goes to slot 15.
						t.localPosition = new Vector3(childrensPosition[GetRealIndex(t.localPosition.x) + childrensWidget.Count], t.localPosition.y);
						UpdateItem(t, i);
					}
					else {
						// A child already sits on the last slot, so nothing moves and the scroll
						// view is told to stay within the panel.
						needIncrement = false;
					}
				}
				else if (firstTime) {
					UpdateItem(t, i);
				}
			}
			
			// Mirrors the forward pass from the trailing child, moving children back by the number
			// of children.
			for (int i = childrensTransform.Count - 1; i >= 0; i--)
			{
				Transform t = childrensTransform[i];
				float distance = t.localPosition.x - center.x;
				
				if (i == childrensTransform.Count - 1 && distance > halfSize*1.5f && !IsLastElement(true))
				{
					WrapAfterScrollBar(corners, false);
					return;
				}
					
				if (distance > halfSize)
				{
					if (minIndex == maxIndex || !IsLastElement(true)) {
						t.localPosition = new Vector3(childrensPosition[GetRealIndex(t.localPosition.x) - childrensWidget.Count], t.localPosition.y);
						UpdateItem(t, i);
					}
					else {
						needIncrement = false;
					}
				}
				else if (firstTime) {
					UpdateItem(t, i);
				}
			}
		}
		else {
			// Vertical slots run downward, so the distance signs are reversed against the
			// horizontal case.
			for (int i = 0, imax = childrensTransform.Count; i < imax; ++i)
			{
				Transform t = childrensTransform[i];
				float distance = t.localPosition.y - center.y;
				
				if (i == 0 && distance > halfSize*1.5f && !IsLastElement(false))
				{
					WrapAfterScrollBar(corners, true);
					return;
				}
					
				if (distance > halfSize)
				{
					if (minIndex == maxIndex || !IsLastElement(false)) {
						t.localPosition = new Vector3(t.localPosition.x, childrensPosition[GetRealIndex(t.localPosition.y) + childrensWidget.Count]);
						UpdateItem(t, i);
					}
					else {
						needIncrement = false;
					}
				}
				else if (firstTime) {
					UpdateItem(t, i);
				}
			}
			
			for (int i = childrensTransform.Count - 1; i >= 0; i--)
			{
				Transform t = childrensTransform[i];
				float distance = t.localPosition.y - center.y;
				
				if (i == childrensTransform.Count - 1 && distance < -halfSize*1.5f && !IsLastElement(true))
				{
					WrapAfterScrollBar(corners, false);
					return;
				}
					
				if (distance < -halfSize)
				{
					if (minIndex == maxIndex || !IsLastElement(true)) {
						t.localPosition = new Vector3(t.localPosition.x, childrensPosition[GetRealIndex(t.localPosition.y) - childrensWidget.Count]);
						UpdateItem(t, i);
					}
					else {
						needIncrement = false;
					}
				}
				else if (firstTime) {
					UpdateItem(t, i);
				}
			}
		}

		// Scrolling is held inside the panel only when an end slot stopped a move in this pass.
		scroll.restrictWithinPanel = !needIncrement;
	}

	/// <summary>
	/// Places all children on consecutive slots next to the visible edge. With first set it fills
	/// forward from the slot before the first one beyond the leading corner; otherwise it fills
	/// backward from the slot after the last one before the trailing corner.
	/// </summary>
	void WrapAfterScrollBar(Vector3[] corners, bool first){
		int nNew = 0;

		if (first)
		{
			for (int n = 0; n < childrensPosition.Count; n++) {
				// Slots 0..1900 every 100 with the leading edge at 850: slot 9 is the first beyond
				// it, so filling starts at slot 8. If no slot passes the edge, filling starts at
				// 0.
				if (horizontal ? childrensPosition [n] > corners [0].x : childrensPosition [n] < corners [2].y) {
					nNew = n - 1;
					break;
				}
			}
			
			// Keeps the run inside the list: with 20 slots and 12 children, a start of 15 is
			// pulled back to 8.
			if(childrensPosition.Count < nNew + childrensTransform.Count)
				nNew = childrensPosition.Count - childrensTransform.Count;
			
			for (int i = 0, imax = childrensTransform.Count; i < imax; ++i) {
				Transform t = childrensTransform[i];
				t.localPosition = horizontal ? new Vector3(childrensPosition[nNew], 0f) : new Vector3(0f, childrensPosition[nNew]);
				UpdateItem(t, i);
				nNew ++;
			}
		}
		else {
			for (int n = childrensPosition.Count - 1; n >= 0; n--) {
				if (horizontal ? childrensPosition [n] < corners [2].x : childrensPosition [n] > corners [0].y) {
					nNew = n + 1;
					break;
				}
			}
			
			// Keeps the backward fill from going below slot 0 by starting no lower than the number
			// of children minus one.
			if (nNew - childrensTransform.Count - 1 < 0) {
				nNew = childrensTransform.Count - 1;
			}
			
			for (int i = childrensTransform.Count - 1; i >= 0; --i) {
				Transform t = childrensTransform[i];
				t.localPosition = horizontal ? new Vector3(childrensPosition[nNew], 0f) : new Vector3(0f, childrensPosition[nNew]);
				UpdateItem(t, i);
				nNew --;
			}
		}
	}

	/// <summary>
	/// Children are reported only when a callback is set; the real index comes from matching the
	/// child's rounded position against the slots.
	/// </summary>
	void UpdateItem (Transform item, int index)
	{
		if (onInitializeItem != null) {
			int realIndex = scroll.movement == UIScrollView.Movement.Vertical ? GetRealIndex (item.localPosition.y) : GetRealIndex (item.localPosition.x);

			if (scroll.movement == UIScrollView.Movement.Vertical) {
				childrensWidget.Sort (delegate(UIWidget a, UIWidget b) {
					return b.cachedTransform.localPosition.y.CompareTo (a.cachedTransform.localPosition.y);
				});
			} else {
				// The parameters are named in reverse, so this orders widgets by ascending x,
				// while the vertical case orders by descending y.
				childrensWidget.Sort (delegate(UIWidget b, UIWidget a) {
					return b.cachedTransform.localPosition.x.CompareTo (a.cachedTransform.localPosition.x);
				});
			}
			
			onInitializeItem (item.gameObject, index, realIndex);
		} 
	}

	/// <summary>
	/// Linear scan that keeps the last slot whose rounded position equals pos; a position matching
	/// no slot yields 0.
	/// </summary>
	int GetRealIndex(float pos){
		int realIndex = 0;

		for (int n = 0; n < childrensPosition.Count; n++) {
			if(Mathf.RoundToInt(pos) == Mathf.RoundToInt(childrensPosition[n])){
				realIndex = n;
			}
		}

		return realIndex;
	}

	/// <summary>
	/// With first set, true when any child sits exactly at the origin, the first slot; otherwise
	/// true when any child's rounded axis position equals the last slot.
	/// </summary>
	bool IsLastElement(bool first){
		for (int n = 0; n < childrensTransform.Count; n++) {
			if(first && childrensTransform[n].localPosition == Vector3.zero)
				return true;

			if(!first){
				if(scroll.movement == UIScrollView.Movement.Vertical)
				{
					if(Mathf.RoundToInt(childrensTransform[n].localPosition.y) == Mathf.RoundToInt(childrensPosition[childrensPosition.Count - 1]))
						return true;
				}
				else
				{
					if(Mathf.RoundToInt(childrensTransform[n].localPosition.x) == Mathf.RoundToInt(childrensPosition[childrensPosition.Count - 1]))
						return true;
				}
			}
		}

		return false;
	}
}
