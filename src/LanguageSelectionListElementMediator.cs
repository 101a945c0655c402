/*
 * Renders one language row with its native name and a choose button, and raises OnSelect with
 * itself when the button is clicked. Init marks the row whose shortcut matches the current locale
 * with a different background sprite and color, a different caption and a disabled button.
 */
using System;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(LanguageSelectionListElementMediator), "LanguageSelectionListElement")]
public class LanguageSelectionListElementMediator : ViewBase
{
	[SerializeField]
	private UISprite mBackground;

	[SerializeField]
	private UIButton mButton;
	[SerializeField]
	private UILabel mButtonLabel;
	[SerializeField]
	private UILabel mLanguageLabel;
	[SerializeField]
	private UIDragScrollView mDragPanelContents;

	static readonly Color SELECTED_COLOR = new Color(0.69803923f, 0.9490196f, 1f);
	static readonly Color NORMAL_COLOR = new Color(1f, 1f, 1f);

	public event Action<LanguageSelectionListElementMediator> OnSelect;

	public LanguageInfo Info
	{
		get;
		private set;
	}

	public UIDragScrollView DragPanelContents
	{
		get
		{
			return mDragPanelContents;
		}
	}

	public void Init(LanguageInfo _info)
	{
		Info = _info;

		mLanguageLabel.text = _info.Native;
		if (_info.Shortcut == Locale.Instance.CurrentLanguage.Shortcut)
		{
			mButtonLabel.text = Locale.Instance.GetString("choosen_now");
			mBackground.spriteName = "bg_item_small_blue";
			mBackground.color = SELECTED_COLOR;
			NGUIHelper.ButtonEnable(mButton, false);
		}
		else
		{
			mButtonLabel.text = Locale.Instance.GetString("choose");
			mBackground.spriteName = "bg_item_small";
			mBackground.color = NORMAL_COLOR;
		}

		// The click is mapped in both cases, though ButtonEnable has disabled the current
		// language's button; OnClick raises OnSelect only when it has subscribers.
		Events.Map(mButton.onClick, OnClick);
	}

	private void OnClick()
	{
		if (OnSelect != null)
		{
			OnSelect(this);
		}
	}

	public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}
}
