// Stand-in for NGUI's UIWidgetContainer (library not available): marker base of scripts that hold widgets.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
