/*
 * Lays out one book page of dragon tiles. The view model supplies dragon ids, a left/right page
 * flag and the token count text. The Dragons setter reuses or creates one
 * DragonTokensScrollElement per id under the grid. Each new tile gets a child view model created
 * from this view's model, and its click is relayed through OnDragonClick with the dragon id. The
 * tile list is rebuilt only when its size differs from ItemsOnPage. OnDispose only unhooks
 * handlers; it does not destroy the tiles.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[Garsatia.Gui.PlatformSpecificView(RunPlatform.All, typeof(DragonListPageContent), "Dragons_List_(Dragon_Book)_Prefab")]
[Mediator3D]
public class DragonListPageContent : ViewBaseForViewModel<DragonListPageConentViewModel>
{
    [SerializeField] private GameObject widgetLeftPageContent;
    [SerializeField] private GameObject widgetRightPageContent;
    [SerializeField] private DragonTokensScrollElement dragonTokenViewPrefab;
    [SerializeField] private PageContent pageContent;
    [SerializeField] private UILabel labelTokensCount;
    [SerializeField] private UIGrid grid;

    public event Action<string> OnDragonClick;

    /// <summary>
    /// Tiles in page order: the element at index i shows the id at index i of the current list.
    /// </summary>
    private readonly List<DragonTokensScrollElement> _dragonTokenViewItems = new List<DragonTokensScrollElement>();

    private List<string> _dragons;

    private List<string> Dragons
    {
        get { return _dragons; }
        // Only the first ItemsOnPage ids are shown; with 12 per page and 15 ids, ids 12 to 14 are
        // ignored. Existing elements past value.Count are deactivated.
        set
        {
            _dragons = value;
            TryClearTokens();
            for (int i = 0; i < Math.Min(ViewModel.ItemsOnPage, value.Count); i++)
            {
                FillViewDragonElement(value[i], i);
            }
            // Runs over every tile, not only the filled ones. With 12 kept tiles and 5 ids, tiles
            // 5 to 11 are hidden.
            for (int i = 0; i < _dragonTokenViewItems.Count; i++)
            {
                NGUITools.SetActive(_dragonTokenViewItems[i].gameObject, i < value.Count);
            }
            // Re-lays out the grid after tiles were created, reassigned or toggled.
            grid.Reposition();
        }
    }

    private void FillViewDragonElement(string currentId, int index)
    {
        // Reuse path: only the tile's view model gets the new id, and the game object stays.
        if (_dragonTokenViewItems.Count > index)
        {
            _dragonTokenViewItems[index].ViewModel.DragonId = currentId;
        }
        else
        {
            // Creation path. Here index always equals the list count, because the list was either
            // emptied or already held ItemsOnPage tiles. As a result, Add places each tile at its
            // own index.
            var viewModel = ViewModel.CreateChildViewModel<DragonTokensScrollViewModel>();
            viewModel.DragonId = currentId;
            var dragonTokenView = GuiManager.I.CreateView<DragonTokensScrollElement>(grid.gameObject, null, viewModel);
            // The name is the index padded to three digits, so index 7 becomes "007".
            dragonTokenView.name = index.ToString("000");
            _dragonTokenViewItems.Add(dragonTokenView);
            // This subscription is removed again in TryClearTokens and OnDispose.
            dragonTokenView.OnDragonClick += DragonClick;
        }
    }

    /// <summary>
    /// The list is kept only when it already holds exactly ItemsOnPage elements; otherwise handlers
    /// are detached, the game objects destroyed and the list emptied.
    /// </summary>
    private void TryClearTokens()
    {
        if (_dragonTokenViewItems.Count != ViewModel.ItemsOnPage)
        {
            _dragonTokenViewItems.ForEach(a => a.OnDragonClick -= DragonClick);
            _dragonTokenViewItems.ForEach(a => UnityEngine.Object.Destroy(a.gameObject));
            _dragonTokenViewItems.Clear();
        }
    }

    private bool LeftPage
    {
        get { return widgetLeftPageContent.activeSelf; }
        // Exactly one of the left and right containers is active. The getter reads only the left
        // one.
        set
        {
            NGUITools.SetActive(widgetLeftPageContent, value);
            NGUITools.SetActive(widgetRightPageContent, !value);
        }
    }

    protected override void PrepareBindings()
    {
        // Base bindings are prepared before this view's own.
        base.PrepareBindings();
        this.Bind(() => Dragons, model => model.DragonsID);
        this.Bind(() => LeftPage, model => model.IsLeftPage);
        this.Bind(() => TokensCountLabel, model => model.TokensCountLabelText);
    }

    public string TokensCountLabel
    {
        get { return labelTokensCount.text; }
        set { labelTokensCount.text = value; }
    }

    /// <summary>
    /// Passes a tile's click on to this view's subscribers, if there are any.
    /// </summary>
    private void DragonClick(string id)
    {
        if (OnDragonClick != null) OnDragonClick.Invoke(id);
    }

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }

    /// <summary>
    /// Detaches from the tiles and drops all outside subscribers, but leaves the tile objects in
    /// place.
    /// </summary>
    protected override void OnDispose()
    {
        base.OnDispose();
        foreach (var tokenViewItem in _dragonTokenViewItems)
        {
            tokenViewItem.OnDragonClick -= DragonClick;
        }
        OnDragonClick = null;
    }
}
