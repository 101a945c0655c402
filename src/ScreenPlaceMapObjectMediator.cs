/*
 * Shows the confirm, cancel, rotate and optional move-to-archipelago buttons while an object is
 * being placed on the map. Init takes a ToolButton bitmask, and each button is shown and wired
 * only if its flag is set. Clicks record a PlaceDialogResult on the view model before acting
 * through ToolManager. The view model clears an in-progress transfer on cancel and opens the map.
 * Disposing always switches the tool back to click and clears its target.
 */
using System;
using UnityEngine;
using Garsatia;
using Garsatia.Gui;
using Garsatia.Core.Config;

[PlatformSpecificView(RunPlatform.All, typeof(ScreenPlaceMapObjectMediator), "ScreenPlaceMapObject")]
public class ScreenPlaceMapObjectMediator : ViewBaseForViewModel<ScreenPlaceMapObjectViewModel>, IBackButtonHandler
{
	private const string COMFIRM_BUTTON_ID = "ConfirmButton";
	private const string ROTATE_BUTTON_ID = "RotateButton";
	private const string CANCEL_BUTTON_ID = "CancelButton";
	private const string TO_ARCHIPELAGO_BUTTON_ID = "MoveToArchipelagoButton";

	[SerializeField]
	private Layout mLayout;
	[SerializeField]
	private LabeledButton mConfirmButton;
	[SerializeField]
	private LabeledButton mRotateButton;
	[SerializeField]
	private LabeledButton mCancelButton;
	[SerializeField]
	private LabeledButton mMoveToArchipelagoButton;

	/// <summary>
	/// Flags for the buttons to show; Init assigns this before InitButtons, which reads it.
	/// </summary>
	private ToolButton buttonsMask;

	public override ViewType ViewType
	{
		get
			{ return global::ViewType.Screen; }
	}

	protected override void OnDispose()
    {
        base.OnDispose();

        //перед закрытием решили всегда сбрасывать тулу и цель, чтобы ничего ненужного не происходило
        ToolManager.SwitchTool("click");
        ToolManager.ResetTarget();
    }
		
	public void Init (ToolButton _toolButtonsBitmask, ObjectDefinition _def)
	{
		buttonsMask = _toolButtonsBitmask;		
		InitButtons ();
	}

	public void Init (ToolButton _toolButtonsBitmask, DragonObjectModel _dom)
	{
		// The dragon overload stores the dragon first, so MoveToArchipelago can later open the map
		// in transfer mode for it.
		ViewModel.Init(_dom);
		Init(_toolButtonsBitmask, _dom.DefinitionBase);
	}
	

	
	private void InitButtons()
	{
		InitButton (ToolButton.CONFIRM, mConfirmButton, "confirm_button", OnConfirmClick);
		InitButton (ToolButton.CANCEL, mCancelButton, "cancel_button", OnCancelClick);
		InitButton (ToolButton.ROTATE, mRotateButton, "rotate_button", OnRotateClick);

		// Registered even when the mask hides the button, so tutorial steps can still find these
		// objects by id.
		RegisterTutorialObject (COMFIRM_BUTTON_ID, mConfirmButton.gameObject);
		RegisterTutorialObject (ROTATE_BUTTON_ID, mRotateButton.gameObject);
		RegisterTutorialObject (CANCEL_BUTTON_ID, mCancelButton.gameObject);

		// The archipelago button is optional, so it is registered only when it is assigned.
		if (mMoveToArchipelagoButton != null) {
			InitButton (ToolButton.TO_ARCHIPELAGO, mMoveToArchipelagoButton, "goto_map", OnMoveToArchipelagoClick);
			RegisterTutorialObject (TO_ARCHIPELAGO_BUTTON_ID, mMoveToArchipelagoButton.gameObject);
		}

		// Called after all visibility changes, so the layout is reset against the final set of
		// active buttons.
		UpdateButtonsLayout ();
	}
	
	void OnConfirmClick ()
	{
		TutorialLogger.Instance.LogEvent("confirm_place_object");
		ViewModel.PlaceResult =	PlaceDialogResult.Confirm;
		// The screen closes only when ToolManager accepts the placement. A rejected placement
		// leaves the screen open, with PlaceResult already set to Confirm.
		if (ToolManager.ConfirmTool()) 
		{
			Close ();
		}
	}
	
	void OnRotateClick ()
	{
        ToolManager.AdditionalAction(AdditionalAction.ROTATE);
	}
	
	void OnCancelClick ()
	{
		// Order: record the result, cancel the tool, clear any transfer, then close.
		ViewModel.PlaceResult =	PlaceDialogResult.Cancel;
		ToolManager.CancelTool();
		ViewModel.Cancel ();
		Close ();
	}

	void OnMoveToArchipelagoClick ()
	{
		ViewModel.PlaceResult =	PlaceDialogResult.MoveToOtherArcipelago;
		// Close is requested before the map is opened for the move.
		Close ();
		ViewModel.MoveToArchipelago ();
	}

	private void UpdateButtonsLayout ()
	{
		mLayout.ResetElements ();
	}
	
	private void InitButton(ToolButton _buttonType, LabeledButton _button, string _buttonLabel, EventDelegate.Callback _clickHandler)
	{
		// Missing buttons are skipped silently.
		if (_button == null) {
			return;
		}
		
		// With a mask of CONFIRM|CANCEL, the rotate button fails this test and is hidden without
		// getting a label or a handler.
		bool active = IsSet (_buttonType, buttonsMask) ;
		NGUITools.SetActive(_button.gameObject, active);
		
		if (active)
		{
			_button.Label.text = Locale.Instance.GetString(_buttonLabel);
			Events.Map(_button.Button.onClick, _clickHandler);
		}
	}

	private bool IsSet (ToolButton _flag, ToolButton _mask)
	{
		return ((_mask & _flag) != 0);
	}

    #region IBackButtonHandler implementation

    public void OnBackButton()
    {
		// The back key behaves exactly like the Cancel button.
		OnCancelClick ();
    }

    #endregion
}

public class ScreenPlaceMapObjectViewModel : ViewModelBase
{
	public ScreenPlaceMapObjectViewModel(Container container, IViewModelFactory factory)
		: base(container, factory)
	{}

	public PlaceDialogResult PlaceResult
	{get;set;}

	private DragonObjectModel _dragon;

	public void Init(DragonObjectModel dragon)
	{
		if (dragon == null)
		{
			throw new ArgumentNullException("dragon");
		}

		_dragon = dragon;
	}

	public void Cancel()
	{
		IObjectTransferService transferService = this.Use<IObjectTransferService>();
		// Only an active transfer has an object to clear; otherwise Cancel does nothing.
		if (transferService.TransferInProgress)
		{
			transferService.ClearObject();
		}
	}

	public void MoveToArchipelago()
	{
		IScreenMapServices mapService = this.Use<IScreenMapServices>();
		// Without a dragon from Init, the plain map is shown instead of transfer mode.
		if (_dragon != null)
		{
			mapService.ShowMapInTransferMode (_dragon);
		}
		else
		{
			mapService.ShowMap ();
		}
	}
}
