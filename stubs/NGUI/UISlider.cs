// Stand-in for NGUI's UISlider (library not available): a progress bar the user can drag.
using UnityEngine;

public class UISlider : UIProgressBar
{
	void OnDragEnd() { NotifyDragFinished(); }
}
