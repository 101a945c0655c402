/*
 * Holds what a drop-down button dialog shows: its buttons, the default value, the side it opens to
 * and the arrow alignment. Each property raises a change notification when it is set. Every setter
 * is private, so callers outside the class can set these values only through Initialize.
 * Initialize assigns the button list last.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

public class DropDownButtonDialogViewModel : DropDownDialogViewModel
{		
    private List<DropDownValue> _buttonValues;
    private DropDownValue _defaultValue;
    private DropDownSide _dropDownSide;
    private ArrowAlign _arrowAlign;
	    		
	public DropDownButtonDialogViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) { }

    public List<DropDownValue> ButtonValues
    {
        get { return _buttonValues; }
        private set
        {
            // An empty list is rejected here. A null list fails earlier, with a
            // NullReferenceException on the Count read.
            if (value.Count == 0) throw new ArgumentOutOfRangeException("ButtonValues", "ButtonValues can't be empty!");
            _buttonValues = value;
            PropertyChanged(() => ButtonValues);
        }
    }

    public DropDownValue DefaultValue
    {
        get { return _defaultValue; }
        private set
        {
            _defaultValue = value;
            PropertyChanged(() => DefaultValue);
        }
    }

    public DropDownSide DropDownSide
    {
        get { return _dropDownSide; }
        private set
        {
            _dropDownSide = value;
            PropertyChanged(() => DropDownSide);
        }
    }

    public ArrowAlign ArrowAlign
    {
        get { return _arrowAlign; }
        private set
        {
            _arrowAlign = value;
            PropertyChanged(() => ArrowAlign);
        }
    }

    /// <summary>
    /// If the list is empty, the side, alignment and default have already been stored and notified
    /// before the ButtonValues setter throws.
    /// </summary>
    public void Initialize(List<DropDownValue> buttonValues, DropDownValue defaultValue, DropDownSide side, ArrowAlign align)
    {
        DropDownSide = side;
        ArrowAlign = align;
        DefaultValue = defaultValue;
        ButtonValues = buttonValues;
    }

}
