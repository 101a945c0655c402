// Stand-in for NGUI's UIBasicSprite (library not available): the shared part of sprites and
// textures (draw type, flip, fill amount).
using UnityEngine;

/// <summary>
/// This stub only stores the draw type, flip and fill settings; unlike NGUI, it builds no sprite
/// geometry from them.
/// </summary>
public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
		Advanced,
	}

	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360,
	}

	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected bool mInvert = false;
	[SerializeField] protected Flip mFlip = Flip.Nothing;

	public virtual Type type
	{
		get { return mType; }
		set
		{
			if (mType == value) return;
			mType = value;
			MarkAsChanged();
		}
	}

	public Flip flip
	{
		get { return mFlip; }
		set
		{
			if (mFlip == value) return;
			mFlip = value;
			MarkAsChanged();
		}
	}

	public FillDirection fillDirection
	{
		get { return mFillDirection; }
		set
		{
			if (mFillDirection == value) return;
			mFillDirection = value;
			MarkAsChanged();
		}
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mFillAmount == v) return;
			mFillAmount = v;
			MarkAsChanged();
		}
	}

	public bool invert
	{
		get { return mInvert; }
		set
		{
			if (mInvert == value) return;
			mInvert = value;
			MarkAsChanged();
		}
	}
}
