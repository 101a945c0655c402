/*
 * Dialog that shows the dragon collection as a book, either as a list of dragons or as one
 * dragon's info spread. Bound property setters react to view model changes by calling Flip, which
 * builds new page views for the current mode and hands them to the BookWidget. User actions follow
 * one pattern: set book.NeedShowListAnimation, then change the view model so the binding triggers
 * an animated flip. While a page turns, most actions are ignored and the toggle and filter inputs
 * are disabled.
 */
using System.Collections.Generic;
using Garsatia.Gui;
using UnityEngine;

[Mediator3D]
[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DialogDragonBookView), "DialogDragonBook")]
public class DialogDragonBookView : ViewBaseForViewModel<DialogDragonBookViewModel>
{
	[SerializeField]
	private BookWidget book;

	[SerializeField]
	private UILabel labelPageIndex;

	[SerializeField]
	private ElementsFilterMediator filterMediator;

	[SerializeField]
	private UIToggle toggleShowAllDragons;

	[SerializeField]
	private BoxCollider dragger;

	[SerializeField]
	private BookInputManager inputManager;

	[SerializeField]
	private UIButton buttonBack;

	[SerializeField]
	private UIScrollView filtredScrollView;

	private bool _toggleStartEvent;

	public override ViewType ViewType => ViewType.Dialog;

	private bool IsDragonInfo
	{
		get
		{
			return ViewModel.IsDragonInfo;
		}
		set
		{
			// Any bound value only toggles the widgets for the mode; the mode itself is read back
			// from the view model.
			OnChangeState(value);
		}
	}

	private string SelectedDragonId
	{
		get
		{
			return ViewModel.SelectedDragonId;
		}
		set
		{
			// A null or empty id is ignored, so clearing the selection does not flip the book.
			if (!string.IsNullOrEmpty(value))
			{
				SelectDragon(value);
			}
		}
	}

	private int CurrentPageIndex
	{
		get
		{
			return ViewModel.CurrentPageIndex;
		}
		set
		{
			// Stores nothing and only shows the zero-based index as one-based text, e.g. index 0
			// of 12 pages gives "1/12".
			labelPageIndex.text = $"{value + 1}/{ViewModel.AllPages}";
		}
	}

	protected override void PrepareBindings()
	{
		base.PrepareBindings();
		Bind(() => CurrentPageIndex, (DialogDragonBookViewModel model) => model.CurrentPageIndex);
		Bind(() => ChangeSpreadModel, (DialogDragonBookViewModel model) => model.FilteredDragonsViewSpreads);
		Bind(() => ShowLeftListButton, (DialogDragonBookViewModel model) => model.ShowLeftListButton);
		Bind(() => ShowRightListButton, (DialogDragonBookViewModel model) => model.ShowRightListButton);
		Bind(() => SelectedDragonId, (DialogDragonBookViewModel model) => model.SelectedDragonId);
		Bind(() => IsDragonInfo, (DialogDragonBookViewModel model) => model.IsDragonInfo);
	}

	public override void OnCreate()
	{
		base.OnCreate();
		book.OnFlipChangeState += SetEnableInput;
		Events.Map(filterMediator.onChange, OnFilterChanged);
		Events.Map(book.buttonClose.onClick, OnClose);
		Events.Map(buttonBack.onClick, OnBack);
		Events.Map(book.buttonListRight.onClick, TryListRight);
		Events.Map(book.buttonListLeft.onClick, TryListLeft);
		Events.Map(toggleShowAllDragons.onChange, ChangeShowAllTokens);
		inputManager.OnSwipe += OnSwipe;
		filterMediator.Init(ViewModel.ElementsFilter);
		UpdateDraggerHeight();
		toggleShowAllDragons.value = ViewModel.ShowOnlyExistDragons;
		ViewModel.ClearNewTokenCounter();
		// Balanced by ShowScreenLayer in OnDispose.
		Use<IGuiManager>().HideScreenLayer();
	}

	private void OnChangeState(bool isDragonInfo)
	{
		buttonBack.gameObject.SetActive(isDragonInfo);
		// Dragon info mode shows only the back button, and list mode shows the toggle, page
		// counter, filter and bookmarks.
		toggleShowAllDragons.transform.parent.gameObject.SetActive(!isDragonInfo);
		labelPageIndex.transform.parent.gameObject.SetActive(!isDragonInfo);
		filterMediator.gameObject.SetActive(!isDragonInfo);
		book.bookmarkRoot.gameObject.SetActive(!isDragonInfo);
		filtredScrollView.ResetPosition();
	}

	public void OnClose()
	{
		if (!book.IsFlipping)
		{
			Close();
		}
	}

	protected override void OnDispose()
	{
		Use<IGuiManager>().ShowScreenLayer();
		base.OnDispose();
	}

	public void OnBack()
	{
		if (!book.IsFlipping)
		{
			book.NeedShowListAnimation = true;
			// Clearing info mode first is needed because SelectDragon does nothing while
			// IsDragonInfo is true. The book then returns to the list page that holds the
			// previously selected dragon.
			ViewModel.IsDragonInfo = false;
			SelectDragon(ViewModel.SelectedDragonId);
		}
	}

	private void OnSwipe(BookInputManager.Direction dir)
	{
		// Swipes only act while this dialog is the current one, so a dialog shown above it keeps
		// them.
		if (Use<IGuiManager>().Dialog.Current == this)
		{
			TryList(dir);
		}
	}

	private void SelectDragon(string dragonID)
	{
		if (!ViewModel.IsDragonInfo)
		{
			// Moves the view model to the page holding the dragon before the flip builds pages
			// from it.
			ViewModel.OpenPageOnDragonID(dragonID);
			Flip(BookInputManager.Direction.Left);
			ViewModel.SelectDragon(dragonID);
		}
	}

	public void TryListLeft()
	{
		TryList(BookInputManager.Direction.Left);
	}

	public void TryListRight()
	{
		TryList(BookInputManager.Direction.Right);
	}

	private void TryList(BookInputManager.Direction direction)
	{
		// The view model decides whether a page exists in that direction; a refused turn leaves
		// the animation flag unset.
		if (!book.IsFlipping && ViewModel.TryFlip(direction))
		{
			book.NeedShowListAnimation = true;
			Flip(direction);
		}
	}

	public void ChangeShowAllTokens()
	{
		// The first call after creation, and any call during a flip, only puts the toggle back to
		// the model value and sets the flag. After that, each call inverts ShowOnlyExistDragons.
		if (book.IsFlipping || !_toggleStartEvent)
		{
			toggleShowAllDragons.value = ViewModel.ShowOnlyExistDragons;
			_toggleStartEvent = true;
			return;
		}
		book.NeedShowListAnimation = true;
		ViewModel.ShowOnlyExistDragons = !ViewModel.ShowOnlyExistDragons;
	}

	public bool ShowRightListButton
	{
		get
		{
			return book.buttonListRight.isEnabled;
		}
		set
		{
			book.buttonListRight.isEnabled = value;
		}
	}

	public bool ShowLeftListButton
	{
		get
		{
			return book.buttonListLeft.isEnabled;
		}
		set
		{
			book.buttonListLeft.isEnabled = value;
		}
	}

	private List<SpreadViewModel> ChangeSpreadModel
	{
		get
		{
			return ViewModel.FilteredDragonsViewSpreads;
		}
		// The bound value is ignored; any change to the filtered spreads rebuilds both pages and
		// turns right.
		set
		{
			Flip(BookInputManager.Direction.Right);
		}
	}

	private void Flip(BookInputManager.Direction listDirection)
	{
		if (!book.IsFlipping)
		{
			BookSpreadViewModel nextSpread;
			if (!ViewModel.IsDragonInfo)
			{
				DragonListPageContent leftPageContent = CreateDragonsPageContent(BookInputManager.Direction.Left);
				DragonListPageContent rightPageContent = CreateDragonsPageContent(BookInputManager.Direction.Right);
				// Each side gets its own content view built from a view model for that direction.
				// The BookWidget destroys these objects once a later spread replaces them.
				nextSpread = new BookSpreadViewModel(leftPageContent.GetComponent<PageContent>(), rightPageContent.GetComponent<PageContent>());
			}
			else
			{
				// Both info pages share one view model instance.
				DragonTokensScrollViewModel vm = ViewModel.CreateDragonInfoPageContentViewModel();
				DragonBookInfoLeftPageView leftPageView = Use<IGuiManager>().CreateView<DragonBookInfoLeftPageView>(base.gameObject, null, vm);
				DragonBookInfoRightPageView rightPageView = Use<IGuiManager>().CreateView<DragonBookInfoRightPageView>(base.gameObject, null, vm);
				nextSpread = new BookSpreadViewModel(leftPageView.GetComponent<PageContent>(), rightPageView.GetComponent<PageContent>());
			}
			book.Flip(nextSpread, listDirection);
		}
	}

	private void OnFilterChanged()
	{
		if (!book.IsFlipping)
		{
			book.NeedShowListAnimation = true;
			ViewModel.SetFilter(filterMediator.SelectedElement);
		}
	}

	private DragonListPageContent CreateDragonsPageContent(BookInputManager.Direction direction)
	{
		DragonListPageConentViewModel viewModel = ViewModel.CreateDragonsPageVM(direction);
		DragonListPageContent dragonListPageContent = Use<IGuiManager>().CreateView<DragonListPageContent>(base.gameObject, null, viewModel);
		// Clicking a dragon on a list page opens its info spread.
		dragonListPageContent.OnDragonClick += ShowDragonTokenInfoMediator;
		return dragonListPageContent;
	}

	private void SetEnableInput(bool completeFlip)
	{
		// False while a page animates, true when it finishes. Flips without animation do not fire
		// the event.
		toggleShowAllDragons.enabled = completeFlip;
		filterMediator.SetActiveInput(completeFlip);
	}

	private void ShowDragonTokenInfoMediator(string dragonID)
	{
		if (!book.IsFlipping)
		{
			// Sets the flag and the view model state before Flip, because Flip reads IsDragonInfo
			// to choose which pages to build.
			book.NeedShowListAnimation = true;
			ViewModel.IsDragonInfo = true;
			ViewModel.SelectedDragonId = dragonID;
			Flip(BookInputManager.Direction.Right);
		}
	}

	private void UpdateDraggerHeight()
	{
		// Matches the drag collider's height and vertical centre to the filter widgets' bounds,
		// keeping its width, depth and horizontal position.
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(filterMediator.transform);
		Vector3 size = dragger.size;
		size.y = bounds.size.y;
		Vector3 localPosition = dragger.transform.localPosition;
		localPosition.y = bounds.center.y;
		dragger.size = size;
		dragger.transform.localPosition = localPosition;
	}
}
