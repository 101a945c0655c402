/*
 * Drives the dragon book dialog. It loads the dragon ids that pass the current element filter and
 * the persisted owned-only setting, sorts them by definition weight, and cuts them into spreads of
 * 18 ids, with 9 per page. IsDragonInfo chooses between two modes: paging through spreads by
 * CurrentPageIndex, or stepping through single dragons by SelectedDragonId. TryFlip and the two
 * arrow-visibility properties apply the bounds of whichever mode is active. UpdateViewSpreads must
 * run before any spread or page is read, because it builds FilteredDragonsViewSpreads and resets
 * the page to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Assets.Scripts.Events;
using Scripts.Common.Helpers;
using SharedLogic;
using UnityEngine;

public class DialogDragonBookViewModel : ViewModelBase
{
    /// <summary>
    /// Ids per two-page spread. ElementsOnPage and GenerateSpreadViewModel split it in half, so
    /// each page holds 9.
    /// </summary>
    public const int ELEMENTS_ON_SPREAD = 18;
    private bool isDragonInfo;
    private int currentPageIndex;
    private string _selectedDragonId = string.Empty;

    public DialogDragonBookViewModel(IServiceContainer services, IViewModelFactory factory)
        : base(services, factory)
    {
        UserEventLog.LogEvent(UserEventType.Book, 1f, "open");
        // Spreads are built before OpenOnFistExistDragon, which searches them. The owned-only flag
        // is read from PlayerPrefs, so a reopened book keeps the last choice.
        UpdateViewSpreads();
        OpenOnFistExistDragon();
    }

    public List<SpreadViewModel> FilteredDragonsViewSpreads { get; private set; }

    /// <summary>
    /// Switching between list mode and single-dragon mode changes which bounds the arrow buttons
    /// use, so both visibility properties are raised again.
    /// </summary>
    public bool IsDragonInfo
    {
        get
        {
            return isDragonInfo;
        }

        set
        {
            isDragonInfo = value;
            PropertyChanged(() => IsDragonInfo);
            PropertyChanged(() => ShowLeftListButton);
            PropertyChanged(() => ShowRightListButton);
        }
    }

    public string SelectedDragonId
    {
        get
        {
            return _selectedDragonId;
        }

        set
        {
            _selectedDragonId = value;
            PropertyChanged(() => ShowLeftListButton);
            PropertyChanged(() => ShowRightListButton);
            PropertyChanged(() => SelectedDragonId);
        }
    }

    public int DragonFilter { get; private set; }

    /// <summary>
    /// Stored in PlayerPrefs as 1 or 0 under a fixed key, so the value outlives the dialog. A
    /// missing key reads as false.
    /// </summary>
    public bool ShowOnlyExistDragons
    {
        get
        {
            return PlayerPrefs.GetInt("_showOnlyExistDragonsKey", 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt("_showOnlyExistDragonsKey", value ? 1 : 0);
            // Rebuilding resets CurrentPageIndex to 0. Unlike SetFilter, no search for the first
            // owned dragon follows.
            UpdateViewSpreadsCallBinding();
            PropertyChanged(() => ShowOnlyExistDragons);
            PropertyChanged(() => ShowLeftListButton);
            PropertyChanged(() => ShowRightListButton);
        }
    }

    public int ElementsOnPage
    {
        get
        {
            return ELEMENTS_ON_SPREAD / 2;
        }
    }

    /// <summary>
    /// Does nothing when the filter is unchanged. Otherwise it rebuilds the spreads, moves to the
    /// first spread that holds an owned dragon, and notifies bindings of the new spread list.
    /// </summary>
    public void SetFilter(int elementFilter)
    {
        if (this.DragonFilter != elementFilter)
        {
            this.DragonFilter = elementFilter;
            UpdateViewSpreads();
            OpenOnFistExistDragon();
            PropertyChanged(() => FilteredDragonsViewSpreads);
            PropertyChanged(() => ShowLeftListButton);
            PropertyChanged(() => ShowRightListButton);
        }
    }

    public bool ShowLeftListButton
    {
        get
        {
            // In single-dragon mode the left arrow shows only when the selected id has a
            // predecessor. An id that is not in the filtered list gives IndexOf -1, so the arrow
            // stays hidden.
            if (isDragonInfo)
            {
                return DragonsIDFiltered.IndexOf(SelectedDragonId) > 0;
            }
            else
            {
                return CurrentPageIndex > 0;
            }
        }
    }

    public bool ShowRightListButton
    {
        get
        {
            if (isDragonInfo)
            {
                // For an absent id, IndexOf is -1 and this becomes Count > 0. That matches
                // GetNextDragonId, which then steps right to index 0.
                return DragonsIDFiltered.Count > DragonsIDFiltered.IndexOf(SelectedDragonId) + 1;
            }
            else
            {
                return FilteredDragonsViewSpreads.Count > CurrentPageIndex + 1;
            }
        }
    }

    public ElementsTableDefinition ElementsFilter
    {
        get
        {
            return Use<IDataCenter>().Definitions.ElementsTable;
        }
    }

    public SpreadViewModel CurrentPageModel
    {
        get
        {
            // UpdateViewSpreads builds at least one spread even for an empty list, so index 0 is
            // valid after any rebuild.
            return FilteredDragonsViewSpreads[CurrentPageIndex];
        }
    }

    public int CurrentPageIndex
    {
        get
        {
            return currentPageIndex;
        }

        set
        {
            currentPageIndex = value;
            PropertyChanged(() => ShowLeftListButton);
            PropertyChanged(() => ShowRightListButton);
            PropertyChanged(() => CurrentPageIndex);
        }
    }

    public int AllPages
    {
        get
        {
            // Spread count for the filtered list; Abs keeps an empty list at one spread. For
            // example, 0 ids gives 1/18+1 = 1, 18 ids gives 17/18+1 = 1, and 19 ids gives 18/18+1
            // = 2.
            return Mathf.Abs(DragonsIDFiltered.Count - 1) / ELEMENTS_ON_SPREAD + 1;
        }
    }

    public List<string> DragonsIDFiltered { get; private set; }

    /// <summary>
    /// Publishes the book-opened event, then clears the new-token counter. While the shared
    /// controller is executing, the clear waits until its event processing completes.
    /// </summary>
    public void ClearNewTokenCounter()
    {
        Use<IEventDispatcher>().Publish(new DragonBookOpenedEvent());
        if (Use<ISharedController>().Executing)
        {
            Use<ISharedController>().OnEventProcessingComplete += OnOnEventProcessingComplete;
        }
        else
        {
            SharedLogicCommands.ClearNewTokensCounter();
        }
    }

    private void OnOnEventProcessingComplete(string s, Dictionary<string, object> dictionary)
    {
        // The handler detaches itself first, so the counter is cleared once per deferral.
        Use<ISharedController>().OnEventProcessingComplete -= OnOnEventProcessingComplete;
        SharedLogicCommands.ClearNewTokensCounter();
    }

    /// <summary>
    /// Returns whether a move happened. In list mode it steps CurrentPageIndex within the spread
    /// range. In single-dragon mode it moves SelectedDragonId to the neighbouring id and fails at
    /// either end of the filtered list.
    /// </summary>
    public bool TryFlip(BookInputManager.Direction listDirection)
    {
        bool succes;
        if (!isDragonInfo)
        {
            succes = listDirection == BookInputManager.Direction.Right ? CurrentPageIndex < FilteredDragonsViewSpreads.Count - 1 : CurrentPageIndex > 0;
            if (succes)
            {
                CurrentPageIndex += listDirection == BookInputManager.Direction.Right ? 1 : -1;
            }
        }
        else
        {
            var newDragonId = GetNextDragonId(listDirection);

            succes = !string.IsNullOrEmpty(newDragonId);

            if (succes)
            {
                SelectedDragonId = newDragonId;
            }
        }

        return succes;
    }

    /// <summary>
    /// Returns the id one step left or right of the selection, or an empty string past either end.
    /// For example, with 3 ids and the selection at index 2, Right gives index 3, which is out of
    /// range, so an empty string is returned.
    /// </summary>
    private string GetNextDragonId(BookInputManager.Direction direction)
    {
        var currentIndex = DragonsIDFiltered.FindIndex(x => x == SelectedDragonId);
        var index = direction == BookInputManager.Direction.Left ? -1 : 1;
        var nextIndex = currentIndex + index;
        var filteredDragons = DragonsIDFiltered.Count();
        if (nextIndex < 0 || nextIndex >= filteredDragons)
        {
            return string.Empty;
        }
        return DragonsIDFiltered[nextIndex];
    }

    /// <summary>
    /// Moves to the first spread whose left or right page contains the id. When no spread has it,
    /// the page is left unchanged.
    /// </summary>
    public void OpenPageOnDragonID(string dragonID)
    {
        for (var i = 0; i < FilteredDragonsViewSpreads.Count; i++)
        {
            var leftPage = FilteredDragonsViewSpreads[i].leftPageData;
            var rifhtPage = FilteredDragonsViewSpreads[i].rightPageData;

            if (leftPage.Contains(dragonID) || rifhtPage.Contains(dragonID))
            {
                CurrentPageIndex = i;
                break;
            }
        }
    }

    public List<string> GetfilteredDragonsViewSpreads(BookInputManager.Direction direction)
    {
        return direction == BookInputManager.Direction.Right ? FilteredDragonsViewSpreads[CurrentPageIndex].rightPageData : FilteredDragonsViewSpreads[CurrentPageIndex].leftPageData;
    }

    /// <summary>
    /// Searches the spreads in order and stops at the first one whose left or right page holds an
    /// owned dragon. If none does, CurrentPageIndex keeps its current value.
    /// </summary>
    public void OpenOnFistExistDragon()
    {
        // Filter 0 and true are passed regardless of DragonFilter, so this list does not follow
        // the current element filter.
        var existDragons = Use<IDragonFiltrationHelper>().GetDragonsFilteredList(Use<IDataCenter>(), 0, true);
        bool found = false;
        for (var i = 0; i < FilteredDragonsViewSpreads.Count; i++)
        {
            // The breaks in the inner loops only leave those loops, so this check ends the outer
            // search on the next pass.
            if (found)
            {
                break;
            }

            var spreads = FilteredDragonsViewSpreads[i];
            foreach (var itemId in spreads.leftPageData)
            {
                if (existDragons.Contains(itemId))
                {
                    found = true;
                    this.CurrentPageIndex = i;
                    break;
                }
            }

            foreach (var itemId in spreads.rightPageData)
            {
                if (existDragons.Contains(itemId))
                {
                    found = true;
                    this.CurrentPageIndex = i;
                    break;
                }
            }
        }
    }


    public void SelectDragon(string dragonID)
    {
        Use<IEventDispatcher>().Publish(new DragonListPageContentPopupClicked(dragonID));
    }

    /// <summary>
    /// Builds the page model for one side of the current spread. Right picks the right page's ids
    /// and any other direction picks the left page's, with a capacity of 9 items.
    /// </summary>
    public DragonListPageConentViewModel CreateDragonsPageVM(BookInputManager.Direction direction)
    {
        var vm = this.CreateChildViewModel<DragonListPageConentViewModel>();
        vm.DragonsID = GetfilteredDragonsViewSpreads(direction);
        vm.ItemsOnPage = ElementsOnPage;
        vm.IsLeftPage = direction == BookInputManager.Direction.Left;
        return vm;
    }

    /// <summary>
    /// Builds the single-dragon info model for SelectedDragonId and fills in its decor bonus before
    /// returning it.
    /// </summary>
    public DragonTokensScrollViewModel CreateDragonInfoPageContentViewModel()
    {
        var vm = this.CreateChildViewModel<DragonTokensScrollViewModel>();
        vm.DragonId = SelectedDragonId;
        vm.UpdateBonusForDecors();
        return vm;
    }

    private void UpdateViewSpreads()
    {
        DragonsIDFiltered = Use<IDragonFiltrationHelper>().GetDragonsFilteredList(Use<IDataCenter>(), DragonFilter, ShowOnlyExistDragons);
        // Ascending by definition Weight, so the book order follows Weight rather than the
        // helper's order.
        DragonsIDFiltered.Sort(SortDragonByWeight);
        // Full spreads plus one for a remainder; an empty list also gets one empty spread. For
        // example, 40 ids gives 2 + 1 = 3 spreads, and 36 ids gives 2.
        int spredsNumber = DragonsIDFiltered.Count / ELEMENTS_ON_SPREAD + (DragonsIDFiltered.Count % ELEMENTS_ON_SPREAD == 0 && DragonsIDFiltered.Count != 0 ? 0 : 1);
        var viewSpreads = new List<SpreadViewModel>();
        for (int i = 0; i < spredsNumber; i++)
        {
            // Equals i * 18. For 40 ids, spread 2 starts at 36 and takes Min(18, 4) = 4 ids.
            var firstIndex = i * (ELEMENTS_ON_SPREAD - 1) + i;

            var count = Mathf.Min(ELEMENTS_ON_SPREAD, DragonsIDFiltered.Count - firstIndex);
            var viewSpread = GenerateSpreadViewModel(DragonsIDFiltered.GetRange(firstIndex, count));
            viewSpreads.Add(viewSpread);
        }
        this.FilteredDragonsViewSpreads = viewSpreads;
        CurrentPageIndex = 0;
    }

    /// <summary>
    /// Each id is looked up in the dragon definitions and compared by Weight, lower first.
    /// </summary>
    private int SortDragonByWeight(string id1, string id2)
    {
        var dragonDef1 = Use<IDataCenter>().Definitions.Dragons.Find(x => x.TypeId == id1);
        var dragonDef2 = Use<IDataCenter>().Definitions.Dragons.Find(x => x.TypeId == id2);
        return dragonDef1.Weight.CompareTo(dragonDef2.Weight);
    }

    private void UpdateViewSpreadsCallBinding()
    {
        UpdateViewSpreads();
        PropertyChanged(() => FilteredDragonsViewSpreads);
    }

    private SpreadViewModel GenerateSpreadViewModel(List<string> dragonsID)
    {
        // The first 9 ids go to the left page and the rest to the right page. With 4 ids the right
        // page stays empty.
        var pageContainMaxElements = ELEMENTS_ON_SPREAD / 2;
        var dragonsPodListData = new SpreadViewModel();
        for (int k = 0; k < dragonsID.Count; k++)
        {
            if (k < pageContainMaxElements)
            {
                dragonsPodListData.leftPageData.Add(dragonsID[k]);
            }
            else
            {
                dragonsPodListData.rightPageData.Add(dragonsID[k]);
            }
        }

        return dragonsPodListData;
    }
}
