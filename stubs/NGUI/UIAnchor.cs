// Stand-in for NGUI's UIAnchor (library not available): puts its object on a side of the container
// widget, or of the screen when there is none, plus a pixel offset.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	Camera mUICamera;
	GameObject mContainer;

	public Camera uiCamera
	{
		get { return mUICamera; }
		set { mUICamera = value; }
	}

	public GameObject container
	{
		get { return mContainer; }
		set { mContainer = value; }
	}

	public Side side = Side.Center;
	public bool runOnlyOnce = false;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;

	void Update()
	{
		Vector3[] corners = NGUITools.GetContainerCorners(container, gameObject);
		// corners: bottom-left, top-left, top-right, bottom-right
		Vector3 min = corners[0];
		Vector3 max = corners[2];
		float fx = 0.5f, fy = 0.5f;
		switch (side)
		{
			case Side.BottomLeft: fx = 0f; fy = 0f; break;
			case Side.Left: fx = 0f; break;
			case Side.TopLeft: fx = 0f; fy = 1f; break;
			case Side.Top: fy = 1f; break;
			case Side.TopRight: fx = 1f; fy = 1f; break;
			case Side.Right: fx = 1f; break;
			case Side.BottomRight: fx = 1f; fy = 0f; break;
			case Side.Bottom: fy = 0f; break;
		}
		Vector3 world = new Vector3(min.x + (max.x - min.x) * (fx + relativeOffset.x), min.y + (max.y - min.y) * (fy + relativeOffset.y), transform.position.z);
		Transform parent = transform.parent;
		Vector3 local = parent != null ? parent.InverseTransformPoint(world) : world;
		local.x += pixelOffset.x;
		local.y += pixelOffset.y;
		local.z = transform.localPosition.z;
		transform.localPosition = local;
		if (runOnlyOnce) enabled = false;
	}
}
