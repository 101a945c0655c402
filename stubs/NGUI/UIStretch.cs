// Stand-in for NGUI's UIStretch (library not available): sizes its widget to the container widget,
// or to the screen when there is none, times relativeSize, less borderPadding on each side.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
		BasedOnHeight,
		FillKeepingRatio,
		FitInternalKeepingRatio,
	}

	/// <summary>
	/// uiCamera is kept but never read, so the size always comes from
	/// NGUITools.GetContainerCorners. NGUI's UIStretch uses this camera to measure the screen when
	/// no container is set.
	/// </summary>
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

	public Style style = Style.None;
	public bool runOnlyOnce = false;
	public Vector2 relativeSize = Vector2.one;
	public Vector2 initialSize = Vector2.one;
	public Vector2 borderPadding = Vector2.zero;

	void Update()
	{
		if (style == Style.None) return;
		UIWidget widget = GetComponent<UIWidget>();
		Vector3[] corners = NGUITools.GetContainerCorners(container, gameObject);
		Transform parent = transform.parent;
		Vector3 a = parent != null ? parent.InverseTransformPoint(corners[0]) : corners[0];
		Vector3 b = parent != null ? parent.InverseTransformPoint(corners[2]) : corners[2];
		float w = Mathf.Abs(b.x - a.x) * relativeSize.x - borderPadding.x * 2f;
		float h = Mathf.Abs(b.y - a.y) * relativeSize.y - borderPadding.y * 2f;

		float curW = widget != null ? widget.width : transform.localScale.x;
		float curH = widget != null ? widget.height : transform.localScale.y;
		float newW = curW, newH = curH;
		switch (style)
		{
			case Style.Horizontal: newW = w; break;
			case Style.Vertical: newH = h; break;
			case Style.Both: newW = w; newH = h; break;
			case Style.BasedOnHeight: newW = relativeSize.x * h; newH = h; break;
			case Style.FillKeepingRatio:
			case Style.FitInternalKeepingRatio:
			{
				float ratio = initialSize.y != 0f ? initialSize.x / initialSize.y : 1f;
				bool fitWidth = (w / ratio > h) == (style == Style.FillKeepingRatio);
				if (fitWidth) { newW = w; newH = w / ratio; }
				else { newH = h; newW = h * ratio; }
				break;
			}
		}

		if (widget != null) widget.SetDimensions(Mathf.RoundToInt(newW), Mathf.RoundToInt(newH));
		else transform.localScale = new Vector3(newW, newH, transform.localScale.z);
		if (runOnlyOnce) enabled = false;
	}
}
