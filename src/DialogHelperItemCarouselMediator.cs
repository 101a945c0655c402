/*
 * Shows a vertical, reverse-ordered carousel of helper items inside an NGUI panel and also serves
 * as the factory the carousel calls to build each row. Awake creates the carousel handler, so it
 * must run before UpdateItems, which wraps each HelperItemData and passes the whole set to the
 * handler. Rows are cloned from a prefab under the parent the handler gives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogHelperItemCarouselMediator : MonoBehaviour, IDisposable, ICarouselItemFactory<CarouselItemDataWithContext<HelperItemData>> {
    [SerializeField] private UIGrid mGrid;
    [SerializeField] private UIPanel mPanel;
    [SerializeField] private GameObject mItemElementPrefab;
    private CarouselHandler<CarouselItemDataWithContext<HelperItemData>> mCarousel;

    private void Awake() {
        mCarousel = new CarouselHandler<CarouselItemDataWithContext<HelperItemData>>(mPanel.GetComponent<UIScrollView>(), mGrid, this, true, true);
        mCarousel.ScrollType = ScrollType.Vertical;
        mCarousel.UsePrefabOptimization = false;
        mCarousel.ReverseDirection = true;
    }

    public void UpdateItems(List<HelperItemData> _items) {
        var items = new List<CarouselItemDataWithContext<HelperItemData>>();
        foreach (var helperItemData in _items) {
            items.Add(new CarouselItemDataWithContext<HelperItemData>(helperItemData));
        }
        mCarousel.SetItems(items.ToArray(), true);
    }

    public ICarouselItem<CarouselItemDataWithContext<HelperItemData>> CreateElementMediator(GameObject parent, CarouselItemDataWithContext<HelperItemData> item, GameObject pref = null) {
        // A prefab passed in by the caller takes priority over the serialized one. The result is
        // null if the clone has no HelperInfoElementMediator component.
        var element = NGUITools.AddChild(parent, pref == null ? mItemElementPrefab : pref).GetComponent<HelperInfoElementMediator>();
        return element;
    }

    private void OnDestroy() {
        // The null check and reset mean a second call, such as Dispose followed by Unity's own
        // OnDestroy, does nothing.
        if (mCarousel != null) {
            mCarousel.Dispose();
            mCarousel = null;
        }
    }

    public void Dispose() {
        OnDestroy();
    }
}
