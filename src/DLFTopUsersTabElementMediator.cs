/*
 * Shows the tournament leaderboard tab as a vertical carousel. Refresh clears the old rows,
 * creates the carousel handler on first use and asks the view model for the top list. The
 * TopIsReady binding then calls InitCarousel, which loads the data into the carousel and hides the
 * loading throbber. The carousel builds each row through CreateElementMediator, giving every row
 * its own child view model.
 */
using System.Collections.Generic;
using Assets.DLF.Scripts.GUI.DLFDialogTournament;
using Assets.Scripts.GameData.ViewModels;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof (DLFTopUsersTabElementMediator), "DLFTopUsersTabElement")]
public class DLFTopUsersTabElementMediator : DLFTournamentTabBase<DLFTopUsersVM>, ICarouselItemFactory<DLFUsersTopSelectionListElementMediator.Data>
{
	public CarouselHandler<DLFUsersTopSelectionListElementMediator.Data> mCarouselHandler { get; private set; }
	public string LastSelectedId { get; private set; }

	[SerializeField] private GameObject mDotListElementPrefab;

	[SerializeField] private UIGrid mTopGrid;
	[SerializeField] private UIScrollView mDraggablePanel;
	[SerializeField] private UIPanel mDraggablePanelPanel;

	[SerializeField] private ThrobberMediator mLoaderThrobber;

	bool _alreadyShow;

	#region Bindings

	private bool TopIsReady
	{
		get { return false; }
		set
		{
			// Only a true value triggers a fill. False leaves the carousel as it is.
			if (value) InitCarousel();
		}
	}

	#endregion

	public ICarouselItem<DLFUsersTopSelectionListElementMediator.Data> CreateElementMediator(
		GameObject parent,
		DLFUsersTopSelectionListElementMediator.Data item,
		GameObject pref = null)
	{
		DLFUsersTopSelectionListElementViewModel itemVM = ViewModel.CreateChildViewModel<DLFUsersTopSelectionListElementViewModel>();
		itemVM.SetItem(item);
		return Use<IGuiManager>().CreateView<DLFUsersTopSelectionListElementMediator>(parent, null, itemVM);
	}

	protected override void PrepareBindings()
	{
		Bind(() => TopIsReady, vm => vm.TopIsReady);
	}

	protected override void OnDispose()
	{

		// The handler exists only after the first Refresh that found leaderboard data.
		if (mCarouselHandler != null)
		{
			mCarouselHandler.Dispose();
		}

		base.OnDispose();
	}

	public override void Refresh()
	{
		// Without leaderboard data, nothing is cleared or requested, and the tab keeps its
		// previous contents.
		if (SocialManager.Instance.TournamentLeaderboards == null) return;
		Clear();

		// The handler is built once and reused across refreshes. It scrolls vertically in reversed
		// direction and aligns to the start when the items fit.
		if (mCarouselHandler == null)
        {
            mCarouselHandler = new CarouselHandler<DLFUsersTopSelectionListElementMediator.Data>(mDraggablePanel, mTopGrid, this, false, true);
            mCarouselHandler.ReverseDirection = true;
            mCarouselHandler.ScrollType = ScrollType.Vertical;
            mCarouselHandler.AlignIfFits = CarouselAlign.START;
        }

        ViewModel.GetTop();

        mTopGrid.enabled = true;
		mTopGrid.Reposition();
        mTopGrid.repositionNow = true;
	}

	/// <summary>
	/// Needs the handler created by Refresh. It fills the items, scrolls to the first element and
	/// turns the throbber off.
	/// </summary>
	public void InitCarousel()
	{
	    mCarouselHandler.SetItems(ViewModel.TopData,true);
        mCarouselHandler.GotoElement(0, 0, 0);
	    _alreadyShow = true;
	    NGUITools.SetActive(mLoaderThrobber.gameObject, !_alreadyShow);
	}

	public void Clear()
	{
		// Destroy takes effect at the end of the frame, so childCount and the indexes stay stable
		// during the loop. Deactivating first hides each row at once.
		for (int i = 0; i < mTopGrid.transform.childCount; i++)
		{
			if (mTopGrid.transform.GetChild(i) != null)
			{
				NGUITools.SetActive(mTopGrid.transform.GetChild(i).gameObject, false);
				Destroy(mTopGrid.transform.GetChild(i).gameObject);
			}
		}
		if (mCarouselHandler != null)
		{
		    mCarouselHandler.SetItems(new List<DLFUsersTopSelectionListElementMediator.Data>().ToArray(), true);
		}

	    // The throbber shows again until InitCarousel runs.
	    _alreadyShow = false;
        NGUITools.SetActive(mLoaderThrobber.gameObject, !_alreadyShow);
    }
}

public class DLFTopUsersVM : DLFTournamentTabBaseViewModel
{
	public DLFTopUsersVM(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}
}
