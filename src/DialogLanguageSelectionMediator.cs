/*
 * Shows a scrollable grid with one element per supported language. When a different language is
 * chosen, it asks for confirmation, then saves the choice and reloads the app. OnCreate builds the
 * elements and subscribes to them, and OnLanguageSelected opens the yes/no dialog. The confirm and
 * cancel handlers both detach from that dialog, drop it and close this one.
 */
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogLanguageSelectionMediator), "DialogLanguageSelection")]
public class DialogLanguageSelectionMediator : ViewBase
{
	public override ViewType ViewType
	{
		get
		{
			return ViewType.Dialog;
		}
	}

	[SerializeField]
	private UIButton mCloseButton;

	[SerializeField]
	private UIGrid mGrid;
	[SerializeField]
	private UILabel mCaptionLabel;
	[SerializeField]
	private UIScrollView mDragablePanel;

	private LanguageInfo mSelectedLanguage;
	private DialogYesNoMediator mConfirmationScreen;

	public override void OnCreate()
	{
		mCaptionLabel.text = Locale.Instance.GetString("choose_language");
		elemetns = new List<LanguageSelectionListElementMediator>();
		Events.Map(mCloseButton.onClick, Close);

		var prefab = this.Use<IResourceStorage>().Get<GameObject>("LanguageSelectionListElement");
		foreach (var language in Locale.Instance.SupportedLanguages)
		{
			// A language gets no element when it has no native name or when the locale reports it
			// as unsupported.
			if (string.IsNullOrEmpty(language.Native) || Locale.Instance.HasUnsupportedLocale(language.Name))
			{
				continue;
			}
			// Depth is computed before the child is added, so each new element sits above those
			// already in the grid. The drag component is pointed at the scroll view, so dragging
			// on an element scrolls the list.
			var depth = NGUITools.CalculateNextDepth(mGrid.gameObject);
			var element = NGUITools.AddChild(mGrid.gameObject, prefab.gameObject);
			NGUITools.AdjustDepth(element, depth);
			var mediator = element.GetComponent<LanguageSelectionListElementMediator>();
			mediator.DragPanelContents.scrollView = mDragablePanel;

			elemetns.Add(mediator);
			mediator.Init(language);

			mediator.OnSelect += OnLanguageSelected;
		}

		mGrid.Reposition();
	}

	/// <summary>
	/// Elements subscribed to OnLanguageSelected, kept so that OnDispose can unsubscribe each one.
	/// </summary>
	List<LanguageSelectionListElementMediator> elemetns;

	protected override void OnDispose()
	{
		foreach (var element in elemetns)
		{
			element.OnSelect -= OnLanguageSelected;
		}
	}

	/// <summary>
	/// Picking the language already in use does nothing; any other choice is held in
	/// mSelectedLanguage until the dialog is answered.
	/// </summary>
	private void OnLanguageSelected(LanguageSelectionListElementMediator _element)
	{
		if (_element.Info.Shortcut != Locale.Instance.CurrentLanguage.Shortcut)
		{
			mSelectedLanguage = _element.Info;
			mConfirmationScreen = GuiManager.I.ShowDialog<DialogYesNoMediator>();
			mConfirmationScreen.OnConfirm += OnLanguageConfirmed;
			mConfirmationScreen.OnCancel += OnLanguageCancelled;
			var caption = Locale.Instance.GetString("choose_language");
			var message = Locale.Instance.GetString("changes_on_app_reload");
			mConfirmationScreen.InitYesNo(caption, message, "yes", "no");
		}
	}

	private void OnLanguageConfirmed(bool _result)
	{
		mConfirmationScreen.OnConfirm -= OnLanguageConfirmed;
		mConfirmationScreen.OnCancel -= OnLanguageCancelled;
		mConfirmationScreen = null;

		// The shortcut is stored before ReloadApp is called, and the same shortcut goes into the
		// reload's message.
		PlayerPreferences.LanguageShortcut = mSelectedLanguage.Shortcut;

		Locator.Updater.ReloadApp(ReloadResaon.LanguageChanged, true, "new language = " + mSelectedLanguage.Shortcut);
		Close();
	}

	private void OnLanguageCancelled()
	{
		mConfirmationScreen.OnConfirm -= OnLanguageConfirmed;
		mConfirmationScreen.OnCancel -= OnLanguageCancelled;
		mConfirmationScreen = null;
		Close();
	}

}
