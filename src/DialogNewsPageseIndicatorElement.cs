using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Row of page dots under a paged list (news, event items): one dot a page, the current one lit.
/// </summary>
public class DialogNewsPageseIndicatorElement : MonoBehaviour
{
	[SerializeField]
	private UIGrid mGrid;

	[SerializeField]
	private GameObject mDotPrefab;

	[SerializeField]
	private string mActiveSpriteName;

	[SerializeField]
	private string mInactiveSpriteName;

	private readonly List<UISprite> mDots = new List<UISprite>();

	public void Init(int count, int page)
	{
		foreach (var dot in mDots)
		{
			if (dot != null)
			{
				NGUITools.Destroy(dot.gameObject);
			}
		}
		mDots.Clear();
		GameObject parent = mGrid != null ? mGrid.gameObject : gameObject;
		// A single page needs no indicator.
		for (int i = 0; count > 1 && i < count; i++)
		{
			var go = NGUITools.AddChild(parent, mDotPrefab);
			var sprite = go.GetComponent<UISprite>() ?? go.AddComponent<UISprite>();
			mDots.Add(sprite);
		}
		if (mGrid != null)
		{
			mGrid.Reposition();
		}
		SetPage(page);
	}

	public void SetPage(int page)
	{
		for (int i = 0; i < mDots.Count; i++)
		{
			mDots[i].spriteName = i == page ? mActiveSpriteName : mInactiveSpriteName;
		}
	}
}
