/*
 * Base for tournament dialog tabs. Init stores the owning dialog for later use, and Refresh is an
 * empty hook that tabs override to redraw. Disposal unmaps every mapped event before the base
 * cleanup runs.
 */
using System;
using Assets.Scripts.GameData.ViewModels;
using UnityEngine;

public class DLFTournamentTabBase<T> : ViewBaseForViewModel<T>, IDisposable, IDLFTournamentTabBase
	where T : DLFTournamentTabBaseViewModel
{
	public DLFDialogTournamentMediator DialogTournamentMediator { get; protected set; }

	public virtual void Init(DLFDialogTournamentMediator dialogTournamentMediator)
	{
		DialogTournamentMediator = dialogTournamentMediator;
	}

	public override ViewType ViewType
	{
		get { return ViewType.ChildComponent; }
	}

	protected override void OnDispose()
	{
		Events.UnmapAll();

		base.OnDispose();
	}

	public virtual void Refresh()
	{
	}
}
