// Stand-in for NGUI's UILabel (library not available): a widget holding text and its look (font,
// size, effect, gradient, overflow); a label that resizes takes the printed size of its text.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[SerializeField] Font mTrueTypeFont;
	/// <summary>
	/// mFont has no SerializeField attribute, so Unity does not save a bitmap font set on this
	/// label with the object, unlike NGUI's UILabel.
	/// </summary>
	UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] bool mApplyGradient = false;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText == value) return;
			mText = value;
			MarkAsChanged();
			ProcessText();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			value = Mathf.Clamp(value, 0, 256);
			if (mFontSize == value) return;
			mFontSize = value;
			MarkAsChanged();
			ProcessText();
		}
	}

	public int defaultFontSize { get { return mFont != null ? mFont.defaultSize : mFontSize; } }

	public Font trueTypeFont
	{
		get { return mTrueTypeFont != null ? mTrueTypeFont : (mFont != null ? mFont.dynamicFont : null); }
		set
		{
			if (mTrueTypeFont == value) return;
			mTrueTypeFont = value;
			if (value != null) mFont = null;
			MarkAsChanged();
		}
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set
		{
			if (mFont == value) return;
			mFont = value;
			if (value != null) mTrueTypeFont = null;
			MarkAsChanged();
		}
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set
		{
			if (mEffectStyle == value) return;
			mEffectStyle = value;
			MarkAsChanged();
		}
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set
		{
			if (mEffectColor.Equals(value)) return;
			mEffectColor = value;
			MarkAsChanged();
		}
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set
		{
			mEffectDistance = value;
			MarkAsChanged();
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			if (mOverflow == value) return;
			mOverflow = value;
			MarkAsChanged();
			ProcessText();
		}
	}

	public bool applyGradient
	{
		get { return mApplyGradient; }
		set
		{
			mApplyGradient = value;
			MarkAsChanged();
		}
	}

	public Color gradientTop
	{
		get { return mGradientTop; }
		set
		{
			mGradientTop = value;
			MarkAsChanged();
		}
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set
		{
			mGradientBottom = value;
			MarkAsChanged();
		}
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set
		{
			mSpacingX = value;
			MarkAsChanged();
		}
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set
		{
			mSpacingY = value;
			MarkAsChanged();
		}
	}

	/// <summary>Size of the text as it would be printed within the label's width.</summary>
	public Vector2 printedSize
	{
		get
		{
			UpdateNGUIText(mOverflow == Overflow.ResizeFreely ? 1000000 : width);
			return NGUIText.CalculatePrintedSize(mText);
		}
	}

	/// <summary>Puts this label's settings into NGUIText.</summary>
	public void UpdateNGUIText() { UpdateNGUIText(width); }

	void UpdateNGUIText(int regionWidth)
	{
		NGUIText.bitmapFont = mFont;
		NGUIText.dynamicFont = trueTypeFont;
		NGUIText.fontSize = mFontSize;
		NGUIText.fontScale = 1f;
		NGUIText.spacingX = mSpacingX;
		NGUIText.spacingY = mSpacingY;
		NGUIText.rectWidth = regionWidth;
		NGUIText.regionWidth = regionWidth;
		NGUIText.rectHeight = 1000000;
		NGUIText.regionHeight = 1000000;
	}

	/// <summary>Resizes the label to its text when its overflow says so.</summary>
	public void ProcessText()
	{
		// Only the two resize modes act here. With ShrinkContent or ClampContent the text keeps
		// its size, whereas NGUI's UILabel shrinks or cuts the text to fit the widget.
		if (mOverflow == Overflow.ResizeFreely)
		{
			Vector2 size = printedSize;
			SetDimensions(Mathf.CeilToInt(size.x), Mathf.CeilToInt(size.y));
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			Vector2 size = printedSize;
			height = Mathf.CeilToInt(size.y);
		}
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Overflow keep = mOverflow;
		mOverflow = Overflow.ResizeFreely;
		ProcessText();
		mOverflow = keep;
	}
}
