// Stand-in for NGUI's UIDragScrollView (library not available): passes press, drag and scroll
// messages of its object on to the scroll view it belongs to.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	UIScrollView mScrollView;

	public UIScrollView scrollView
	{
		get { return mScrollView; }
		set { mScrollView = value; }
	}

	UIScrollView Find()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		return scrollView;
	}

	void OnPress(bool pressed)
	{
		UIScrollView sv = Find();
		if (sv != null && enabled) sv.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		UIScrollView sv = Find();
		if (sv != null && enabled) sv.Drag(delta);
	}

	void OnScroll(float delta)
	{
		UIScrollView sv = Find();
		if (sv != null && enabled) sv.Scroll(delta);
	}
}
