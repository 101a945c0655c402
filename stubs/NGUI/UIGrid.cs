// Stand-in for NGUI's UIGrid (library not available): places the children of its object in cells
// of cellWidth x cellHeight, maxPerLine to a line, in child order or sorted as asked.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Arrangement
	{
		Horizontal,
		Vertical,
		CellSnap,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly = false;
	public bool hideInactive = false;
	public bool keepWithinPanel = false;

	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	[NonSerialized] bool mReposition = false;
	[NonSerialized] bool mInitDone = false;

	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

	public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }

	public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

	/// <summary>The children that take a cell (active ones only when hideInactive), sorted as asked.</summary>
	public List<Transform> GetChildList()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || (t != null && t.gameObject.activeSelf)) list.Add(t);
		}
		if (sorting != Sorting.None && arrangement != Arrangement.CellSnap)
		{
			if (sorting == Sorting.Alphabetic) StableSort(list, SortByName);
			else if (sorting == Sorting.Horizontal) StableSort(list, SortHorizontal);
			else if (sorting == Sorting.Vertical) StableSort(list, SortVertical);
			else if (onCustomSort != null) StableSort(list, onCustomSort);
		}
		return list;
	}

	static void StableSort(List<Transform> list, Comparison<Transform> comparison)
	{
		// Equal keys keep their child order here. NGUI's UIGrid sorts with List.Sort, which does
		// not keep ties in order.
		Transform[] sorted = new Transform[list.Count];
		list.CopyTo(sorted);
		int[] order = new int[sorted.Length];
		for (int i = 0; i < order.Length; ++i) order[i] = i;
		Array.Sort(order, (x, y) =>
		{
			int c = comparison(sorted[x], sorted[y]);
			return c != 0 ? c : x.CompareTo(y);
		});
		for (int i = 0; i < order.Length; ++i) list[i] = sorted[order[i]];
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	public int GetIndex(Transform trans) { return GetChildList().IndexOf(trans); }

	public void AddChild(Transform trans) { AddChild(trans, true); }

	public void AddChild(Transform trans, bool sort)
	{
		if (trans == null) return;
		trans.parent = transform;
		ResetPosition(GetChildList());
	}

	/// <summary>Takes the child out of the cell order (it stays under the grid) and closes the gap.</summary>
	public bool RemoveChild(Transform t)
	{
		List<Transform> list = GetChildList();
		if (!list.Remove(t)) return false;
		ResetPosition(list);
		return true;
	}

	protected virtual void Start()
	{
		if (!mInitDone)
		{
			mInitDone = true;
			Reposition();
		}
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
	}

	public virtual void Reposition()
	{
		mInitDone = true;
		mReposition = false;
		ResetPosition(GetChildList());
		if (onReposition != null) onReposition();
	}

	protected void ResetPosition(List<Transform> list)
	{
		mReposition = false;
		int x = 0;
		int y = 0;
		int maxX = 0;
		int maxY = 0;

		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			Vector3 pos = t.localPosition;
			float depth = pos.z;

			if (arrangement == Arrangement.CellSnap)
			{
				if (cellWidth > 0) pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth;
				if (cellHeight > 0) pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight;
			}
			else if (arrangement == Arrangement.Horizontal) pos = new Vector3(cellWidth * x, -cellHeight * y, depth);
			else pos = new Vector3(cellWidth * y, -cellHeight * x, depth);
			// Children are placed at once. animateSmoothly and keepWithinPanel are never read in
			// this stub, while NGUI's UIGrid springs children into place and keeps the grid within
			// its panel when these are set.
			t.localPosition = pos;

			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		if (pivot == UIWidget.Pivot.TopLeft || arrangement == Arrangement.CellSnap) return;

		// Shift everything so the pivot of the whole block sits at the grid's origin.
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		float fx, fy;
		if (arrangement == Arrangement.Horizontal)
		{
			fx = maxX * cellWidth * po.x;
			fy = -maxY * cellHeight * (1f - po.y);
		}
		else
		{
			fx = maxY * cellWidth * po.x;
			fy = -maxX * cellHeight * (1f - po.y);
		}
		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			Vector3 pos = t.localPosition;
			pos.x -= fx;
			pos.y -= fy;
			t.localPosition = pos;
		}
	}
}
