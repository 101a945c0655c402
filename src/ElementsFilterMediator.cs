using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Row of element toggles (an "all" toggle first, then one per element of the table) that
/// filters a list. SelectedElement is the chosen element's bit mask, 0 for all; onChange fires
/// when the choice changes.
/// </summary>
public class ElementsFilterMediator : MonoBehaviour
{
	[SerializeField]
	private UIGrid mGrid;

	[SerializeField]
	private ElementsFilterButtonMediator mButtonPrefab;

	[SerializeField]
	private string mAllIcon;

	[SerializeField]
	private ElementIconType mIconType = ElementIconType.SelectorIcon;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private readonly List<ElementsFilterButtonMediator> mButtons = new List<ElementsFilterButtonMediator>();
	private readonly List<int> mMasks = new List<int>();
	private static int sNextGroup = 100;
	private int mGroup;
	private bool mIniting;

	public int SelectedElement { get; private set; }

	/// <summary>
	/// Builds the toggles once and selects the given element (0 for all).
	/// </summary>
	public void Init(ElementsTableDefinition elementsTable, int selectedElement = 0)
	{
		mIniting = true;
		if (mButtons.Count == 0)
		{
			mGroup = sNextGroup++;
			AddButton(0, mAllIcon, null);
			foreach (var element in elementsTable.Elements)
			{
				if (element.isEggsFilter)
				{
					continue;
				}
				AddButton(element.BitMask, element.GetIconByType(mIconType), element.Name);
			}
			if (mGrid != null)
			{
				mGrid.Reposition();
			}
		}
		int index = mMasks.IndexOf(selectedElement);
		if (index < 0)
		{
			index = 0;
		}
		SelectedElement = mMasks[index];
		for (int i = 0; i < mButtons.Count; i++)
		{
			mButtons[i].Selected = i == index;
		}
		mIniting = false;
	}

	private void AddButton(int mask, string icon, string name)
	{
		GameObject parent = mGrid != null ? mGrid.gameObject : gameObject;
		var button = NGUITools.AddChild(parent, mButtonPrefab.gameObject).GetComponent<ElementsFilterButtonMediator>();
		button.group = mGroup;
		button.icon = icon;
		if (button.mTextLabel != null && name != null)
		{
			button.mTextLabel.text = name;
		}
		EventDelegate.Add(button.onChange, () => OnButtonToggled(button, mask));
		mButtons.Add(button);
		mMasks.Add(mask);
	}

	private void OnButtonToggled(ElementsFilterButtonMediator button, int mask)
	{
		if (!button.Selected || mIniting || SelectedElement == mask)
		{
			return;
		}
		SelectedElement = mask;
		EventDelegate.Execute(onChange);
	}

	public void SetActiveInput(bool isActive)
	{
		foreach (var button in mButtons)
		{
			button.SetActiveInput(isActive);
		}
	}
}
