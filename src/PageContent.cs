/*
 * Records each child panel's depth at Awake, inactive panels included, and later offsets all of
 * them from a given base depth.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof (UIPanel))]
public class PageContent : MonoBehaviour
{
	#region Fields

	private Dictionary<UIPanel, int> baseDepthsMap;

	#endregion

	#region Public methods

	/// <summary>
	/// This uses the recorded depths, not the current ones, so calls do not add up: a panel
	/// recorded at 2 gets 12 for a base of 10, then 22 for 20.
	/// </summary>
	public void RecalculationDepth(int backgroundDepth)
	{
		foreach (var panelInfo in baseDepthsMap)
		{
			panelInfo.Key.depth = backgroundDepth + panelInfo.Value;
		}
	}

	#endregion

	#region Private methods

	public void Awake()
	{
		Init();
	}

	private void Init()
	{
		baseDepthsMap = new Dictionary<UIPanel, int>();
		var panels = GetComponentsInChildren<UIPanel>(true);
		foreach (var panel in panels)
		{
			baseDepthsMap.Add(panel, panel.depth);
		}
	}

	#endregion
}
