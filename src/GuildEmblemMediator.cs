using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models;

using JetBrains.Annotations;

using UnityEngine;

/// <summary>
/// A view for making a <see cref="Emblem"/> of a <see cref="Guilds.Models.Guild"/>.
/// </summary>
[PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof(GuildEmblemMediator), "DialogGuilds")]
public class GuildEmblemMediator : ViewBaseForViewModel<GuildEmblemViewModel>
{
	#region Serialize data
	
	/// <summary>
	/// Sets Emblem of guild, where is Symbol.
	/// </summary>
	[SerializeField] private UIIconInput _iconInput1 = null;

	/// <summary>
	/// Sets Emblem of guild, where is Shield.
	/// </summary>
	[SerializeField] private UIIconInput _iconInput2 = null;

	/// <summary>
	/// Sets Emblem of guild, where is Background.
	/// </summary>
	[SerializeField] private UIIconInput _iconInput3 = null;

	/// <summary>
	/// Where is Symbol have Background. It change color for Color manufacturer. 
	/// </summary>
	[SerializeField] private UIButton _backgroundColorButton = null;
	
	/// <summary>
	/// Where is Symbol have Shield. It change color for Color manufacturer. 
	/// </summary>
	[SerializeField] private UIButton _emblemColorButton = null;

	/// <summary>
	/// Where is Shield have Background. It change color for Color manufacturer.
	/// </summary>
	[SerializeField] private UIButton _symbolColorButton = null;

	/// <summary>
	/// Button for confirm Emblem editing.
	/// </summary>
	[SerializeField] private UIButton ConfirmEmblemEditButton = null;

	/// <summary>
	/// Button for cancel Emblem editing.
	/// </summary>
	[SerializeField] private UIButton CancelEmblemEditButton = null;

	#endregion

	/// <summary>
	/// For instantiate <see cref="GuildEmblemMediator"/> from prefab. 
	/// </summary>
	public GuildEmblemMediator()
	{
	}

	/// <summary>
	/// A Enum of GUi to Windows system for important navigation. 
	/// </summary>
	public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}

	public override void OnCreate()
	{
		base.OnCreate();

		// Each input's icon list must be set before its handler is attached, so the handler only
		// sees picks from the defined textures.
		_iconInput1.IconNames = ViewModel.GetSymbolsByDef();
		_iconInput1.CurrentIndexChanged +=
			() =>
			{
				// Writes into the view-model's emblem in place, then pushes it to the preview
				// child so the preview redraws.
				ViewModel.Emblem.Symbol.Icon = _iconInput1.CurrentIconName;
				ViewModel.UpdateDependentViewModel();
			};

		_iconInput2.IconNames = ViewModel.GetShieldsByDef();
		_iconInput2.CurrentIndexChanged +=
			() =>
			{
				ViewModel.Emblem.Shield.Icon = _iconInput2.CurrentIconName;
				ViewModel.UpdateDependentViewModel();
			};

		_iconInput3.IconNames = ViewModel.GetBackgroundsByDef();

		_iconInput3.CurrentIndexChanged +=
			() =>
			{
				ViewModel.Emblem.Background.Icon = _iconInput3.CurrentIconName;
				ViewModel.UpdateDependentViewModel();
			};

		Events.Map(ConfirmEmblemEditButton.onClick, OnConfirmEmblemEditButton);
		Events.Map(CancelEmblemEditButton.onClick, OnCancelEmblemEditButton);

		Events.Map(_backgroundColorButton.onClick, OnBackgroundColorButtonClick);
		Events.Map(_emblemColorButton.onClick, OnEmblemColorButtonClick);
		Events.Map(_symbolColorButton.onClick, OnSymbolColorButtonClick);
	}

	private void OnBackgroundColorButtonClick()
	{
		// This button edits the symbol's colour even though its name says background; the three
		// handlers pair buttons and parts crosswise, so keep the pairs together when renaming.
		OnSymbolClick(ViewModel.Emblem.Symbol, _backgroundColorButton);
	}

	private void OnEmblemColorButtonClick()
	{
		OnSymbolClick(ViewModel.Emblem.Shield, _emblemColorButton);
	}

	private void OnSymbolColorButtonClick()
	{
		OnSymbolClick(ViewModel.Emblem.Background, _symbolColorButton);
	}

	private void OnSymbolClick([NotNull]Emblem.ColoredIcon interestedColoredIcon, [NotNull]UIButton buttonForAnchor)
	{
		// Each click starts a new scenario bound to the chosen part; the button is kept only to
		// place the drop-down next to it.
		var scenarioViewModel = ViewModel.CreateChildViewModel<ColorButtonClickScenarioViewModel>();
		scenarioViewModel.InterestedColoredIcon = interestedColoredIcon;
		var view = Use<IGuiManager>().CreateView<ColorButtonClickScenarioView>(viewModel: scenarioViewModel);
		view.ButtonForAnchor = buttonForAnchor;
		view.parentView = this;
	    Use<IScenarioService>().StartScenario(view);
	}

	private void OnConfirmEmblemEditButton()
	{
		// The emblem is saved before switching back to the edit content, so the edit screen
		// already holds the new emblem.
		ViewModel.SaveEmblem();
		ViewModel.SetContentCaseCreate();
	}

	private void OnCancelEmblemEditButton()
	{
		// Cancel only switches content; edits stay in the icon view-model's copy until its Clear
		// is called.
		ViewModel.SetContentCaseCreate();
	}

	protected override void PrepareBindings()
	{
		Bind(() => Emblem, vm => vm.Emblem);
	}
	
	public class ColorButtonClickScenarioViewModel : ViewModelBase
	{
		public Emblem.ColoredIcon InterestedColoredIcon;

	    public ColorButtonClickScenarioViewModel(IServiceContainer container, IViewModelFactory factory)
	        : base(container, factory)
	    {
	    }
	}

	public class ColorButtonClickScenarioView : ScenarioBase<ColorButtonClickScenarioViewModel>
	{
		public UIButton ButtonForAnchor
		{
			get; 
			set;
		}

		// Set by the emblem view that starts the scenario, never serialized.
		[System.NonSerialized]
		public GuildEmblemMediator parentView;

		public override System.Collections.Generic.IEnumerable<IScenarioStep> Scenario()
		{
			// HACK: use unique object value to prevent reuse
			var view = Use<IGuiDropDownManager>().TryCreateView<GuildEmblemColorsDropDownDialogMediator>(null, null, null, false, ButtonForAnchor.GetInstanceID()); 

			if (view == null)
				yield break;

			var parentWidget = ButtonForAnchor.gameObject.GetComponentInChildren<UIWidget>();
			view.transform.position = parentWidget.gameObject.transform.position;
			// Fixed offset from the button's widget position, in local units, so the drop-down
			// sits beside the button.
			view.transform.localPosition += new Vector3(-126f, 35f, 0f);
			// Waits until the drop-down closes before reading the picked colour.
			yield return new SimpleScenarioStep<GuildEmblemColorsDropDownDialogMediator>(StepCondition.ViewClosed);

			// A null colour means the drop-down closed with no pick, so the emblem keeps its
			// colour.
			if (view.ColorString != null)
			{
				ViewModel.InterestedColoredIcon.Color = Guilds.Parsing.Converters.ColorConverter.HexToColor(view.ColorString);
				// The colour was changed inside the emblem, not reassigned, so the change has to
				// be announced by hand for bindings to refresh.
				parentView.ViewModel.PropertyChangeEmblem();
			}
		}
	}

	/// <summary>
	/// Binding Emblem and control Emblem display.
	/// </summary>
	public Emblem Emblem
	{
		get
		{
			return ViewModel.Emblem;
		}
		set
		{
			// A null emblem leaves the inputs showing the last emblem.
			if (value == null)
			{
				return;
			}

			UpdateEmblemIcon(value);
		}
	}

	private void UpdateEmblemIcon(Emblem emblem)
	{
		_iconInput1.CurrentIconName = emblem.Symbol.Icon;
		_iconInput1.CurrentIconColor = emblem.Symbol.Color;
		_iconInput2.CurrentIconName = emblem.Shield.Icon;
		_iconInput2.CurrentIconColor = emblem.Shield.Color;
		_iconInput3.CurrentIconName = emblem.Background.Icon;
		_iconInput3.CurrentIconColor = emblem.Background.Color;
	}
}
