/*
 * Places a PageContent under the content pivot with a neutral local transform, then lifts its
 * panels above the depth of the page's root panel.
 */
using UnityEngine;

public class PageMediator : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private UIPanel pageRootPanel;

	[SerializeField]
	private Transform contentPivot;

	#endregion
	#region Public methods

	public void SetContent(PageContent content)
	{
		SetPivot(content.gameObject, contentPivot);
		content.RecalculationDepth(pageRootPanel.depth);
	}

	private void SetPivot(GameObject obj, Transform pivot)
	{
		var t = obj.transform;
		t.parent = pivot;
		t.localRotation = Quaternion.identity;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
	}

	#endregion
}
