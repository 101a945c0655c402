/*
 * Builds a row of skill columns from a matrix in which each inner list is one column. Its first
 * entry is the base skill at the bottom, and later entries stack upward as level markers or
 * arrowed skills. SetContent first unsubscribes and destroys the previous build, then creates the
 * columns and positions them symmetrically around zero. Clicks on unlocked items are routed to the
 * supplied callbacks. Every placed object is recorded in cache lists that become the tracked lists
 * at the end, so the next call destroys them. The clip width and left edge are chosen by column
 * count before the panel is made visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DLFSkillSelectionPanelMediator : MonoBehaviour 
{
	[SerializeField] private UIScrollView mSkillsDraggablePanel;
	[SerializeField] private GameObject mTrainingSkillItemPrefab;
	public DLFTrainingCenterItemsColumn DraggableItemsColumn;
	/// <summary>
	/// The horizontal step between column centres is mCellWidth + mCellOffset, for example 140 + 10
	/// = 150.
	/// </summary>
	public int mCellWidth = 140;
	public int mDefaultPanelSize = 640;
	/// <summary>
	/// Widths for one, two and three columns; any other count uses mDefaultPanelSize.
	/// </summary>
	public int mPanelSize1 = 380;
	public int mPanelSize2 = 380;
	public int mPanelSize3 = 540;
	private const int mCellOffset = 10;
	private UIPanel mPanel;

	/// <summary>
	/// Collects objects placed during the current SetContent; at its end they become mSkillItems
	/// and mSkillLevelItems, which the next ClearData destroys.
	/// </summary>
	private List<GameObject> mCachedSkillItems = new List<GameObject>();
	private List<GameObject> mCachedSkillLevelItems = new List<GameObject>();
	private List<GameObject> mSkillItems = new List<GameObject>();
	private List<GameObject> mSkillLevelItems = new List<GameObject>();
	private List<GameObject> mItemColumns = new List<GameObject>();
	/// <summary>
	/// Skill items that received click handlers; UnsubscribeSkillBarItems nulls the handlers on
	/// each of them.
	/// </summary>
	private List<DLFTrainingCenterSkillItem> mCreatedItems = new List<DLFTrainingCenterSkillItem>();

	private void Awake()
	{
		mPanel = GetComponent<UIPanel>();
		// The panel stays invisible until SetContent finishes the layout and sets alpha to 1.
		mPanel.alpha = 0.0f;
	}

	private GameObject SkillItemPrefab
	{
		get
		{
			return ResourceStorage.Instance.Get<GameObject>("DLFTraininngSkillItem");
		}
	}
	
	private GameObject EmptySkillPrefab
	{
		get
		{
			return ResourceStorage.Instance.Get<GameObject>("DLFTraningSkillLevelItem");
		}
	}

	/// <summary>
	/// Takes the last object of _fromList if there is one, reparents it and removes it from the
	/// list; otherwise it adds the skill or level prefab under the parent. Either way the object
	/// goes into the cache list chosen by _isSkill.
	/// </summary>
	private GameObject AddObjectAsChild(GameObject _parentDraggablePanel, List<GameObject> _fromList, bool _isSkill = true)
	{
		if (_fromList.Count > 0)
		{
			var item = _fromList[_fromList.Count - 1];
			SetParent(item, _parentDraggablePanel);
			_fromList.Remove(item);
			if (_isSkill)
			{
				mCachedSkillItems.Add(item);
			}
			else
			{
				mCachedSkillLevelItems.Add(item);
			}
			return item;
		}
		else
		{
			var prefab = _isSkill ? SkillItemPrefab : EmptySkillPrefab;
			var item = NGUITools.AddChild(_parentDraggablePanel, prefab);
			if (_isSkill)
			{
				mCachedSkillItems.Add(item);
				return item;
			}
			else
			{
				mCachedSkillLevelItems.Add(item);
				return item;
			}
		}
	}
	
	private void SetParent(GameObject _child, GameObject _parent)
	{
		// Resets the local transform so that positions set later by the caller are measured from
		// the parent's origin.
		_child.transform.parent = _parent.transform;
		_child.transform.localPosition = Vector3.zero;
		_child.transform.localRotation = Quaternion.identity;
		_child.transform.localScale = Vector3.one;
		_child.layer = _parent.layer;
	}

	private void UnsubscribeSkillBarItems()
	{
		foreach (var item in mCreatedItems)
		{
			// Assigning null clears every handler on these listeners, not only the ones SetContent
			// added.
			UIEventListener.Get(item.InfoButton.gameObject).onClick = null;
			UIEventListener.Get(item.gameObject).onClick = null;
		}
		mCreatedItems.Clear();
	}
	
	private void ClearData()
	{
		UnsubscribeSkillBarItems();
		ClearSkillBarItems();
	}
	
	private void ClearSkillBarItems()
	{
		foreach (var item in mSkillItems)
		{
			Destroy(item.gameObject);
		}
		mSkillItems.Clear();

		foreach (var item in mSkillLevelItems)
		{
			Destroy(item.gameObject);
		}
		mSkillLevelItems.Clear();

		foreach (var item in mItemColumns)
		{
			Destroy(item.gameObject);
		}
		mItemColumns.Clear();
	}

	private void OnDestroy()
	{
		UnsubscribeSkillBarItems();
	}

	public float MatrixWidth
	{
		get
		{
			// In NGUI the z component of baseClipRegion is the clip width.
			return mSkillsDraggablePanel.panel.baseClipRegion.z;
		}
	}

	private GameObject CreateColumn()
	{
		var column = NGUITools.AddChild(gameObject, DraggableItemsColumn.gameObject);
		mItemColumns.Add(column);
		return column;
	}

	public void SetContent(List<List<TCMatrixComposer.SkillMatrixItem>> _matrixColumns, Action<GameObject> _onClick, Action<DLFTrainingCenterSkillItem> _onInfoClick)
	{
		ClearData();
		int columnCount = 0;
		// Column ids start at minus half the count so the columns spread around zero: with 3
		// columns the ids are -1, 0, 1; with 4 they are -2, -1, 1, 2, because zero is skipped
		// further down.
		int columnId = -(_matrixColumns.Count / 2);

		foreach(var matrixColumn in _matrixColumns)
		{
			var column = CreateColumn().GetComponent<DLFTrainingCenterItemsColumn>();
			column.gameObject.name = columnCount + "_column";
			var skillItem = AddObjectAsChild(column.DraggableScrollView.gameObject, mSkillItems);

			skillItem.name = columnCount + "_" + skillItem.name;
			var item = matrixColumn.First();
			var skillSelectionItem = skillItem.GetComponent<DLFTraningSkillSelectionItem>();
			skillSelectionItem.SetSkill(item.Skill);
			skillSelectionItem.SetLayout(item.State);
			skillSelectionItem.ShowArrow(true);
			DLFTrainingCenterSkillItem basementSkillObject = skillSelectionItem.GetSkillItem();
			mCreatedItems.Add(basementSkillObject);
			int xOffset = 0;

			// With an even count no column sits at zero, so each one is pulled half a cell toward
			// the centre. With 4 columns, id -2 gives -(-2)/2*70 = +70 and id 1 gives -70, so the
			// x positions are -230, -80, 80, 230 before the extra 10.
			if (_matrixColumns.Count % 2 == 0 && columnId != 0)
			{
				xOffset = -columnId / Mathf.Abs(columnId) * (mCellWidth / 2);
			}

			// Raises the base skill by half its height plus mCellOffset, so its bottom edge sits
			// 10 units above the column origin.
			skillItem.transform.localPosition = new Vector3(skillItem.transform.localPosition.x, skillSelectionItem.GetHeight() / 2 + mCellOffset, skillItem.transform.localPosition.z);
			// The column moves to 10 + columnId * 150 + xOffset and drops by half its clip height
			// (less 10), which puts its origin near the bottom of its clip region.
			column.transform.localPosition = new Vector3(10 + column.transform.localPosition.x + columnId * (mCellWidth + mCellOffset) + xOffset, -column.DraggableScrollView.panel.baseClipRegion.w * 0.5f + 10, column.transform.localPosition.z);

			// Only unlocked base skills get handlers and an enabled button; locked ones get both
			// disabled, and any other state keeps the prefab's settings.
			if (item.State == TCMatrixComposer.SkillMatrixState.UnlockedHighlighted || item.State == TCMatrixComposer.SkillMatrixState.Unlocked)
			{
				basementSkillObject.EnableInfoButtonCollider(true);
				UIEventListener.Get(basementSkillObject.InfoButton.gameObject).onClick += (_gameObject) => _onInfoClick(basementSkillObject);
				basementSkillObject.gameObject.GetComponent<UIButton>().enabled = true;
				UIEventListener.Get(basementSkillObject.gameObject).onClick += (_gameObject) => _onClick(basementSkillObject.gameObject);
			}
			else if (item.State == TCMatrixComposer.SkillMatrixState.LockedUsed || item.State == TCMatrixComposer.SkillMatrixState.Locked)
			{
				basementSkillObject.EnableInfoButtonCollider(false);
				basementSkillObject.gameObject.GetComponent<UIButton>().enabled = false;
			}
			
			columnCount++;

			// For even counts this extra step skips zero, so id -1 becomes 1 after both
			// increments.
			if (_matrixColumns.Count % 2 == 0 && columnId == -1)
			{
				columnId++;
			}
			
			columnId++;
			
			// yBefore and heightBefore hold the previous item's centre and height so that each new
			// row stacks on top of it. For a base of height 100: base y = 60, yBefore = 65, and a
			// next skill of height 100 lands at 65 + 50 + 50 - 5 = 160.
			var yBefore = (int)skillItem.transform.localPosition.y + 5;
			var heightBefore = skillSelectionItem.GetHeight();
			// A running level that stops the loop once it reaches MaxSkillLevel, so any entries
			// beyond that level are never drawn.
			var skillLevel = matrixColumn.First().Skill.SkillLevel;

			if(matrixColumn.Count >= 2)
			{
				float arrowsOnlyShiftValue = 0;
				for(int i = 1; i < matrixColumn.Count; i++)
				{
					if (skillLevel >= Locator.Def.DLFCommonDefinition.MaxSkillLevel)
						break;

					var checkState = matrixColumn[i].State;

					#region LevelOnly
					if (checkState == TCMatrixComposer.SkillMatrixState.LevelOnly)
					{
						// A level-only row raises the shown level by one and alternates its
						// background by row parity (odd i gives 0). It is stacked without the -5
						// overlap. Recording LevelOnly here also stops ColumnDiff from choosing
						// the Locked shift.
						var skillLevelObject = AddObjectAsChild(column.DraggableScrollView.gameObject, mSkillLevelItems, false);
						var skillLevelPanelSelectionItem = skillLevelObject.GetComponent<DLFTrainingSkillLevel>();
						skillLevelPanelSelectionItem.SetLevel(++skillLevel);
						skillLevelPanelSelectionItem.SetBackground(i % 2 != 0 ? 0 : 1);
						var skillLevelSkillsWidth = skillLevelPanelSelectionItem.GetHeight();
						var yValue = yBefore + heightBefore / 2 + skillLevelSkillsWidth / 2;
						skillLevelObject.transform.localPosition = new Vector3(skillItem.transform.localPosition.x, yValue, skillItem.transform.localPosition.z);
						heightBefore = skillLevelSkillsWidth;
						yBefore = yValue;
						column.SetColumnDiff(checkState, 0);
					}
					#endregion
					else
					{
						var arrowedItem = AddObjectAsChild(column.DraggableScrollView.gameObject, mSkillItems);
						arrowedItem.name = columnCount + "_" + skillItem.name;
						var arrowedSelectionItem = arrowedItem.GetComponent<DLFTraningSkillSelectionItem>();
						arrowedSelectionItem.SetSkill(matrixColumn[i].Skill);
						arrowedSelectionItem.SetLayout(checkState);

						// The topmost entry of a column shows no arrow above it.
						if (i == matrixColumn.Count - 1)
						{
							arrowedSelectionItem.ShowArrow(false);
						}
						
						DLFTrainingCenterSkillItem skillItemObj = arrowedSelectionItem.GetSkillItem();
						mCreatedItems.Add(skillItemObj);

						switch (checkState)
						{
						case TCMatrixComposer.SkillMatrixState.UnlockedHighlighted:
							skillItemObj.EnableInfoButtonCollider(true);
							UIEventListener.Get(skillItemObj.InfoButton.gameObject).onClick += (_gameObject) => _onInfoClick(skillItemObj);
							UIEventListener.Get(skillItemObj.gameObject).onClick += (_gameObject) => _onClick(skillItemObj.gameObject);
							skillItemObj.gameObject.GetComponent<UIButton>().enabled = true;
							
							// The shift is minus the previous row's centre plus half this item's
							// height. Each state keeps the value from its last occurrence in the
							// column, ColumnDiff picks one value by priority, and MoveRelative
							// scrolls the column by it.
							arrowsOnlyShiftValue = -yBefore + arrowedSelectionItem.GetHeight() * 0.5f;
							column.SetColumnDiff(checkState, arrowsOnlyShiftValue);
							break;
						case TCMatrixComposer.SkillMatrixState.Unlocked:
							skillItemObj.EnableInfoButtonCollider(true);
							// Unlike the highlighted case, this handler calls GetSkillItem at
							// click time instead of using the captured skillItemObj.
							UIEventListener.Get(skillItemObj.InfoButton.gameObject).onClick += (_gameObject) => _onInfoClick(arrowedSelectionItem.GetSkillItem());
							UIEventListener.Get(skillItemObj.gameObject).onClick += (_gameObject) => _onClick(skillItemObj.gameObject);
							skillItemObj.gameObject.GetComponent<UIButton>().enabled = true;
							
							arrowsOnlyShiftValue = -yBefore + arrowedSelectionItem.GetHeight() * 0.5f;
														column.SetColumnDiff(checkState, arrowsOnlyShiftValue);
							break;
						case TCMatrixComposer.SkillMatrixState.Locked:
						case TCMatrixComposer.SkillMatrixState.LockedUsed:
							skillItemObj.EnableInfoButtonCollider(false);
							skillItemObj.gameObject.GetComponent<UIButton>().enabled = false;
							
							arrowsOnlyShiftValue = -yBefore + arrowedSelectionItem.GetHeight() * 0.5f;
														column.SetColumnDiff(checkState, arrowsOnlyShiftValue);
							break;
						default:
							break;
						}

						var height = arrowedSelectionItem.GetHeight();
						
						var yValue = yBefore + heightBefore / 2 + height / 2 - 5;
						arrowedItem.transform.localPosition = new Vector3(skillItem.transform.localPosition.x, yValue, skillItem.transform.localPosition.z);
						// Later level markers count on from this skill's own level, not from the
						// previous counter.
						skillLevel = matrixColumn[i].Skill.SkillLevel;
						heightBefore = height;
						yBefore = yValue;
					}
				}
				
				// Only columns with at least two entries are scrolled; a single-skill column keeps
				// its position.
				column.DraggableScrollView.MoveRelative(new Vector3(0, column.ColumnDiff, 0));
			}
		}

		var panelWidth = mDefaultPanelSize;

		if (_matrixColumns.Count == 1)
		{
			panelWidth = mPanelSize1;
		}
		else if (_matrixColumns.Count == 2)
		{
			panelWidth = mPanelSize2;
		}
		else if (_matrixColumns.Count == 3)
		{
			panelWidth = mPanelSize3;
		}

		var panelLeft = 0;

		// The left edge of the clip is 120 for one column, 40 for two or three, and 0 for any
		// other count.
		if (_matrixColumns.Count == 1)
		{
			panelLeft = 120;
		}
		else if (_matrixColumns.Count == 2)
		{
			panelLeft = 40;
		}
		else if (_matrixColumns.Count == 3)
		{
			panelLeft = 40;
		}
		
		mSkillsDraggablePanel.movement = UIScrollView.Movement.Vertical;
		// Hands the objects placed in this build to the tracked lists so the next ClearData
		// destroys them, then empties the caches for the next build.
		mSkillItems = new List<GameObject>(mCachedSkillItems);
		mSkillLevelItems = new List<GameObject>(mCachedSkillLevelItems);
		mCachedSkillItems.Clear();
		mCachedSkillLevelItems.Clear();
		// The pivot and scroll position are reset before the clip region is replaced; the new
		// region keeps its y and height and changes only the left edge and width.
		mSkillsDraggablePanel.contentPivot = UIWidget.Pivot.Bottom;
		mSkillsDraggablePanel.ResetPosition();
		mSkillsDraggablePanel.panel.baseClipRegion = new Vector4(panelLeft, mSkillsDraggablePanel.panel.baseClipRegion.y, panelWidth, mSkillsDraggablePanel.panel.baseClipRegion.w);
		mPanel.alpha = 1.0f;
	}
}
