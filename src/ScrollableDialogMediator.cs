/*
 * Base for dialogs that list items in a scroll view through OWWrapContent. At most 12 element
 * objects are created or taken from a pool, and subclasses fill each one for a data index in
 * InitElement. ShowElements returns old elements to the pool, builds the new set, gives the
 * wrapper its slot positions and enables wrapping only when there is more than one element.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ScrollableDialogMediator<VMType> : ViewBaseForViewModel<VMType>
    where VMType : class, IViewModel
{
    /// <summary>
    /// Inactive elements parked under elementsPoolContainer, reused before new ones are
    /// instantiated.
    /// </summary>
    private readonly Queue<GameObject> elementsPool = new Queue<GameObject>();
    private readonly List<GameObject> currentVisibleElements = new List<GameObject>();
    protected readonly List<BaseDefinition> CurrentTabItemsDefs = new List<BaseDefinition>();

    [SerializeField]
    private GameObject elementPrefab;
    [SerializeField]
    private Transform elementsPoolContainer;

    [SerializeField]
    protected UIScrollView ScrollView;
    [SerializeField]
    protected OWWrapContent Wrapper;

    private float startBound;
    private float endBound;
    private bool boundsSet;
    /// <summary>
    /// Null until ShowElements first runs, so Refresh does nothing before then.
    /// </summary>
    private int? elementsAmount;

    /// <summary>
    /// The wrapper callback is set before Refresh so rebuilt elements are reported to InitElement.
    /// </summary>
    public virtual void Init()
    {
        Wrapper.onInitializeItem = InitElement;

        Refresh();

        ScrollView.dragEffect = UIScrollView.DragEffect.None;
        ScrollView.iOSDragEmulation = false;
    }

    /// <summary>
    /// Updates the panel and its anchors first, so the clip region is current when elements are
    /// rebuilt.
    /// </summary>
    public void Refresh()
    {
        ScrollView.panel.Update();
        ScrollView.panel.ResetAndUpdateAnchors();

        if(elementsAmount != null)
            ShowElements((int) elementsAmount);
    }

    protected abstract void InitElement (GameObject go, int wrapIndex, int realIndex);

    /// <summary>
    /// Centres tabs around zero, e.g. 3 tabs of width 100 give x = -100, 0 and 100 for tabs 0, 1
    /// and 2.
    /// </summary>
    protected static Vector3 GetTabPosition (float tabCount, float tabWidth, int currentTabNumber)
    {
        return new Vector3(-tabCount * tabWidth/2 + tabWidth * currentTabNumber + tabWidth/2, 0.0f, 0.0f);
    }

    protected void ShowElements(int amount)
    {
        elementsAmount = amount;
        // At most 12 objects exist at once, e.g. 40 items use 12 objects that the wrapper recycles
        // over indices 0 to 39.
        int visibleAmount = Mathf.Min(amount, 12);

        Wrapper.maxIndex = amount - 1;
        Wrapper.minIndex = 0;

        AddElementsToPool();

        GameObject go = null;
        
        for (int i = 0; i < visibleAmount; i++)
        {
            go = GetElement();

            go.name = MakeElementName(i);
            
            currentVisibleElements.Add(go);

            InitElement (go.gameObject, i, i);
        }

        // Устанавливаем позиции всех дочерних элементов (только один раз и только если айтемы одинаковой ширины!)
        if (go != null)
            TrySetChildrensPosition(go);

        // Теперь можно сортировать список доступных элементов, так как позиции актуальны!
        // Если элементов достаточно только чтобы уместиться в окне, то прокрутка не нужна
        if (visibleAmount > 1)
        {
            Wrapper.enabled = true;
            Wrapper.SortAlphabetically();
        }
        else
        {
            Wrapper.ResetWrap();
            Wrapper.enabled = false;
        }
        
        ScrollView.ResetPosition();
    }

    /// <summary>
    /// Builds one slot per item in the whole list, e.g. 40 items of 100 give vertical slots 0 to
    /// -3900. The slots are kept until ResetWrap clears the wrapper's flag.
    /// </summary>
    protected virtual void TrySetChildrensPosition(GameObject go)
    {
        if (Wrapper.ItemsAreDifferentSizes)
            return;

        List<float> childrensSize = new List<float>();
        
        // Устанавливаем позиции дочерних элементов (для выравнивания и определения размера "полосы прокрутки") 
        for(int i = 0; i < elementsAmount; i++)
        {
            childrensSize.Add(Wrapper.itemSize);
        }

        Wrapper.SetChildrensPosition(childrensSize);
    }

    private void AddElementsToPool()
    {
        foreach (GameObject go in currentVisibleElements)
        {
            NGUITools.SetActive(go, false);
            go.transform.parent = elementsPoolContainer;
            elementsPool.Enqueue(go);
        }

        currentVisibleElements.Clear();
    }

    /// <summary>
    /// Pooled elements are reactivated under the wrapper with their transform reset; otherwise a
    /// new child is made from the prefab.
    /// </summary>
    private GameObject GetElement()
    {
        GameObject result;

        if (elementsPool.Count > 0)
        {
            result = elementsPool.Dequeue();
            NGUITools.SetActive(result, true);

            Transform t = result.transform;
            t.parent = Wrapper.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
        else
        {
            result = NGUITools.AddChild(Wrapper.gameObject, elementPrefab);
            FillViewModelsForChildren();
        }

        return result;
    }

    /// <summary>
    /// Zero-padded names such as "0007" make the wrapper's name sort follow creation order up to
    /// 9999.
    /// </summary>
    protected virtual string MakeElementName(int index)
    {
        return index.ToString("D4");
    }

    /// <summary>
    /// Tells the scroll view its press has ended when an element is hovered.
    /// </summary>
    protected void ElementHovered(object sender, System.EventArgs args)
    {
        ScrollView.Press(false);
    }
}
