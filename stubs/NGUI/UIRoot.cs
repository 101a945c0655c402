// Stand-in for NGUI's UIRoot (library not available): the top object of an NGUI hierarchy.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public int manualHeight = 720;

	void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	void OnDisable() { list.Remove(this); }
}
