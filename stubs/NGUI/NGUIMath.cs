// Stand-in for NGUI's NGUIMath (library not available): pivot offsets and the bounds of the widgets
// under a transform.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>Where the pivot lies in the rectangle: (0,0) bottom-left to (1,1) top-right.</summary>
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans, false, true); }

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive) { return CalculateRelativeWidgetBounds(trans, trans, considerInactive, true); }

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false, true); }

	/// <summary>Bounds of the widgets of content (and its children) in relativeTo's space; zero size when there are none.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren)
	{
		if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool found = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		UIWidget[] widgets = considerChildren ? content.GetComponentsInChildren<UIWidget>(considerInactive) : content.GetComponents<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (!considerInactive && (!w.enabled || !w.gameObject.activeInHierarchy)) continue;
			Vector3[] corners = w.worldCorners;
			for (int j = 0; j < 4; ++j)
			{
				Vector3 v = relativeTo.InverseTransformPoint(corners[j]);
				if (!found)
				{
					min = v;
					max = v;
					found = true;
				}
				else
				{
					min = Vector3.Min(min, v);
					max = Vector3.Max(max, v);
				}
			}
		}
		if (!found) return new Bounds(Vector3.zero, Vector3.zero);
		return new Bounds((min + max) * 0.5f, max - min);
	}

	/// <summary>Bounds of the widgets under the transform, in world space.</summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool found = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (!w.enabled) continue;
			Vector3[] corners = w.worldCorners;
			for (int j = 0; j < 4; ++j)
			{
				if (!found)
				{
					min = corners[j];
					max = corners[j];
					found = true;
				}
				else
				{
					min = Vector3.Min(min, corners[j]);
					max = Vector3.Max(max, corners[j]);
				}
			}
		}
		if (!found) return new Bounds(trans.position, Vector3.zero);
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
