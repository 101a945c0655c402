/*
 * A reusable rate-us style dialog. Init fills the header, description and button texts from locale
 * keys, loads a picture and an NPC texture, and wires the buttons. The buttons do nothing until
 * Init runs. The OK button raises OkClicked and then closes, and the close button is optional.
 */
using Garsatia.Gui;
using Garsatia.Core.Config;
using System;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogRateUsMediator), ViewName.DialogRateUs)]
public class DialogRateUsMediator : ViewBase
{
	/// <summary>
	/// Locale key used for the button label when the caller passes none.
	/// </summary>
	private const string LK_CLOSE_BUTTON      = "close";

	[SerializeField]
	private UILabel mHeaderLabel;

	[SerializeField]
	private UILabel mDscriptionLabel;

	[SerializeField]
	private UILabel mButtonLabel;

	[SerializeField]
	private UIButton mCloseButton;

	[SerializeField]
	private UIButton mOkButton;

	[SerializeField]
	private TextureLoaderMediator mTexture;

	[SerializeField]
	private TextureLoaderMediator mNpcLoader;

	public event Action<DialogRateUsMediator> OkClicked;

	public void Init(string _pictureId, string _npcTexture, string _descriptinLocaleKey, string _headerLocaleKey, string _buttonLabel = LK_CLOSE_BUTTON, bool _showCloseButton = false)
	{
		mDscriptionLabel.text = Locale.Instance.GetString(_descriptinLocaleKey);
		mHeaderLabel.text = Locale.Instance.GetString(_headerLocaleKey);
		mButtonLabel.text = Locale.Instance.GetString(_buttonLabel);
		
		mTexture.LoadTexture(_pictureId, false);
		mNpcLoader.LoadTexture(_npcTexture, false);

		// The close handler is only mapped when the button is shown. Otherwise the button is
		// deactivated and left unmapped.
		if(_showCloseButton)
		{
			Events.Map(mCloseButton.onClick, Close);
		}
		NGUITools.SetActive(mCloseButton.gameObject, _showCloseButton);

		Events.Map(mOkButton.onClick, OnOkClick);
	}

	private void OnOkClick()
	{
		// Subscribers run before Close, so they receive the dialog while it is still open.
		if (OkClicked != null)
			OkClicked.Invoke(this);
		Close();
	}

	public override ViewType ViewType
	{
		get
		{
			return ViewType.Dialog;
		}
	}
}
