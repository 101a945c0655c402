// Stand-in for NGUI's UIPanel (library not available): groups the widgets below it; keeps alpha,
// depth and the clip region (base region moved by the clip offset).
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	public static List<UIPanel> list = new List<UIPanel>();

	public OnClippingMoved onClipMove;

	public bool widgetsAreStatic = false;

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	public bool hasClipping { get { return mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask; } }

	/// <summary>Clip centre (x, y) and size (z, w) before the clip offset.</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set
		{
			if (mClipRange.Equals(value)) return;
			mClipRange = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset.Equals(value)) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	/// <summary>Clip region with the offset applied; without clipping, the screen.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
			{
				Vector2 size = GetViewSize();
				return new Vector4(0f, 0f, size.x, size.y);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z;
			float y0 = cr.y - 0.5f * cr.w;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(x0, y0, 0f)),
				t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}

	/// <summary>Size of the visible area: the clip region, or the screen without clipping.</summary>
	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		return new Vector2(Screen.width, Screen.height);
	}

	/// <summary>Sets the clip region: centre (x, y) and size, rounded to even pixels.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		int w = Mathf.Max(2, (Mathf.FloorToInt(width + 0.5f) >> 1) << 1);
		int h = Mathf.Max(2, (Mathf.FloorToInt(height + 0.5f) >> 1) << 1);
		baseClipRegion = new Vector4(Mathf.Floor(x + 0.5f), Mathf.Floor(y + 0.5f), w, h);
		if (isAnchored) UpdateAnchors();
	}

	/// <summary>Marks every widget below as changed.</summary>
	public void Refresh()
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i) widgets[i].MarkAsChanged();
	}

	void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	void OnDisable() { list.Remove(this); }

	/// <summary>Applies anchors of the panel and its widgets.</summary>
	public void Update()
	{
		UpdateAnchors();
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i) widgets[i].UpdateAnchors();
	}

	protected override void OnAnchor()
	{
		Vector4 cr = mClipRange;
		float left = cr.x - 0.5f * cr.z;
		float right = left + cr.z;
		float bottom = cr.y - 0.5f * cr.w;
		float top = bottom + cr.w;
		Vector3 pos = transform.localPosition;
		if (leftAnchor.target != null) left = GetAnchorSide(leftAnchor, true) - pos.x;
		if (rightAnchor.target != null) right = GetAnchorSide(rightAnchor, true) - pos.x;
		if (bottomAnchor.target != null) bottom = GetAnchorSide(bottomAnchor, false) - pos.y;
		if (topAnchor.target != null) top = GetAnchorSide(topAnchor, false) - pos.y;
		baseClipRegion = new Vector4((left + right) * 0.5f, (bottom + top) * 0.5f, right - left, top - bottom);
	}
}
