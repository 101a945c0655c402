/*
 * Shows the armory strategy's forge items in a scrolling carousel and keeps that list in step with
 * the strategy. Init subscribes to the strategy's ItemsChanged event, builds the carousel once,
 * loads the items, scrolls to a default element and places the panel at the strategy's y. Every
 * refresh wraps each item with a shared list of context actions; the default action marks the item
 * worn by the dialog's current dragon and makes selecting it unwear that armor. The carousel calls
 * back into CreateElementMediator to build item views. A sell click hides the panel until the next
 * refresh shows it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mediator of item selection carousel
/// </summary>
public class ArmorSelectionListMediator : MonoBehaviour, IDisposable, ICarouselItemFactory<CarouselItemDataWithContext<ForgeItemData>> {
    [SerializeField]
    public UIGrid mGrid;

    [SerializeField]
    protected UIPanel mPanel;

    [SerializeField]
    private GameObject mElementPrefab;

    private bool initialized = false;
    private Vector2 mSize;
    public List<Action<object[]>> mItemContext = new List<Action<object[]>>();

    #region Properties
    public event Action<ArmoryScrollItemMediator> OnElementSelectChanged;

    public ForgeItemData mSelectedElement { get; private set; }

    public CarouselHandler<CarouselItemDataWithContext<ForgeItemData>> CarouselHandler {
        get { return this.mCarousel; }
    }
    #endregion

    protected CarouselHandler<CarouselItemDataWithContext<ForgeItemData>> mCarousel;
    protected BaseArmoryStrategy _mArmoryStrategy;

    /// <summary>
    /// Only the y of the panel is taken from the strategy; x and z keep their current values.
    /// </summary>
    protected void PlaceContainer() {
        var topPos = this.mPanel.transform.localPosition;
        topPos.y = this._mArmoryStrategy.craftItemsContainerY;
        this.mPanel.transform.localPosition = topPos;

    }

    protected virtual void InitCarousel() {
        // The guard keeps repeated Init calls from building a second carousel over the same grid.
        if(!initialized) {
            this.mCarousel = new CarouselHandler<CarouselItemDataWithContext<ForgeItemData>>(this.mPanel.GetComponent<UIScrollView>(), this.mGrid, this, true, true);
            // A horizontal grid scrolls horizontally; every other arrangement scrolls vertically.
            this.mCarousel.ScrollType = this.mGrid.arrangement == UIGrid.Arrangement.Horizontal ? ScrollType.Horizontal : ScrollType.Vertical;
            this.mCarousel.UsePrefabOptimization = true;
            this.mGrid.Reposition();
            this.PlaceContainer();
        }

        initialized = true;
    }

    private void OnDestroy() {
        // The carousel is nulled after Dispose, so a second call through Dispose does nothing to
        // it.
        if(this.mCarousel != null) {
            mCarousel.Dispose();
            this.mCarousel = null;
        }

        if(this._mArmoryStrategy != null) {
            _mArmoryStrategy.ItemsChanged -= UpdateItems;
        }
    }

    public void Dispose() {
        this.OnDestroy();
    }

    public void Init(BaseArmoryStrategy armoryStrategy, int _defaultElement = 0) {
        // Unsubscribing the previous strategy first means that switching strategies leaves only
        // one UpdateItems handler.
        if(_mArmoryStrategy != null) {
            _mArmoryStrategy.ItemsChanged -= UpdateItems;
        }

        this._mArmoryStrategy = armoryStrategy;
        this._mArmoryStrategy.ItemsChanged += UpdateItems;
        this.InitCarousel();
        UpdateItems();
        GotoElement(_defaultElement);
        // Applied again after the items load and the scroll moves to the default element, so the
        // panel ends at the strategy's y.
        this.PlaceContainer();
    }


    protected virtual void GotoElement(int _element) {
        this.mCarousel.GotoElement(_element, 0f, 0f);
    }

    private List<Action<object[]>> DefaultContext() {
        return new List<Action<object[]>> {
            items => {
                // The context action gets its item view as the first element of the argument
                // array.
                var asim = items[0] as ArmoryScrollItemMediator;
                if(asim.Dragon != null && _mArmoryStrategy.DialogArmoryMediatorBase.Dragon != null) {
                    var isWorn = asim.Dragon.ItemId == _mArmoryStrategy.DialogArmoryMediatorBase.Dragon.ItemId;
                    asim.IsWornByCurrentDragon = isWorn;
                    if (isWorn) {
                        // Only a worn item gets this callback; selecting it removes the armor from
                        // the dragon and refreshes the dialog.
                        asim.mOnItemSelectedCallback = () => {
                            SharedLogicCommands.UnwearArmor(asim.Dragon.ItemId);
                            _mArmoryStrategy.DialogArmoryMediatorBase.Refresh();
                        };
                    }
                }
            }
        };
    }
    
    private void UpdateItems() {

        if(mItemContext != null){
            this.DefaultContext().ForEach(x => mItemContext.Add(x));
        }else{
            mItemContext = this.DefaultContext();
        }

        // Every item is given the same mItemContext list, so each item view receives all of its
        // actions.
        var items = ToolHelper.Map(this._mArmoryStrategy.GetItems(), item => new CarouselItemDataWithContext<ForgeItemData>(item, this.mItemContext));
        SetItems(items);
        StartCoroutine(UpdateItemsAlpha());
    }

    private IEnumerator UpdateItemsAlpha() {
        // Alpha returns to 1 one frame after the items are set. This undoes the zero alpha set by
        // ElementSellClick.
        yield return null;
        mPanel.alpha = 1;
    }

    protected virtual void SetItems(List<CarouselItemDataWithContext<ForgeItemData>> _items)
    {
        this.mCarousel.SetItems(_items.ToArray(), true);
        // Applying the current progress again keeps the scroll position after the items are
        // replaced.
        this.mCarousel.SetProgress(this.mCarousel.GetProgress());
    }

    public int CountItems() {
        return mCarousel.CountItems();
    }

    public virtual ICarouselItem<CarouselItemDataWithContext<ForgeItemData>> CreateElementMediator(GameObject parent, CarouselItemDataWithContext<ForgeItemData> item, GameObject pref = null) {
        // A prefab passed by the caller overrides the serialized element prefab; the size comes
        // from the grid cell, rounded to whole pixels.
        var asim = NGUITools.AddChild(parent, pref ?? mElementPrefab).GetComponent<ArmoryScrollItemMediator>();
        asim.Width = Mathf.RoundToInt(mGrid.cellWidth);
        asim.Height = Mathf.RoundToInt(mGrid.cellHeight);
        asim.ArmoryStrategy = this._mArmoryStrategy;
        asim.OnSellClick += ElementSellClick;
        return asim;
    }

    private void ElementSellClick(ForgeItemData _itemData) {
        mPanel.alpha = 0;
    }
}
