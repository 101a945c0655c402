// Stand-in for NGUI's UITexture (library not available): a widget showing a whole texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Shader mShader;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture
	{
		get
		{
			if (mTexture != null) return mTexture;
			return mMat != null ? mMat.mainTexture : null;
		}
		set
		{
			if (mTexture == value) return;
			mTexture = value;
			MarkAsChanged();
		}
	}

	public Material material
	{
		get { return mMat; }
		set
		{
			if (mMat == value) return;
			mMat = value;
			MarkAsChanged();
		}
	}

	public Shader shader
	{
		get { return mShader; }
		set
		{
			if (mShader == value) return;
			mShader = value;
			MarkAsChanged();
		}
	}

	public Rect uvRect
	{
		get { return mRect; }
		set
		{
			if (mRect.Equals(value)) return;
			mRect = value;
			MarkAsChanged();
		}
	}

	/// <summary>Sizes the widget to the texture's pixels (times the shown part of it).</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex == null || (mType != Type.Simple && mType != Type.Filled)) return;
		int w = Mathf.RoundToInt(tex.width * mRect.width);
		int h = Mathf.RoundToInt(tex.height * mRect.height);
		if ((w & 1) == 1) ++w;
		if ((h & 1) == 1) ++h;
		SetDimensions(w, h);
	}
}
