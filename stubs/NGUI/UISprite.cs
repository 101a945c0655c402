// Stand-in for NGUI's UISprite (library not available): a widget showing a named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			if (mAtlas == value) return;
			mAtlas = value;
			MarkAsChanged();
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (mSpriteName == value) return;
			mSpriteName = value;
			MarkAsChanged();
		}
	}

	public bool isValid { get { return mAtlas != null && !string.IsNullOrEmpty(mSpriteName); } }

	public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } set { } }

	/// <summary>Sizes the sprite to its atlas size when the atlas knows it.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Vector2 size;
		if (mAtlas != null && mAtlas.TryGetSpriteSize(mSpriteName, out size) && (mType == Type.Simple || mType == Type.Filled))
			SetDimensions(Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
	}

	public void Invalidate() { MarkAsChanged(); }

	public void Invalidate(bool includeChildren)
	{
		MarkAsChanged();
		if (!includeChildren) return;
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i) widgets[i].MarkAsChanged();
	}

	/// <summary>Applies pending anchors; nothing is drawn.</summary>
	public void Update()
	{
		UpdateAnchors();
		hasChanged = false;
	}
}
