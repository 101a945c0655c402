/*
 * Builds one preview element under an NGUI grid for each dragon data item and re-raises the
 * elements' info and selection events as its own. Selection also passes the element's position in
 * the list. Init clears earlier elements first, and Clear, also run from OnDestroy, unsubscribes
 * the handlers and destroys the element objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DragonPreviewListMediator : MonoBehaviour
{
    public event Action<DragonPeviewElementMediator.IDragonPreviewElementData> OnInfoClicked;
    public event Action<DragonPeviewElementMediator.IDragonPreviewElementData, int> OnItemSelected;

    [SerializeField] private UIGrid mGrid;

    [SerializeField] private GameObject mElementPrefab;
    private List<DragonPeviewElementMediator> mElements = new List<DragonPeviewElementMediator>();
    [HideInInspector]
    public int BaseDepth;
	
    public void Init(List<DragonPeviewElementMediator.IDragonPreviewElementData> dragons)
    {
        // Without a grid there is no parent for the elements, so Init returns and any existing
        // elements stay.
        if (mGrid == null)
        {
            return;
        }

        // Removes elements from an earlier Init so repeated calls neither pile up children nor
        // double the subscriptions.
        Clear();

        GameObject go = mGrid.gameObject;
        
        foreach (var dragon in dragons)
        {
            GameObject elementGo = NGUITools.AddChild(go, mElementPrefab);
            // Offsets the new element's widget depths by BaseDepth, which the owner sets before
            // calling Init.
            NGUITools.AdjustDepth(elementGo, BaseDepth);
            DragonPeviewElementMediator elementMediator = elementGo.GetComponent<DragonPeviewElementMediator>();
            elementMediator.OnInfoClicked += InfoClickHandler;
            elementMediator.Init(dragon, false);           

            elementMediator.OnSelectChanged += OnSelectChanged;
            mElements.Add(elementMediator);
        }
        // Lays out all the newly added children in the grid.
        mGrid.Reposition();
    }

    private void InfoClickHandler(DragonPeviewElementMediator data)
    {
        OnInfoClicked(data.Data);
    }
    public void Clear()
    {
        if (mElements == null)
        {
            return;
        }

        foreach (DragonPeviewElementMediator mediator in mElements)
        {
            mediator.OnSelectChanged -= OnSelectChanged;
            mediator.OnInfoClicked -= InfoClickHandler;
            // Unity's overloaded null check treats already destroyed objects as null, so those are
            // skipped.
            if (mediator.gameObject != null)
            {
                NGUITools.Destroy(mediator.gameObject);
            }
        }

        mElements.Clear();
    }

    private void OnSelectChanged(DragonPeviewElementMediator element)
    {
        // The index follows the order of the list passed to Init, so the third dragon reports 2.
        OnItemSelected(element.Data, mElements.IndexOf(element));
    }

    public void OnDestroy()
    {
        Clear();
    }
}
