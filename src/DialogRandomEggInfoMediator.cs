/*
 * Shows the info dialog for a random egg. InitForInfo maps the close button and hands the dragon
 * definition to the view model. The view model's change notifications then drive the bound
 * setters, which load the preview texture, fill the three labels and build one child item view per
 * dragon key under the grid. Getters read from the view model, and setters only push values into
 * widgets.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Tools;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogRandomEggInfoMediator), ViewName.DialogRandomEggInfo)]
public class DialogRandomEggInfoMediator : ViewBaseForViewModel<DialogRandomEggInfoViewModel>, IInfoView {
	[SerializeField]
	protected TextureLoaderMediator PreviewLoader;
	[SerializeField]
	protected UIButton CloseButton;
	[SerializeField] 
	protected UILabel DragonNameLabel;
	[SerializeField] 
	protected UILabel Description;
	[SerializeField]
	protected UILabel TimeToGrowth;
	[SerializeField] 
	protected UIGrid DragonsPivot;

	public override ViewType ViewType {
		get { return ViewType.Dialog; }
	}

	protected override void PrepareBindings() {
		base.PrepareBindings();
		Bind(() => IconName, (DialogRandomEggInfoViewModel x) => x.IconName);
		Bind(() => DragonName, (DialogRandomEggInfoViewModel x) => x.DragonName);
		Bind(() => DescriptionText, (DialogRandomEggInfoViewModel x) => x.Description);
		Bind(() => TimeToGrowthText, (DialogRandomEggInfoViewModel x) => x.TimeToGrowth);
		Bind(() => Dragons, (DialogRandomEggInfoViewModel x) => x.Dragons);
	}

	public string IconName
	{
		get { return ViewModel.IconName; }
		// The setter ignores its current state and only starts a texture load for the new icon id.
		set { PreviewLoader.LoadTexture(value, false); }
	}

	public string DragonName
	{
		get { return ViewModel.DragonName; }
		set { DragonNameLabel.text = value; }
	}

	public string DescriptionText
	{
		get { return ViewModel.Description; }
		set { Description.text = value; }
	}

	public string TimeToGrowthText
	{
		get { return ViewModel.TimeToGrowth; }
		set { TimeToGrowth.text = value; }
	}

	public IEnumerable<string> Dragons
	{
		get { return ViewModel.Dragons; }
		set
		{
			// Each key in the sequence gets its own child view, created through CreateDragon in
			// enumeration order.
			value.ForEach(CreateDragon);
		}
	}

	private void CreateDragon(string dragon)
	{
		// The child view is parented to the grid's GameObject and gets a view model built by the
		// dialog's view model for that dragon key.
		this.Use<IGuiManager>().CreateView<DragonItemInfoMediator>(DragonsPivot.gameObject, null,
			ViewModel.CreateDraonInfoVM(dragon));
	}

	public void InitForInfo(IObjectDefinitionDescription description)
	{
		Events.Map(CloseButton.onClick, Close);

		// The cast throws InvalidCastException if the InfoDefinition is not a DragonDefinition.
		// Calling Initialize then raises the notifications that fill the widgets.
		ViewModel.Initialize( (DragonDefinition)description.InfoDefinition);
	}
}
