/*
 * Holds one column's scroll view and the last vertical shift recorded for each skill state, and
 * picks a single shift for the column by state priority.
 */
using UnityEngine;
using System.Collections.Generic;

public class DLFTrainingCenterItemsColumn : MonoBehaviour
{
	public UIScrollView DraggableScrollView;

	private Dictionary<TCMatrixComposer.SkillMatrixState, float> mDiffsDictionary = new Dictionary<TCMatrixComposer.SkillMatrixState, float>();

	public void SetColumnDiff(TCMatrixComposer.SkillMatrixState _state, float _diff)
	{
		// A later call for the same state overwrites the earlier value, so each state keeps its
		// most recent shift.
		if (!mDiffsDictionary.ContainsKey(_state))
		{
			mDiffsDictionary.Add(_state, _diff);
		}
		else
		{
			mDiffsDictionary[_state] = _diff;
		}
	}

	public float ColumnDiff
	{
		get
		{
			// Locked wins only when no LevelOnly row was recorded; otherwise the order is
			// UnlockedHighlighted, LockedUsed, Unlocked, and then 0. The LevelOnly value itself is
			// never returned.
			if (!mDiffsDictionary.ContainsKey(TCMatrixComposer.SkillMatrixState.LevelOnly) && mDiffsDictionary.ContainsKey(TCMatrixComposer.SkillMatrixState.Locked))
			{
				return mDiffsDictionary[TCMatrixComposer.SkillMatrixState.Locked];
			}
			
			if (mDiffsDictionary.ContainsKey(TCMatrixComposer.SkillMatrixState.UnlockedHighlighted))
			{
				return mDiffsDictionary[TCMatrixComposer.SkillMatrixState.UnlockedHighlighted];
			}

			if (mDiffsDictionary.ContainsKey(TCMatrixComposer.SkillMatrixState.LockedUsed))
			{
				return mDiffsDictionary[TCMatrixComposer.SkillMatrixState.LockedUsed];
			}
			
			if (mDiffsDictionary.ContainsKey(TCMatrixComposer.SkillMatrixState.Unlocked))
			{
				return mDiffsDictionary[TCMatrixComposer.SkillMatrixState.Unlocked];
			}

			return 0;
		}
	}
}
