using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameData.ViewModels;

/// <summary>
/// One archipelago on the league map: its islands, the stars for the islands the player owns, the
/// "soon" label while none of its islands can be had yet, and during an object transfer whether
/// the archipelago has room for it.
/// </summary>
public class ArchipelagoViewModel : ViewModelBase
{
	private const int MAX_STARS = 3;

	private ArchipelagoDefinition _definition;

	public ArchipelagoViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{
	}

	public void Init(ArchipelagoDefinition definition)
	{
		_definition = definition;
		UpdateBindings();
	}

	public IEnumerable<ArchipelagoIslandViewModel> Inslands
	{
		get { return Children.OfType<ArchipelagoIslandViewModel>(); }
	}

	private DLFScreenLeagueViewModel Root
	{
		get { return FindParent<DLFScreenLeagueViewModel>(); }
	}

	public bool IsVisible
	{
		get { return _definition != null; }
	}

	public bool IsTransferMode
	{
		get { return Use<IObjectTransferService>().TransferInProgress; }
	}

	/// <summary>Islands the player owns here, at most three (an island counts once it has its definition,
	/// which it gets after the archipelago).</summary>
	public int StarsCount
	{
		get { return System.Math.Min(MAX_STARS, Inslands.Count(i => i.Definition != null && i.PlayerHasIsland)); }
	}

	public bool IsVisibleSoonLabel
	{
		get { return _definition != null && Inslands.Any() && Inslands.All(i => i.Definition != null && i.IslandLockedByDef); }
	}

	public bool IsVisibleStars
	{
		get { return IsVisible && !IsVisibleSoonLabel && !IsTransferMode; }
	}

	private bool HasPlace
	{
		get { return _definition != null && Root != null && Root.CheckArchipelagoHasPlace(_definition.TypeId); }
	}

	public bool ShowNoPlaceLabel
	{
		get { return IsTransferMode && !HasPlace; }
	}

	public bool ShowAvailableSpaceArrow
	{
		get { return IsTransferMode && HasPlace; }
	}

	/// <summary>
	/// Goes to the first island of the archipelago that can be entered (or, during a transfer,
	/// that takes the object).
	/// </summary>
	public void GotoArchipelag()
	{
		var island = IsTransferMode
			? Inslands.FirstOrDefault(i => i.CanMoveObjectHere(true))
			: Inslands.FirstOrDefault(i => i.IslandAvailableForEnter);
		if (island != null)
		{
			island.GotoArhipelag();
		}
	}

	public void UpdateBindings()
	{
		PropertyChanged(() => IsVisible);
		PropertyChanged(() => IsVisibleSoonLabel);
		PropertyChanged(() => IsVisibleStars);
		PropertyChanged(() => ShowNoPlaceLabel);
		PropertyChanged(() => ShowAvailableSpaceArrow);
		PropertyChanged(() => IsTransferMode);
		PropertyChanged(() => StarsCount);
	}
}
