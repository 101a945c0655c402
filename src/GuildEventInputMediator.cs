/*
 * Drives the text input for posting guild events: the player types text, and Enter sends it
 * through the view-model and then clears the field. Awake wires the buttons and the input
 * callbacks. Each change passes the text to the view-model, and its derived values come back
 * through bindings that toggle the placeholder, the clear button, the Enter button and the whole
 * control. Typed characters are filtered one at a time by OnEventValidate.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;

using JetBrains.Annotations;

using UnityEngine;

/// <summary>
/// A view to Event input in Guild <see cref="DialogGuilds"/>.
/// </summary>
[PlatformSpecificView(RunPlatform.All, typeof(GuildEventInputMediator), "EventInput")]
public class GuildEventInputMediator : ViewBaseForViewModel<GuildEventInputViewModel>
{
	#region Serialize fields

	[SerializeField]
	private UIButton _enterButton;

	[SerializeField]
	private UILabel _eventLabel;

	[SerializeField]
	private UIInput _inputLabel;

	[SerializeField]
	private UIButton _clearButton;

	[SerializeField]
	private UILabel _placeholderLabel;

	#endregion

	/// <summary>
	/// For instantiate <see cref="GuildEventInputMediator"/> from prefab. 
	/// </summary>
	public GuildEventInputMediator()
	{
	}

	private void Awake()
	{
		_inputLabel.Start();

		Events.Map(_enterButton.onClick, OnEnter);
		Events.Map(_clearButton.onClick, OnClear);

		// Added as a delegate rather than through Events.Map; it is the per-character filter.
		_inputLabel.onValidate += OnEventValidate;
		Events.Map(_inputLabel.onChange, OnChange);
	}

	protected override void PrepareBindings()
	{
		base.PrepareBindings();

		Bind(() => IsEnabled, vm => vm.IsEnabled);
		Bind(() => PlaceholderVisibility, vm => vm.PlaceholderVisibility);
		Bind(() => ClearButtonVisibility, vm => vm.ClearButtonVisibility);
	}

	public void OnChange()
	{
		// The clear button is toggled here from the raw input value, and again later through the
		// ClearButtonVisibility binding.
		NGUITools.SetActive(_clearButton.gameObject, !string.IsNullOrEmpty(_inputLabel.value));

		// this is hack cause i didn't find other way, how to set character limit.
		_eventLabel.gameObject.GetComponent<UIInput>().characterLimit = 1000;
		// The view-model's InputLabel setter raises PlaceholderVisibility and
		// ClearButtonVisibility, which come back through the bindings.
		ViewModel.SetInputLabel(_inputLabel.value);
	}

	public bool IsEnabled
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			// Follows the view-model's IsEnabled, which is true only when the player's guild
			// member exists and may write events; otherwise the whole control is deactivated.
			gameObject.SetActive(value);
		}
	}

	private bool PlaceholderVisibility
	{
		get
		{
			return _placeholderLabel.gameObject.activeSelf;
		}
		set
		{
			_placeholderLabel.gameObject.SetActive(value);
			// Enter is enabled only while the placeholder is hidden, so empty text can't be sent
			// with the button.
			NGUIHelper.ButtonEnable(_enterButton, !value);
		}
	}

	private char OnEventValidate(string text, int cursorPosition, char c)
	{
		// Returning '\0' rejects the character. A space at position 0 is refused, and any other
		// character must be allowed by the current language. For example, ' ' at position 0 gives
		// '\0', while ' ' at position 3 passes if the language allows it.
		if (cursorPosition == 0 && c == ' ')
		{
			return '\0';
		}
		return Locale.Instance.CurrentLanguage.IsCharInputAllowed(c) ? c : '\0';
	}

	private void OnClear()
	{
		_inputLabel.Set(string.Empty, true);
	}

	public bool ClearButtonVisibility
	{
		get
		{
			return _clearButton.gameObject.activeSelf;
		}
		set
		{
			_clearButton.gameObject.SetActive(value);
		}
	}

	private void OnEnter()
	{
		// Sends the text of _eventLabel rather than _inputLabel.value, then empties the input.
		ViewModel.AnnouncementAddCommand(_eventLabel.text);
        OnClear();
    }

    #region Getters/Setters

    public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}

    #endregion
}
