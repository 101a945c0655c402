// Stand-in for NGUI's UIRect (library not available): base of widgets and panels, with alpha and
// the four edge anchors (target, relative position on the target, pixel offset).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }

		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			Set(relative, absolute);
		}

		public UIRect rect { get { return target != null ? target.GetComponent<UIRect>() : null; } }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	public abstract Vector3[] worldCorners { get; }

	public GameObject cachedGameObject { get { return gameObject; } }

	public Transform cachedTransform { get { return transform; } }

	/// <summary>The nearest UIRect on a parent object.</summary>
	public UIRect parent
	{
		get
		{
			Transform t = transform.parent;
			while (t != null)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
				t = t.parent;
			}
			return null;
		}
	}

	public UIRoot root { get { return NGUITools.FindInParents<UIRoot>(gameObject); } }

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || topAnchor.target != null || bottomAnchor.target != null; }
	}

	public bool isAnchoredHorizontally { get { return leftAnchor.target != null || rightAnchor.target != null; } }

	public bool isAnchoredVertically { get { return bottomAnchor.target != null || topAnchor.target != null; } }

	/// <summary>Nothing is cached between updates, so there is nothing to reset.</summary>
	public void ResetAnchors() { }

	public void UpdateAnchors()
	{
		if (isAnchored) OnAnchor();
	}

	public void ResetAndUpdateAnchors()
	{
		ResetAnchors();
		UpdateAnchors();
	}

	/// <summary>Anchors all four edges to the target's edges, keeping the offsets; null detaches.</summary>
	public void SetAnchor(Transform t)
	{
		leftAnchor.target = t;
		rightAnchor.target = t;
		topAnchor.target = t;
		bottomAnchor.target = t;
		if (t != null)
		{
			leftAnchor.relative = 0f;
			rightAnchor.relative = 1f;
			bottomAnchor.relative = 0f;
			topAnchor.relative = 1f;
			UpdateAnchors();
		}
	}

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.Set(t, 0f, left);
		rightAnchor.Set(t, 1f, right);
		bottomAnchor.Set(t, 0f, bottom);
		topAnchor.Set(t, 1f, top);
		UpdateAnchors();
	}

	protected abstract void OnAnchor();

	/// <summary>The anchored edge's position in the space of this rect's parent.</summary>
	protected float GetAnchorSide(AnchorPoint ap, bool horizontal)
	{
		Transform space = transform.parent;
		UIRect rect = ap.rect;
		Vector3[] corners;
		if (rect != null && rect != this) corners = rect.worldCorners;
		else
		{
			Vector3 p = ap.target.position;
			corners = new Vector3[] { p, p, p, p };
		}
		float min = float.MaxValue, max = float.MinValue;
		for (int i = 0; i < 4; ++i)
		{
			Vector3 c = space != null ? space.InverseTransformPoint(corners[i]) : corners[i];
			float v = horizontal ? c.x : c.y;
			if (v < min) min = v;
			if (v > max) max = v;
		}
		return min + (max - min) * ap.relative + ap.absolute;
	}
}
