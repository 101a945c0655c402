/*
 * Scenario-side settings for a drop-down button: the values, default, side and alignment.
 * CreateDropDownViewModel copies these into a child dialog view model. Initialize must run first,
 * since IsAbleToShow and subclasses read ButtonValues.
 */
using System.Collections.Generic;
using System.Linq;

public class DropDownButtonScenarioViewModel : ViewModelBase
{
	protected List<DropDownValue> ButtonValues;
	protected DropDownValue DefaultValue;
	protected DropDownSide DropDownSide;
	protected ArrowAlign ArrowAlign;

	#region Constructors
    public DropDownButtonScenarioViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) { }
	#endregion

	#region Properties

	/// <summary>
	/// Before Initialize, ButtonValues is null and Any throws ArgumentNullException.
	/// </summary>
	internal bool IsAbleToShow { get { return ButtonValues.Any(); } }

	#endregion

	internal void Initialize(List<DropDownValue> buttonValues = null, DropDownValue defaultValue = null, DropDownSide side = DropDownSide.Right, ArrowAlign align = default(ArrowAlign))
	{
		DropDownSide = side;
		ArrowAlign = align;
		DefaultValue = defaultValue;
		// A null list becomes an empty one, which makes IsAbleToShow false rather than throwing.
		ButtonValues = buttonValues ?? new List<DropDownValue>();
	}

	internal DropDownButtonDialogViewModel CreateDropDownViewModel()
	{
		var viewModel = CreateChildViewModel<DropDownButtonDialogViewModel>();
		// The dialog view model gets this same list object, so the dialog sees buttons added
		// before this call.
		viewModel.Initialize(ButtonValues, DefaultValue, DropDownSide, ArrowAlign);
		return viewModel;
	}
}
