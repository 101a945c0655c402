// Stand-in for NGUI's UIScrollBar (library not available): a slider whose bar covers barSize of
// its length.
using UnityEngine;

public class UIScrollBar : UISlider
{
	[SerializeField] protected float mSize = 1f;

	public float barSize
	{
		get { return mSize; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mSize == v) return;
			mSize = v;
			ForceUpdate();
		}
	}

	public override void ForceUpdate()
	{
		// Nothing is drawn, so value and bar size are only kept.
	}
}
