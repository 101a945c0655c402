/*
 * Armor selection list that builds a static, start-aligned carousel and fills it through a
 * pagenator supplied from outside.
 */
using System.Collections.Generic;
using UnityEngine;

public class WebArmorSelectionListMediator : ArmorSelectionListMediator
{
    Pagenator<CarouselItemDataWithContext<ForgeItemData>> mPagenator;

    protected override void InitCarousel()
    {
        mCarousel = new CarouselHandler<CarouselItemDataWithContext<ForgeItemData>>(mPanel.GetComponent<UIScrollView>(), mGrid, this, true, true);
        CarouselHandler.AlignIfFits = CarouselAlign.START;
        CarouselHandler.IsStatic = true;
    }

    /// <summary>
    /// Must be called before SetItems, which uses the pagenator directly.
    /// </summary>
    public void addPagenator(Pagenator<CarouselItemDataWithContext<ForgeItemData>> _pagenator)
    {
        mPagenator = _pagenator;
    }

    protected override void GotoElement(int _element)
    {
        // The carousel is moved only when the strategy has items.
        if (_mArmoryStrategy.GetItems().Length != 0)
        {
         CarouselHandler.GotoElement(_element, 0, 0);
        }
    }

    protected override void SetItems(List<CarouselItemDataWithContext<ForgeItemData>> _items)
    {
        // Every grid child is expected to carry an ArmoryScrollItemMediator, which is cleared
        // before its object is destroyed.
        foreach (Transform childTransform in mGrid.transform)
        {
            childTransform.gameObject.GetComponent<ArmoryScrollItemMediator>().Clear();
            Destroy(childTransform.gameObject);
        }

        // Gives the pagenator the carousel and all the items, then shows the first element.
        mPagenator.Init(CarouselHandler, 4, _items.ToArray(), 0, null, false);
        mPagenator.GotoElement(0);
    }
}
