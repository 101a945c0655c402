/*
 * Dialog that lets the player pick one of two breeding caves and moves the map selection to it.
 * Bindings copy three view-model values into the view: two progress records that show or hide each
 * cave's bar, and a text key whose presence shows a restore label and recolors the desert entry.
 * The first cave button always navigates to its cave. The desert button branches on the view
 * model's DesertState and opens the building market when there is no island. Each navigation
 * raises OnChosenCave first and then closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof (DialogChooseBreedingView), "DialogChooseBreeding")]
public class DialogChooseBreedingView : ViewBaseForViewModel<ChooseBreedingViewModel>
{
	[SerializeField] private UIButton    _firstBreedingCaveButton;
	[SerializeField] private UIButton    _desertBreedingCaveButton;
	[SerializeField] private UIButton    _close;
	[SerializeField] private UIButton    _upperClose;
	[SerializeField] private UILabel     _restoreLabel;
	[SerializeField] private FilledProgressBar _firstBCProgress;
	[SerializeField] private FilledProgressBar _desertBCProgress;
	[SerializeField] private GameObject  _desertScrollObject;
	/// <summary>
	/// Created in Awake with gray. NoLabelText's setter calls it on both branches, so it has to
	/// exist before the first bound value arrives.
	/// </summary>
	private ColorEffectHelper _desertSctollColoriser;
	private ProgressBarData _firstCaveProgress;
	private ProgressBarData _desertCaveProgress;
	private string _noLabelText;
	/// <summary>
	/// Starts as an empty lambda, so it can be invoked without a null check even when nothing is
	/// subscribed.
	/// </summary>
	public event Action OnChosenCave = () => { };

	public DialogChooseBreedingView()
	{
	}

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	private void Awake()
	{
		_desertSctollColoriser = new ColorEffectHelper(_desertScrollObject, Color.gray);
	}

	public override void OnCreate()
	{
		base.OnCreate();
		EventDelegate.Add(_close.onClick,  Close);
		EventDelegate.Add(_upperClose.onClick,  Close);
		EventDelegate.Add(_firstBreedingCaveButton.onClick,  GotoFirst);
		EventDelegate.Add(_desertBreedingCaveButton.onClick,  GotoDesert);
	}

	protected override void PrepareBindings()
	{
		base.PrepareBindings();
		Bind(() => NoLabelText, vm => vm.NoLabelText);
		Bind(() => FirstCaveProgress, vm => vm.FirstCaveProgress);
		Bind(() => DesertCaveProgress, vm => vm.DesertCaveProgress);
	}

	public ProgressBarData FirstCaveProgress
	{
		get { return _firstCaveProgress; }
		set
		{			
			_firstCaveProgress = value;
			// A null value hides the bar entirely. A non-null value shows the bar and copies its
			// Progress and LabelText into it.
			NGUITools.SetActive(_firstBCProgress.gameObject, value != null);
			if (value != null)
			{
				_firstBCProgress.SetProgress(value.Progress);
				_firstBCProgress.SetText(value.LabelText);
			}
		}
	}

	public ProgressBarData DesertCaveProgress
	{
		get { return _desertCaveProgress; }
		set
		{			
			_desertCaveProgress = value;
			NGUITools.SetActive(_desertBCProgress.gameObject, value != null);
			if (value != null)
			{
				_desertBCProgress.SetProgress(value.Progress);
				_desertBCProgress.SetText(value.LabelText);
			}
		}
	}

	public string NoLabelText
	{
		get { return _noLabelText; }
		set
		{
			_noLabelText = value;
			NGUITools.SetActive(_restoreLabel.gameObject, value != null);
			if (value != null)
			{
				// For a non-null key, the restore label and the desert button are passed to the
				// colorizer, and the label shows the Locale lookup of the key. A null key hides
				// the label and undoes the coloring with RollBackColor.
				_desertSctollColoriser.SetColor(new List<GameObject>() {_restoreLabel.gameObject, _desertBreedingCaveButton.gameObject});
				_restoreLabel.text = Locale.Get(value);
			}
			else _desertSctollColoriser.RollBackColor();
		}
	}

	private void GotoDesert()
	{				
		switch (ViewModel.DesertState)
		{
			case BreedingState.NoIsland:
				// With no island, the market dialog opens on Buildings with all filters, pointed
				// at DesertIsleType. OnChosenCave is not raised in this branch.
				var noIslandDialog = Use<IGuiManager>().CreateView<DialogMarketMediatorBase>(null, null, null);

				noIslandDialog.Init(MarketCategories.Buildings, MarketCategoriesFilters.All, ViewModel.DesertIsleType, true, true);
				Close();
				break;
			case BreedingState.NotCleaned:
			case BreedingState.Busy:
			case BreedingState.ReadyToGo:								
				// Each of the three states above is treated as an existing cave: listeners are
				// notified, then the map selects DesertCaveID.
				OnChosenCave();
				Use<INavigationService>().SelectObject(ViewModel.DesertCaveID, string.Empty);
				Close();
				break;
			default:
				// Any DesertState other than the four handled ones throws.
				throw new ArgumentOutOfRangeException();
		}		
	}

	private void GotoFirst()
	{
		OnChosenCave();
		Use<INavigationService>().SelectObject(ViewModel.FirstCaveId, string.Empty);
		Close();
	}
}
