/*
 * Implements a title-and-message dialog with one or two buttons and reports the choice through
 * OnConfirm and OnCancel. InitOK and InitYesNo both run InitCommon, toggle the buttons, set the
 * button labels and then call UpdateLayout to refit. Buttons are mapped in OnCreate: yes raises
 * OnConfirm(true), no raises OnCancel, and the close button raises OnCancel only when
 * CloseAsCancel is set. Disposal fires OnDisposeAction once, then drops every subscriber and the
 * update handler.
 */
using System;
using Assets.Scripts.Gui.Dialog;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

public class DialogStartErrorMediator : ViewBase, IDisposable, IDialogYesNoMediator
{
	public delegate string TextUpdateHandler();

	private const string YES_BUTTON_ID = "YesButton";

	private const string NO_BUTTON_ID = "NoButton";

	[SerializeField]
	private GameObject mTitle;

	[SerializeField]
	private UILabel mTitleLabel;

	[SerializeField]
	private UILabel mSimpleLabel;

	[SerializeField]
	private ComplexLocalizedLabel mComplexLabel;

	[SerializeField]
	private UIButton mYesButton;

	[SerializeField]
	private UILabel mYesLabel;

	[SerializeField]
	private UIButton mNoButton;

	[SerializeField]
	private UILabel mNoLabel;

	[SerializeField]
	private UIStretch mLayoutTarget;

	[SerializeField]
	private Layout mLayout;

	[SerializeField]
	private UIButton mCloseButton;

	private TextUpdateHandler mUpdateHandler;

	public event Action<bool> OnConfirm;

	public event Action OnCancel;

	public event Action OnDisposeAction;

	/// <summary>
	/// The null checks let prefabs without one of the buttons still use the shared init paths.
	/// </summary>
	private void SetButtonActive(UIButton _button, bool _isActive)
	{
		if (_button != null && _button.gameObject != null)
		{
			_button.gameObject.SetActive(_isActive);
		}
	}

	public void InitOK(string _title, string _simpleText, string _okLabel = "close", bool _useGreenOk = false)
	{
		InitCommon(_title, _simpleText);
		SetButtonActive(mYesButton, _isActive: true);
		SetButtonActive(mNoButton, _isActive: false);
		// The yes button tweens itself for ok_button or when green is asked for; otherwise it
		// tweens the no button's object, which has just been hidden.
		bool yesTweensItself = _okLabel == "ok_button" || _useGreenOk;
		mYesLabel.text = Locale.Instance.GetString(_okLabel);
		mYesButton.tweenTarget = (yesTweensItself ? mYesButton.gameObject : mNoButton.gameObject);
		// x is zeroed to center the single button, keeping y and z.
		mYesButton.transform.localPosition = new Vector3(0f, mYesButton.transform.localPosition.y, mYesButton.transform.localPosition.z);
		UpdateLayout();
	}

	public void InitYesNo(string _title, string _simpleText, string _yesLabel = "yes", string _noLabel = "no")
	{
		InitCommon(_title, _simpleText);
		SetButtonActive(mYesButton, _isActive: true);
		SetButtonActive(mNoButton, _isActive: true);
		mYesLabel.text = Locale.Instance.GetString(_yesLabel);
		mNoLabel.text = Locale.Instance.GetString(_noLabel);
		UpdateLayout();
	}

	public void UpdateComplexLabel()
	{
		// Copies the simple text into the complex label and makes its layout changes reposition
		// the whole dialog.
		mComplexLabel.Init(mSimpleLabel.text);
		mComplexLabel.gameObject.GetComponent<Layout>().OnReposition += mLayout.Reposition;
	}

	public override ViewType ViewType => ViewType.Dialog;

	public void Update()
	{
		base.Update();
		// When an update handler is set, it replaces the message text every frame; Close and
		// OnDispose both clear it.
		if (mUpdateHandler != null)
		{
			mSimpleLabel.text = mUpdateHandler();
		}
	}

	private void Start()
	{
		if (mYesButton != null)
		{
			mYesButton.transform.localPosition = new Vector3(0f, mYesButton.transform.localPosition.y, mYesButton.transform.localPosition.z);
		}
	}

	private void InitCommon(string _title, string _simpleText)
	{
		// An empty title hides the whole title object, and empty text hides the message label.
		if (string.IsNullOrEmpty(_title))
		{
			mTitle.SetActive(value: false);
		}
		else
		{
			mTitleLabel.text = _title;
		}
		if (string.IsNullOrEmpty(_simpleText))
		{
			mSimpleLabel.gameObject.SetActive(value: false);
		}
		else
		{
			mSimpleLabel.text = _simpleText;
		}
	}

	private void UpdateLayout()
	{
		// The order matters: the stretch target updates first, then button widths, then
		// Reposition, so the layout uses the new sizes. DontRequireReceiver avoids an error when
		// no component handles Update.
		mLayoutTarget.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
		ButtonWidthFixer[] componentsInChildren = GetComponentsInChildren<ButtonWidthFixer>();
		foreach (ButtonWidthFixer buttonWidthFixer in componentsInChildren)
		{
			buttonWidthFixer.Update();
		}
		mLayout.Reposition();
	}

	public override void OnCreate()
	{
		TryMapButton(mYesButton, OnYesClick);
		TryMapButton(mNoButton, OnNoClick);
		TryMapButton(mCloseButton, OnCloseClick);
	}

	private void TryMapButton(UIButton _button, EventDelegate.Callback _action)
	{
		// Mapping is skipped when there is no Events helper or the button is absent.
		if (Events != null && _button != null)
		{
			Events.Map(_button.onClick, _action);
		}
	}

	public void OnYesClick()
	{
		if (this.OnConfirm != null)
		{
			this.OnConfirm(obj: true);
		}
		Close();
	}

	public void OnNoClick()
	{
		if (this.OnCancel != null)
		{
			this.OnCancel();
		}
		Close();
	}

	public bool CloseAsCancel { get; set; }

	public override void Close()
	{
		mUpdateHandler = null;
		base.Close();
	}

	public void OnCloseClick()
	{
		// Without CloseAsCancel, the close button closes the dialog without raising either event.
		if (CloseAsCancel && this.OnCancel != null)
		{
			this.OnCancel();
		}
		Close();
	}

	protected override void OnDispose()
	{
		// OnDisposeAction runs before all subscribers are cleared, and base disposal comes last.
		if (this.OnDisposeAction != null)
		{
			this.OnDisposeAction();
		}
		mUpdateHandler = null;
		this.OnConfirm = null;
		this.OnCancel = null;
		this.OnDisposeAction = null;
		base.OnDispose();
	}
}
