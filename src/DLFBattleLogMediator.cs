/*
 * Shows the latest battle log message on one label and keeps every accepted message in a list. A
 * second label, for the battle start, is hidden by OnAnimationEnd. checkPosition moves the
 * anchored panel between two vertical offsets depending on whether a dialog is open.
 */
using System;
using System.Collections.Generic;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DLFBattleLogMediator), "DLFBattleLog")]
public class DLFBattleLogMediator : ViewBase
{
	[SerializeField]
	private UILabel mBattleLogMessageLable;

	[SerializeField]
	private UILabel mBattleStartLable;

	/// <summary>
	/// Collects every message accepted by Add, though the label shows only the most recent one;
	/// Clear empties both.
	/// </summary>
	private List<string> mLogMessageConteiner = new List<string>();

	private float normalOffsetY = 160f;

	/// <summary>
	/// This value is used as a vertical offset. 76 applies when a dialog
	/// is open and 160 otherwise.
	/// </summary>
	private float changedOffsetY = 76f;

	public override ViewType ViewType => ViewType.ChildComponent;

	private void OnAnimationEnd()
	{
		NGUITools.SetActive(mBattleStartLable.gameObject, false);
	}

	public bool CheckBattleLogMessageLable()
	{
		return mBattleLogMessageLable != null;
	}

	private void setLabelText(string message)
	{
		if (mBattleLogMessageLable == null)
		{
			throw new Exception("mBattleLogMessageLable==null строковое поле должно быть задано в медиаторе DLFBattleLogMediator");
		}
		mBattleLogMessageLable.text = message;
	}

	/// <summary>
	/// Fails at once if the label is unassigned, then blanks it so no stale text shows before the
	/// first Add.
	/// </summary>
	private void Awake()
	{
		if (mBattleLogMessageLable == null)
		{
			throw new Exception("mBattleLogMessageLable==null строковое поле должно быть задано в медиаторе DLFBattleLogMediator");
		}
		setLabelText(string.Empty);
	}

	public void Clear()
	{
		mLogMessageConteiner.Clear();
		setLabelText(string.Empty);
	}

	public void checkPosition(bool _isDialogOpened)
	{
		UIAnchor anchor = GetComponent<UIAnchor>();
		// The new pixelOffset is applied straight away: the anchor is enabled and its Update is
		// invoked through SendMessage, with DontRequireReceiver so nothing is raised if no
		// receiver exists.
		anchor.pixelOffset = new Vector2(0f, _isDialogOpened ? changedOffsetY : normalOffsetY);
		anchor.enabled = true;
		anchor.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
	}

	public void Add(string log_message)
	{
		// Only an exact empty string is skipped; a null message is not equal to string.Empty, so
		// it is still stored and set as the label text.
		if (!(string.Empty == log_message))
		{
			mLogMessageConteiner.Add(log_message);
			setLabelText(log_message);
		}
	}
}
