/*
 * Lays out the object's children in centered rows of fixed-size cells, also in the editor, when
 * repositionNow is set or Reposition is called. Inactive children are skipped by default. Up to
 * oneRowElements children share one row; more are split into rows of ceil(count / numRows).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class EssenceLayout : MonoBehaviour {
	public bool repositionNow = false;

	public int oneRowElements = 3;
	public int numRows = 2;

	public bool hideInactive = true;
	
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Update()
	{
		if (repositionNow)
		{
			// Reset before repositioning so each request triggers exactly one layout pass.
			repositionNow = false;
			Reposition();
		}
	}
		
	public void Reposition()
	{
		var rows = CalculateRows();
		float yPos = 0;
		foreach (var list in rows) {
			var width = list.Count * cellWidth;
			// Rows are centered on x = 0: with 3 children and cellWidth 200, the x positions are
			// -300, -100 and 100.
			float xPos = -width/2f;
			foreach (var child in list) {
				child.localPosition = new Vector3(xPos, yPos);
				xPos += cellWidth;
			}
			// Each further row goes one cellHeight lower, so rows stack downward from y = 0.
			yPos -= cellHeight;
		}
	}

	List<List<Transform>> CalculateRows()
	{
		var t = GetComponent<Transform>();
		
		List<List<Transform>> elementRows = new List<List<Transform>>();
		List<Transform> currentList = new List<Transform>();
		for (int i = 0; i < t.childCount; i++)
		{
			var ch = t.GetChild(i);
			if(hideInactive && !NGUITools.GetActive(ch.gameObject))
				continue;
			currentList.Add(ch);
		}
		
		if (currentList.Count<=oneRowElements) {
			elementRows.Add (currentList);
		} else {
			// Example: 7 children with numRows 2 give 4 per row, so rows of 4 and 3.
			int numInOneRow = (int) Math.Ceiling((float)currentList.Count/numRows);
			var rowList = new List<Transform>();
			elementRows.Add(rowList);
			foreach (var child in currentList) {
				if(rowList.Count >= numInOneRow){
					rowList = new List<Transform>();
					elementRows.Add(rowList);
				}
				rowList.Add(child);
			}
		}
		return elementRows;
	}
}
