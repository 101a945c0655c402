using System;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

/// <summary>
/// A character talking: its picture and its lines, one line a click on mButton; the dialog closes
/// after the last line. In the tutorial a skip button ends the talk at once.
/// </summary>
[PlatformSpecificView(RunPlatform.All, typeof(DialogQuestNpcMediator), "DialogQuestNpc")]
public class DialogQuestNpcMediator : ViewBase
{
	[SerializeField]
	public UIButton mButton;

	[SerializeField]
	private UIButton mSkipButton;

	[SerializeField]
	private UILabel mTextLabel;

	[SerializeField]
	private UISprite mIcon;

	private string[] mLines = new string[0];

	private int mLine;

	private Action<GameObject> mDisableSkip;

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	public void Init(QuestModel.Quest quest)
	{
		Init(quest.Definition);
	}

	public void Init(INpcData data)
	{
		Show(data.BigIcon, data.NpcDialogs);
		NGUITools.SetActive(mSkipButton.gameObject, false);
	}

	/// <summary>The tutorial's form: its own lines (the quest's when none) and a skip action.</summary>
	public void Init(QuestDefinition definition, string[] lines, Action skip, Action<GameObject> enableSkip, Action<GameObject> disableSkip)
	{
		Show(definition.BigIcon, lines != null && lines.Length > 0 ? lines : definition.NpcDialogs);
		bool canSkip = skip != null;
		NGUITools.SetActive(mSkipButton.gameObject, canSkip);
		if (canSkip)
		{
			Events.Map(mSkipButton.onClick, () =>
			{
				Close();
				skip();
			});
			if (enableSkip != null)
			{
				enableSkip(mSkipButton.gameObject);
			}
			mDisableSkip = disableSkip;
		}
	}

	private void Show(string icon, string[] lines)
	{
		mIcon.spriteName = icon;
		mLines = lines ?? new string[0];
		mLine = 0;
		Events.Map(mButton.onClick, Next);
		RegisterTutorialObject("NpcButton", mButton.gameObject);
		ShowLine();
	}

	private void ShowLine()
	{
		mTextLabel.text = mLine < mLines.Length ? Locale.Instance.GetString(mLines[mLine]) : string.Empty;
	}

	private void Next()
	{
		mLine++;
		if (mLine >= mLines.Length)
		{
			Close();
			return;
		}
		ShowLine();
	}

	protected override void OnDispose()
	{
		if (mDisableSkip != null)
		{
			mDisableSkip(mSkipButton.gameObject);
		}
		base.OnDispose();
	}
}
