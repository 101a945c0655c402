// Stand-in for NGUI's UIFont (library not available): a bitmap font; only its default size is kept.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public int defaultSize = 16;

	public Font dynamicFont;
}
