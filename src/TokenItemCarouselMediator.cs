/*
 * Wraps a CarouselHandler over a UIScrollView and UIGrid to show a vertical, reversed list of
 * TokenInfoElementMediator items. Awake builds the handler with this object as item factory,
 * UpdateItems wraps plain TokenItemData and hands it over, and CreateElementMediator clones the
 * prefab per element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class TokenItemCarouselMediator : MonoBehaviour, ICarouselItemFactory<CarouselItemDataWithContext<TokenItemData>>, IDisposable
{
    #region Fields
    [SerializeField]
    private UIGrid mGrid;
    [SerializeField]
    private UIPanel mPanel;
    [SerializeField]
    private GameObject mItemElementPrefab;

    private CarouselHandler<CarouselItemDataWithContext<TokenItemData>> mCarousel;
    #endregion
    #region MonohHeaderBehaviour
    private void Awake()
    {
        // The panel must carry a UIScrollView, since the handler is built from it.
        mCarousel = new CarouselHandler<CarouselItemDataWithContext<TokenItemData>>(mPanel.GetComponent<UIScrollView>(), mGrid, this, true, true);
        mCarousel.UsePrefabOptimization = false;
        mCarousel.ReverseDirection = true;
        mCarousel.ScrollType = ScrollType.Vertical;
    }
    #endregion
    #region Methods
    public void UpdateItems(List<TokenItemData> _items)
    {
        var targets = new List<CarouselItemDataWithContext<TokenItemData>>();
        foreach(var item in _items)
        {
            targets.Add(new CarouselItemDataWithContext<TokenItemData>(item));
        }

        mCarousel.SetItems(targets.ToArray(), true);
        // After replacing the items, the scroll position is reset and the grid relaid out for the
        // new elements.
        mCarousel.DraggablePanel.ResetPosition();
        mGrid.Reposition();
    }

    public ICarouselItem<CarouselItemDataWithContext<TokenItemData>> CreateElementMediator(GameObject _parent, CarouselItemDataWithContext<TokenItemData> item, GameObject _prefab = null)
    {
        // A caller-supplied prefab overrides mItemElementPrefab; the clone is attached under
        // _parent.
        return NGUITools.AddChild(_parent, _prefab == null ? mItemElementPrefab : _prefab).GetComponent<TokenInfoElementMediator>();
    }

    public void Dispose()
    {
        OnDestroy();
    }

    private void OnDestroy()
    {
        // Nulling the field after disposal means Dispose followed by OnDestroy disposes the
        // handler only once.
        if (mCarousel != null)
        {
            mCarousel.Dispose();
            mCarousel = null;
        }
    }
    #endregion
    #region Events handlers
    #endregion
    #region Subscribe/Unsubscribe
    #endregion
}
