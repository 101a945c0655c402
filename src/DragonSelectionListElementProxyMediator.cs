/*
 * Carousel item that shows either a dragon info element or a buy element, depending on whether its
 * data carries DragonData. SetItem switches the active child and fills it. When a registrator is
 * set, SetItem also moves the registered object names from the previous dragon's TypeId to the new
 * one. The buy element's press is wired in Awake, unwired in OnDestroy, and calls the current
 * item's OnBuyClick.
 */
using UnityEngine;

public class DragonSelectionListElementProxyMediator : MonoBehaviour, ICarouselItem<DragonSelectionListElementData>
{
    private ViewBase.Registrator mRegistrator;
	private DragonSelectionListElementData mItem;
    [SerializeField]
    public DragonSelectionListElementMediator mDragonInfo;

    [SerializeField]
    private BuyDragonElementMediator mBuyElement;

    private void Awake()
    {
        if (mBuyElement != null)
        {
            mBuyElement.BuyPressed += OnBuyButtonClick;
        }
    }

    public void SetItem(DragonSelectionListElementData item, bool isOptimizationCall = false)
    {
        // Runs before mItem is replaced because the old TypeId is read from mItem.
        if (mRegistrator != null && mItem != null && mItem.DragonData != null)
        {
            mRegistrator.Unregister(mItem.DragonData.TypeId);
        }

        mItem = item;
        bool isDragon = (item.DragonData != null);
        // Only one child is active at a time. An item without DragonData shows the buy element
        // with the item's Price.
        Disabler.SetActive(mBuyElement, !isDragon);
        Disabler.SetActive(mDragonInfo, isDragon);

        if (isDragon)
        {
            mDragonInfo.SetItem(item.DragonData, isOptimizationCall);
            if (mRegistrator != null)
            {
                // Registers two names per dragon: TypeId with "_bg" appended for the background
                // object, and the bare TypeId for the whole info element.
                mRegistrator.RegisterObject(mItem.DragonData.TypeId + "_bg", mDragonInfo.mBackground.gameObject);
                mRegistrator.RegisterObject(mItem.DragonData.TypeId, mDragonInfo.gameObject);
            }
        } 
        else
        {
            mBuyElement.Init(item.Price);
        }
    }

    public void HightLight()
    {
        if (mDragonInfo)
        {
            mDragonInfo.StartBlinking();
        }
    }

    private void OnBuyButtonClick()
    {
        // Uses the callback of whichever item the latest SetItem call stored.
        mItem.OnBuyClick();
    }

    public void Clear()
    {
        if (mDragonInfo)
        {
            mDragonInfo.Clear();
        }
    }

    public bool IsVisible(Bounds inBounds, Transform relativeTo)
    {
        // Reports the item as visible for any bounds.
        return true;
    }

    public void SetWidth(int _width)
    {
        if (mDragonInfo != null)
        {
            mDragonInfo.SetWidth(_width);
        }

        if (mBuyElement != null)
        {
            // The buy element's width is written straight to its UIWidget, while the dragon info
            // applies the width through its own SetWidth.
            mBuyElement.GetComponent<UIWidget>().width = _width;
        }
    }
    /// <summary>
    /// Only SetItem calls made after this one register objects.
    /// </summary>
    public void SetRegistor(ViewBase.Registrator _registor)
    {
        mRegistrator = _registor;
    }

    public void SetElementsList(System.Collections.Generic.List<ElementsDefinition> _elementsList)
    {
        
    }

    public void OnDestroy()
    {
        if(mBuyElement)
        {
            mBuyElement.BuyPressed -= OnBuyButtonClick;
        }
    }

    public void SetIsRankLabelVisible(bool _isRankLabelVisible)
    {
        if (mDragonInfo != null) 
        {
            mDragonInfo.SetIsRankLabelVisible(_isRankLabelVisible);
        }
    }
}
