/*
 * Lays out and places a drop-down dialog whose background arrow points at a parent widget or a
 * world point, and records which button the user picked. Setting ParentWidget or ArrowTarget runs
 * the whole pipeline. DetermineSide picks Left or Right and anchors the background sprites for
 * that side. Redraw then caches the screen corners and builds one button per view-model value.
 * Last, the dialog is positioned so the arrow meets the target, then shifted back inside the
 * screen. A button click stores its value in SelectedValue and closes the view.
 */
using System;
using System.Collections.Generic;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DropDownButtonMediator), "DropDownButtonDialog")]
public class DropDownButtonMediator : DropDownDialogMediatorBase<DropDownButtonDialogViewModel>
{
	#region Constants
	
	/// <summary>
	/// Distance in UI units from the top of the dialog bounds to the arrow point for
	/// ArrowAlign.Top.
	/// </summary>
	private const int MinOffsetTop = 38;
	/// <summary>
	/// Distance above the bottom of the bounds for ArrowAlign.Bot, and also the gap between stacked
	/// button labels.
	/// </summary>
	private const int MinOffsetBottom = 28;
	#endregion

	#region Inspector variables

	[SerializeField] private Transform _dialog;
	[SerializeField] private UILabel _buttonLabel;
	[SerializeField] private UISprite _buttonBackground;
	[SerializeField] private GameObject _buttonObject;
	[SerializeField] private ColoredButton _button;

	#endregion

	#region Fields

	/// <summary>
	/// Every button label in stacking order, starting with _buttonLabel; ResetButtonsAnchors walks
	/// this list.
	/// </summary>
	private List<UIRect> _buttonsLabels = new List<UIRect>();
	private UIWidget _parentWidget;
	/// <summary>
	/// World-space bottom-left and top-right screen corners, filled by Redraw and read by
	/// DetermineSide and CalculateInScreenOffset.
	/// </summary>
	private Vector3[] _screenCorners = new Vector3[2];

	private DropDownSide _side = DropDownSide.Auto;
	private Vector3 _arrowTarget;

	#endregion

	#region Properties

	/// <summary>
	/// Set by button clicks just before Close; scenarios read it once the view has closed.
	/// </summary>
	public DropDownValue SelectedValue { get; set; }

	public UIWidget ParentWidget
	{
		get { return _parentWidget; }
		set
		{
			_parentWidget = value;
			// Side and anchors come first, so the bottom-anchor target that Redraw sets to the
			// last button label replaces the one SetAnchoresForSide assigns.
			DetermineSide(value);
			Redraw();
			PlaceDialogNextToParentWidget();
		}
	}

	public Vector3 ArrowTarget
	{
		get { return _arrowTarget; }
		set
		{
			_arrowTarget = value;
			DetermineSide(value);
			Redraw();
			PlaceNextToPosition(value);
		}
	}

	#endregion

	#region Private methods

	private void DetermineSide(Vector3 targetPoint)
	{
		if (ViewModel.DropDownSide != DropDownSide.Auto) _side = ViewModel.DropDownSide;
		else
		{
			// Auto opens toward the far side of the screen. With corner x values -2 and 2 the
			// midpoint is 0, so a target at x = 0.5 gives Left and x = -0.5 gives Right.
			_side = targetPoint.x > (_screenCorners[0].x + _screenCorners[1].x)/2 ? DropDownSide.Left : DropDownSide.Right;
		}
		SetAnchoresForSide();
	}

	private void DetermineSide(UIWidget widget)
	{
		if (ViewModel.DropDownSide != DropDownSide.Auto) _side = ViewModel.DropDownSide;
		else
		{
			// A null widget always resolves Auto to Right.
			_side = widget != null && widget.worldCenter.x > (_screenCorners[0].x + _screenCorners[1].x)/2 ? DropDownSide.Left : DropDownSide.Right;
		}
		SetAnchoresForSide();
	}

	#endregion

	protected override void PrepareBindings()
	{
		// SelectedValue is bound to the view model's DefaultValue, so closing without a click, for
		// example by the back button, leaves it at whatever the binding supplied.
		this.Bind(() => SelectedValue, vm => vm.DefaultValue);
	}

	#region Public methods
	/// <summary>
	/// Takes a Vector2, so the z of ArrowTarget is dropped. The dialog is moved so that a point
	/// chosen by ArrowAlign lands on the target. It is then shifted by CalculateInScreenOffset, and
	/// the arrow follows only horizontally.
	/// </summary>
	internal void PlaceNextToPosition( Vector2 arrowTargetPosition )
	{
	    var bounds = NGUIMath.CalculateRelativeWidgetBounds(_dialog);

	    Vector2 arrowPosition;
        Vector2 dialogOffsetToArrow;
        switch (_side)
        {
            case DropDownSide.Right:
                BackgroundArrow.flip = UIBasicSprite.Flip.Nothing;
                arrowPosition = arrowTargetPosition;
                switch (ViewModel.ArrowAlign)
                {
				case ArrowAlign.Top:
					// The chosen point is the right edge of the bounds, MinOffsetTop below the
					// top, expressed as a world offset from the dialog's pivot.
					dialogOffsetToArrow = _dialog.TransformPoint(new Vector3(bounds.max.x, bounds.max.y - MinOffsetTop)) -
					                      _dialog.position;
					break;						                      
				case ArrowAlign.Middle:
					dialogOffsetToArrow = _dialog.TransformPoint(bounds.center) - _dialog.position;
					break;						                      
				case ArrowAlign.Bot:
					// The chosen point is the left edge of the bounds, MinOffsetBottom above the
					// bottom.
					dialogOffsetToArrow = _dialog.TransformPoint(new Vector3(bounds.min.x, bounds.min.y + MinOffsetBottom)) -
					                      _dialog.position;
					break;						                      
				default:
					throw new ArgumentOutOfRangeException("ArrowAlign", ViewModel.ArrowAlign, null);
                }
                break;
            
            case DropDownSide.Left:
                BackgroundArrow.flip = UIBasicSprite.Flip.Horizontally;
                // The vector from the arrow's pivot to the middle of its edge at
                // worldCorners[2].x; subtracting it puts that edge, not the pivot, on the target.
                var arrowOffset = new Vector2(BackgroundArrow.worldCorners[2].x, BackgroundArrow.worldCenter.y) - (Vector2)BackgroundArrow.transform.position;
                arrowPosition = arrowTargetPosition - arrowOffset;
                switch (ViewModel.ArrowAlign)
                {
				case ArrowAlign.Top:
					dialogOffsetToArrow = _dialog.TransformPoint(new Vector3(bounds.max.x, bounds.max.y - MinOffsetTop)) -
					                      _dialog.position;
					break;						                      
				case ArrowAlign.Middle:
					dialogOffsetToArrow = _dialog.TransformPoint(bounds.center) - _dialog.position;
					break;						                      
				case ArrowAlign.Bot:
					dialogOffsetToArrow = _dialog.TransformPoint(new Vector3(bounds.min.x, bounds.min.y + MinOffsetBottom)) -
					                      _dialog.position;
					break;						                      
				default:
					throw new ArgumentOutOfRangeException("ArrowAlign", ViewModel.ArrowAlign, null);
                }
                break;
            default:
                throw new ArgumentException("DropDownSide", _side.ToString());
        }

	    // Subtracting the offset puts the chosen point inside the dialog exactly on the target.
	    var dialogPosition = arrowTargetPosition - dialogOffsetToArrow;
	    transform.position = dialogPosition;
        BackgroundArrow.transform.position = arrowPosition;

        // Anchored sprites are refreshed before measuring, so the on-screen check sees the bounds
        // at the new position.
        ResetBackgroundAnchors();

	    var offset = CalculateInScreenOffset();

        transform.position = dialogPosition + offset;

		ResetButtonsAnchors();

		// Only the x shift is applied, so the arrow keeps the target's height while the body
		// slides vertically to stay on screen.
		BackgroundArrow.transform.position = new Vector3(arrowPosition.x + offset.x, arrowPosition.y);

	    ResetBackgroundAnchors();
	}



	private void ResetBackgroundAnchors()
	{
        BackgroundTop.ResetAnchors();
	    BackgroundTop.UpdateAnchors();
        BackgroundBottom.ResetAnchors();
	    BackgroundBottom.UpdateAnchors();
        BackgroundArrow.ResetAnchors();
	    BackgroundArrow.UpdateAnchors();

		// The first button label is anchored against the arrow horizontally, so it is refreshed
		// together with the background sprites.
		_buttonLabel.ResetAnchors();
		_buttonLabel.UpdateAnchors();
	}

	private void ResetButtonsAnchors()
	{
		foreach (var label in _buttonsLabels)
		{
			label.ResetAnchors();
			label.UpdateAnchors();
		}
	}
	
	/// <summary>
	/// The screen corners come from the GUI camera: the world points of screen pixel (0,0) and
	/// (width,height). The bottom sprite's lower edge is anchored to the last created label, so the
	/// background grows with the number of buttons.
	/// </summary>
	internal void Redraw()
	{
		var uiCamera = GuiManager.Camera;
		_screenCorners[0] = uiCamera.ScreenToWorldPoint(Vector3.zero);
		_screenCorners[1] = uiCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));

		var lastButtonTransform = CreateButtons();
		BackgroundBottom.bottomAnchor.target = lastButtonTransform;
		BackgroundBottom.ResetAnchors();
		BackgroundBottom.UpdateAnchors();
	}

	private void PlaceDialogNextToParentWidget()
	{
        // Without a parent widget there is no target, and nothing is moved.
        if (ParentWidget == null) return;

		switch (_side)
		{
			case DropDownSide.Left:
				// Left puts the arrow at the widget's left edge (worldCorners[0]); Right puts it
				// at the right edge (worldCorners[2]). Both use the widget's vertical center.
				_arrowTarget = new Vector2(ParentWidget.worldCorners[0].x, ParentWidget.worldCenter.y);
				break;

			case DropDownSide.Right:
                _arrowTarget = new Vector2(ParentWidget.worldCorners[2].x, ParentWidget.worldCenter.y);
				break;

			// DetermineSide replaces Auto with Left or Right before this runs, so only some other
			// DropDownSide value reaches this branch.
			default:
				throw new ArgumentOutOfRangeException();
		}

		PlaceNextToPosition(_arrowTarget);
	}

    /// <summary>
    /// The first value reuses the button already in the prefab. Every later value instantiates
    /// _buttonObject as a child, and its label's top edge sits MinOffsetBottom (28) below the
    /// previous label's bottom edge. Index 0 is read unguarded, which depends on the ButtonValues
    /// setter refusing empty lists. Returns the transform of the lowest label.
    /// </summary>
    private Transform CreateButtons()
    {
		UILabel lastLabel = _buttonLabel;
		_buttonLabel.text = Use<ILocale>().GetString(ViewModel.ButtonValues[0].Locale);
		_button.CurrentColor = ViewModel.ButtonValues[0].ButtonColor;

		_buttonsLabels.Add(_buttonLabel);
		for (int i = 1; i < ViewModel.ButtonValues.Count; i++)
		{
			GameObject instantiatedButton = NGUITools.AddChild(gameObject, _buttonObject);
			UILabel label = instantiatedButton.GetComponentInChildren<UILabel>();
			label.topAnchor.target = lastLabel.transform;
			// Relative 0 anchors to the bottom edge of the previous label, and the negative
			// absolute pushes this one below it.
			label.topAnchor.relative = 0;
			label.topAnchor.absolute = - MinOffsetBottom;
			label.ResetAnchors();
			label.UpdateAnchors();
			label.text = Use<ILocale>().GetString(ViewModel.ButtonValues[i].Locale);
			
			var button = instantiatedButton.GetComponentInChildren<ColoredButton>();
			button.CurrentColor = ViewModel.ButtonValues[i].ButtonColor;
			button.UpdateImmidiate();
			// The value is copied into a per-iteration local; a closure over i would read the
			// shared loop variable's final value at click time.
			DropDownValue selectedValue = ViewModel.ButtonValues[i];
			Events.Map(button.onClick, () =>
			{
				SelectedValue = selectedValue;
				Close();
			});

			lastLabel = label;
			label.ResetAnchors();
			label.UpdateAnchors();
			_buttonsLabels.Add(label);
		}

		// The prefab button always selects the first value.
		Events.Map(_button.onClick, () =>
		{
			SelectedValue = ViewModel.ButtonValues[0];
			Close();
		});

		return lastLabel.transform;
    }

	/// <summary>
	/// Each Set call takes a target, a relative edge (0 = left or bottom, 1 = right or top) and an
	/// absolute offset. The top sprite spans the arrow's width, with its bottom on the arrow's top
	/// and its top 25 units above the first label. The bottom sprite hangs from the arrow's bottom
	/// to 25 units below the label. Only the horizontal insets differ between sides. For Left, for
	/// example, the top sprite's left edge is the arrow's left minus 3 (-11 + 8) and its right edge
	/// is the arrow's right minus 11.
	/// </summary>
	private void SetAnchoresForSide()
	{
		switch (_side)
		{
			case DropDownSide.Left:
				{
					BackgroundTop.leftAnchor.Set(BackgroundArrow.transform, 0f, -11f + 8);
					BackgroundTop.rightAnchor.Set(BackgroundArrow.transform, 1f, -11f);
					BackgroundTop.bottomAnchor.Set(BackgroundArrow.transform, 1f, 0f);
					BackgroundTop.topAnchor.Set(_buttonLabel.transform, 1f, 25f);

					BackgroundBottom.leftAnchor.Set(BackgroundArrow.transform, 0f, -11f + 8);
					BackgroundBottom.rightAnchor.Set(BackgroundArrow.transform, 1f, -11f);
					BackgroundBottom.bottomAnchor.Set(_buttonLabel.transform, 0f, -25f);
					BackgroundBottom.topAnchor.Set(BackgroundArrow.transform, 0f, 0f);

					// The arrow is left unanchored so PlaceNextToPosition can move it freely.
					BackgroundArrow.SetAnchor(null);
					
					_buttonLabel.leftAnchor.Set(BackgroundArrow.transform, 0f, 20f);
					_buttonLabel.rightAnchor.Set(BackgroundArrow.transform, 1f, -33f);
					
					// The label's vertical anchors are cleared, so its height is not tied to the
					// arrow and the backgrounds follow the label instead.
					_buttonLabel.bottomAnchor.target = null;
					_buttonLabel.topAnchor.target = null;
					break;
				}

			case DropDownSide.Right:
				{
					BackgroundTop.leftAnchor.Set(BackgroundArrow.transform, 0f, 9f);
					BackgroundTop.rightAnchor.Set(BackgroundArrow.transform, 1f, 0f);
					BackgroundTop.bottomAnchor.Set(BackgroundArrow.transform, 1f, 0f);
					BackgroundTop.topAnchor.Set(_buttonLabel.transform, 1f, 25f);

					BackgroundBottom.leftAnchor.Set(BackgroundArrow.transform, 0f, 9f);
					BackgroundBottom.rightAnchor.Set(BackgroundArrow.transform, 1f, 0f);
					BackgroundBottom.bottomAnchor.Set(_buttonLabel.transform, 0f, -25f);
					BackgroundBottom.topAnchor.Set(BackgroundArrow.transform, 0f, 0f);

					BackgroundArrow.SetAnchor(null);
					
					_buttonLabel.leftAnchor.Set(BackgroundArrow.transform, 0f, 38f);
					_buttonLabel.rightAnchor.Set(BackgroundArrow.transform, 1f, -27f);

					_buttonLabel.bottomAnchor.target = null;
					_buttonLabel.topAnchor.target = null;
					break;
				}
			default:
				throw new ArgumentOutOfRangeException("side", _side, null);
		}

		ResetBackgroundAnchors();
	}

	/// <summary>
	/// Returns the shift that moves the dialog's absolute bounds back inside the cached screen
	/// corners. For example, with corners x -2 and 2 and bounds min.x -2.5, xOffset is 0.5. The
	/// checks use else-if, so a dialog wider or taller than the screen is only aligned to the left
	/// or bottom edge.
	/// </summary>
	private Vector2 CalculateInScreenOffset()
	{
		var arrowBounds = NGUIMath.CalculateAbsoluteWidgetBounds(_dialog);

		var xOffset = 0f;
		var yOffset = 0f;

		//помещаем frame внутрь экрана
		if (arrowBounds.min.x < _screenCorners[0].x)
		{
			xOffset = _screenCorners[0].x - arrowBounds.min.x;
		}
		else if (arrowBounds.max.x > _screenCorners[1].x)
		{
			xOffset = _screenCorners[1].x - arrowBounds.max.x;
		}

		if (arrowBounds.min.y < _screenCorners[0].y)
		{
			yOffset = _screenCorners[0].y - arrowBounds.min.y;
		}
		else if (arrowBounds.max.y > _screenCorners[1].y)
		{
			yOffset = _screenCorners[1].y - arrowBounds.max.y;
		}

		return new Vector2(xOffset, yOffset);
	}

	#endregion
}
