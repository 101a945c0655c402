/*
 * A scrollable list of preview items for object definitions, built on a CarouselHandler that calls
 * back into CreateElementMediator to make each item. Init sorts the caller's list in place by
 * category weight, stores the registrator for new items, and loads the items into the carousel,
 * creating it on the first call only. It then starts at element 0 and attaches the drag callbacks
 * to the scroll view. Awake must run before Init, because Init uses the UIGrid and UIScrollView
 * components it caches from the same GameObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DialogPreviewElementsListMediator : MonoBehaviour, IDisposable, ICarouselItemFactory<DialogPreviewElementsListMediator.PreviewElementItem> {
    #region Fields

    /// <summary>
    /// Added to each item as it is created, so handlers assigned after an item exists do not reach
    /// that item.
    /// </summary>
    public Action<ObjectDefinition> OnItemSelected;

    [SerializeField]
    private GameObject mElementPrefab;
    [SerializeField]
    private Vector2 mItemSize;
    private UIGrid mGrid;
    private UIScrollView mPanel;
    private CarouselHandler<PreviewElementItem> mCarouselHandler;
    private ViewBase.Registrator mRegistrator;
    #endregion

    #region Events

    public UIScrollView.OnDragNotification OnDragStarted;
    public UIScrollView.OnDragNotification OnDragFinished;
    #endregion

    #region MonoBehaviour methods

    public void Awake() {
        mGrid = GetComponent<UIGrid>();
        mPanel = GetComponent<UIScrollView>();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Sorting uses List.Sort, so the caller's list is reordered too; the carousel receives a copy
    /// made with ToArray.
    /// </summary>
    public void Init(List<PreviewElementItem> elements, ViewBase.Registrator registrator = null, int pageSize = 3, bool sort = true) {
        
        if (sort)
        {
            elements.Sort(SortFunction);
        }
        
        // Stored before SetItems so every item created from this point on gets this registrator,
        // including null when none is passed.
        mRegistrator = registrator;
        if (mCarouselHandler == null) {
            mCarouselHandler = new CarouselHandler<PreviewElementItem>(mPanel, mGrid, this);
        }

        mCarouselHandler.SetItems(elements.ToArray());

        mCarouselHandler.AlignIfFits = CarouselAlign.CENTER;
        mCarouselHandler.GotoElement(0, 0);

        // Removing before adding keeps exactly one subscription when Init runs more than once with
        // the same handler.
        if (OnDragStarted != null) {
            mPanel.onDragStarted -= OnDragStarted;
            mPanel.onDragStarted += OnDragStarted;
        }

        if (OnDragFinished != null) {
            mPanel.onDragFinished -= OnDragFinished;
            mPanel.onDragFinished += OnDragFinished;
        }
    }

    #endregion

    #region ICarouselItemFactory implementation

    public ICarouselItem<PreviewElementItem> CreateElementMediator(GameObject parent, PreviewElementItem item, GameObject pref = null) {
        var go = NGUITools.AddChild(parent, mElementPrefab);

        // Lets dragging on an item scroll the surrounding panel instead of being swallowed by the
        // item.
        go.AddComponent<UIDragScrollView>();

        ItemPreviewElementMediator iMed = go.GetComponent<ItemPreviewElementMediator>();
        iMed.OnItemSelected += OnItemSelected;
        iMed.SetSize(mItemSize);
        iMed.Init(mRegistrator);
        return iMed;
    }

    /// <summary>
    /// Ascending by GetWeight. For example, a dragon of weight 5 scores 10005 and sorts before a
    /// habitat of weight 0, which scores 20000.
    /// </summary>
    public int SortFunction(PreviewElementItem a, PreviewElementItem b)
    {
        int rA = GetWeight(a.def);
        int rB = GetWeight(b.def);

        if (rA > rB)
        {
            return 1;
        }
        else if (rA == rB)
        {
            return 0;
        }
        return -1;
    }

    /// <summary>
    /// Category bands are 0, 10000, 20000, 30000, 40000 (decor) and 50000 (decor obstacles), each
    /// plus the definition's Weight. Any other category is a flat 100000. Groups stay apart only
    /// while Weight is between 0 and 9999.
    /// </summary>
    private int GetWeight(ObjectDefinition _def)
    {
        if (_def.Category == MarketCategories.Islands)
        {
            return _def.Weight;
        }
        else if (_def.Category == MarketCategories.Dragons)
        {
            return 10000 + _def.Weight;
        }
        else if (_def.Category == MarketCategories.Habitats)
        {
            return 20000 + _def.Weight;
        }
        else if (_def.Category == MarketCategories.Buildings)
        {
            return 30000 + _def.Weight;
        }
        else if (_def.Category == MarketCategories.Decor)
        {
            return _def.Filter == MarketCategoriesFilters.Obstacles ? 50000 + _def.Weight : 40000 + _def.Weight;
        }
        else
        {
            return 100000;
        }
    }
    #endregion

    #region IDisposable implementation

    public void Dispose() {
        if (mCarouselHandler != null) {
            mCarouselHandler.Dispose();
        }
    }
    #endregion

    #region struct PreviewElementItem

    public struct PreviewElementItem {
        public List<string> labels;
        public ObjectDefinition def;
    }

    #endregion

}
