/*
 * Drives one drop-down button interaction. Initialize stores the acceptor and id, asks the view
 * model whether there is anything to show, and creates the dialog mediator. Setting ParentWidget
 * or ArrowTarget on that mediator triggers its layout. Scenario activates the dialog, waits for it
 * to close, then hands the selected value to the acceptor. Close shuts the dialog if one exists,
 * otherwise the scenario itself.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class DropDownButtonScenario<T> : ScenarioBase<T> where T : DropDownButtonScenarioViewModel
{
	#region Constructors

	protected DropDownButtonScenario() { }

	#endregion

	#region Constants, Enums

	public enum ArrowTargetingType
	{
		ParentWidget,
		WorldPoint
	}

	#endregion

	#region Properties

	protected IDropDownButtonScenarioAcceptor BaseMediator { get; set; }
	protected DropDownButtonMediator DropDown;
	protected int Id;

	#endregion

	#region Public methods

	public void Initialize(UIWidget parentWidget, IDropDownButtonScenarioAcceptor baseMediator, int id)
	{
		BaseMediator = baseMediator;
		Id = id;
		// With no buttons DropDown is never created, so Scenario yields nothing and the acceptor
		// is never called.
		if (!ViewModel.IsAbleToShow) return;
		CreateDropDownMediator();
		// TryCreateView may produce no view; Unity's object truth test also treats a destroyed
		// mediator as false.
		if(DropDown) DropDown.ParentWidget = parentWidget;
	}

	public void Initialize(Vector3 arrowTargetWorldPoint, IDropDownButtonScenarioAcceptor baseMediator, int id)
	{
		BaseMediator = baseMediator;
		Id = id;
		if (!ViewModel.IsAbleToShow) return;
		CreateDropDownMediator();
		if(DropDown) DropDown.ArrowTarget = arrowTargetWorldPoint;
	}

	#endregion

	#region ScenarioBase implementation

	public override IEnumerable<IScenarioStep> Scenario()
	{
		if (!DropDown) yield break;
		DropDown.gameObject.SetActive(true);
		yield return new SimpleScenarioStep<DropDownButtonMediator>(StepCondition.ViewClosed);
		// DropDown is null here after Close() on this scenario, so in that case no result reaches
		// the acceptor.
		if (!DropDown) yield break;
		if (BaseMediator != null)
			BaseMediator.AcceptDropDownResult(DropDown.SelectedValue);
	}

	private void CreateDropDownMediator()
	{
		var p = ViewModel.CreateDropDownViewModel();
		DropDown = Use<IGuiDropDownManager>().TryCreateView<DropDownButtonMediator>(viewModel: p, sourceId: Id);
	}

	#endregion

    public override void Close()
	{
		if (DropDown != null)
		{
			// The field is cleared before the dialog's Close runs, so the check in Scenario after
			// the wait sees no dialog; base.Close is not called in this branch.
			var localDropDown = DropDown;
			DropDown = null;
			localDropDown.Close();
		}
		else
		{ 
			base.Close();
		}
	}
}

public class SimpleDropDownScenario : DropDownButtonScenario<DropDownButtonScenarioViewModel>
{

}
