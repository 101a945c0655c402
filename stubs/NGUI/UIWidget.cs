// Stand-in for NGUI's UIWidget (library not available): a rectangle with colour, alpha, depth,
// size and pivot; corners and bounds are worked out from its transform.
using UnityEngine;

/// <summary>
/// Keeps colour, depth, size and pivot in serialized fields; each setter returns early when the
/// value is unchanged and otherwise sets hasChanged. Corners, bounds and anchored placement are all
/// derived from the pivot offset, the size and the transform.
/// </summary>
public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	UIDrawCall mDrawCall;

	public UIDrawCall drawCall
	{
		get { return mDrawCall; }
		set { mDrawCall = value; }
	}

	/// <summary>Set when a value that affects drawing changes.</summary>
	public bool hasChanged;

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor.Equals(value)) return;
			mColor = value;
			MarkAsChanged();
		}
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			if (mColor.a == value) return;
			mColor.a = value;
			MarkAsChanged();
		}
	}

	/// <summary>Alpha with the panel's alpha applied.</summary>
	public float finalAlpha
	{
		get
		{
			UIPanel p = panel;
			return p != null ? mColor.a * p.alpha : mColor.a;
		}
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth == value) return;
			mDepth = value;
			MarkAsChanged();
		}
	}

	public virtual int minWidth { get { return 2; } }

	public virtual int minHeight { get { return 2; } }

	public int width
	{
		get { return mWidth; }
		set
		{
			int w = Mathf.Max(value, minWidth);
			if (mWidth == w) return;
			mWidth = w;
			MarkAsChanged();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			int h = Mathf.Max(value, minHeight);
			if (mHeight == h) return;
			mHeight = h;
			MarkAsChanged();
		}
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			mPivot = value;
			MarkAsChanged();
		}
	}

	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

	/// <summary>
	/// In this stub the getter always gives null and any value set is dropped, whereas NGUI's
	/// widget reads the texture from its material and throws from this setter.
	/// </summary>
	public virtual Texture mainTexture { get { return null; } set { } }

	/// <summary>Corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth;
			float y0 = -po.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[]
			{
				new Vector3(x0, y0, 0f),
				new Vector3(x0, y1, 0f),
				new Vector3(x1, y1, 0f),
				new Vector3(x1, y0, 0f),
			};
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			Transform t = transform;
			for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
			return c;
		}
	}

	public Vector3 localCenter
	{
		get
		{
			Vector3[] c = localCorners;
			return (c[0] + c[2]) * 0.5f;
		}
	}

	public Vector3 worldCenter
	{
		get
		{
			Vector3[] c = worldCorners;
			return (c[0] + c[2]) * 0.5f;
		}
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public virtual void MarkAsChanged() { hasChanged = true; }

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		pos.z = Mathf.Round(pos.z);
		transform.localPosition = pos;
	}

	/// <summary>Bounds in the widget's own space.</summary>
	public Bounds CalculateBounds() { return CalculateBounds(null); }

	/// <summary>Bounds relative to the given transform (own space when null).</summary>
	public Bounds CalculateBounds(Transform relativeParent)
	{
		Vector3[] c;
		if (relativeParent == null) c = localCorners;
		else
		{
			c = worldCorners;
			for (int i = 0; i < 4; ++i) c[i] = relativeParent.InverseTransformPoint(c[i]);
		}
		Bounds b = new Bounds(c[0], Vector3.zero);
		for (int i = 1; i < 4; ++i) b.Encapsulate(c[i]);
		return b;
	}

	protected override void OnAnchor()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		Vector2 po = pivotOffset;
		float left = pos.x - po.x * mWidth;
		float bottom = pos.y - po.y * mHeight;
		float right = left + mWidth;
		float top = bottom + mHeight;

		// An edge anchored alone moves the widget; two anchored edges also size it.
		if (leftAnchor.target != null)
		{
			left = GetAnchorSide(leftAnchor, true);
			right = rightAnchor.target != null ? GetAnchorSide(rightAnchor, true) : left + mWidth;
		}
		else if (rightAnchor.target != null)
		{
			right = GetAnchorSide(rightAnchor, true);
			left = right - mWidth;
		}
		if (bottomAnchor.target != null)
		{
			bottom = GetAnchorSide(bottomAnchor, false);
			top = topAnchor.target != null ? GetAnchorSide(topAnchor, false) : bottom + mHeight;
		}
		else if (topAnchor.target != null)
		{
			top = GetAnchorSide(topAnchor, false);
			bottom = top - mHeight;
		}

		int w = Mathf.Max(Mathf.RoundToInt(right - left), minWidth);
		int h = Mathf.Max(Mathf.RoundToInt(top - bottom), minHeight);
		pos.x = left + po.x * w;
		pos.y = bottom + po.y * h;
		t.localPosition = pos;
		SetDimensions(w, h);
	}
}
