/*
 * Shows armors in a vertical, reversed, scrolling carousel where each cell can be toggled as
 * selected. DLFArmorSelectCarousel builds the carousel in Awake and acts as its item factory. Init
 * merges the passed armors into a name-keyed cache, copies them into a fresh array and hands that
 * to the carousel. Each created cell reports its toggles back through OnSelectChanged, so the
 * carousel can clear the other selected cell and remember the last one clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A carousel cell bound to one ArmorListElementData. Its own mSelected and the data's Selected
/// flag are kept equal, and the two background sprites mirror that flag.
/// </summary>
public class ArmorSelectionListElementMediator : MonoBehaviour, ICarouselItem<ArmorListElementData>
{
    [SerializeField] private UITexture mArmorTexture;
    [SerializeField] private UILabel mArmorName;
    [SerializeField] private UISprite mBackground;
    [SerializeField] private UISprite mSelectedBackground;
    [SerializeField] private CarouselElementList mElementListManager;

    public ArmorListElementData ArmorData;
    private bool mSelected = false;

    public event Action<ArmorSelectionListElementMediator> OnSelectChanged;

    public void OnClick()
    {
        ToggleSelected();
    }

    /// <summary>
    /// Flips the state first and then raises OnSelectChanged, so listeners already see the new
    /// Selected value on ArmorData.
    /// </summary>
    private void ToggleSelected()
    {
        SetSelected (!mSelected);

        if(OnSelectChanged != null)
            OnSelectChanged (this);
    }

    public void SetSelected(bool value)
    {
        // Returns early when the state is unchanged, so ArmorData and the backgrounds are only
        // touched on a real change.
        if(value == mSelected)
            return;

        mSelected = value;
        ArmorData.Selected = value;
        ToggleEnable ();
    }

    private void ToggleEnable()
    {
        // Exactly one of the two backgrounds is active: the plain one when not selected, the
        // highlighted one when selected.
        mBackground.gameObject.SetActive(!ArmorData.Selected);
        mSelectedBackground.gameObject.SetActive(ArmorData.Selected);
    }

    /// <summary>
    /// Hides both backgrounds and skips any that are unassigned. Clear uses this when the carousel
    /// releases the cell.
    /// </summary>
    private void Disalbe()
    {
        if(mBackground != null)
            mBackground.gameObject.SetActive(false);

        if(mSelectedBackground != null)
            mSelectedBackground.gameObject.SetActive(false);
    }

    /// <summary>
    /// Callback for the asynchronous icon request in SetItem. It does nothing if the texture widget
    /// is missing.
    /// </summary>
    private void OnArmorIconLoaded(Texture _texture)
    {
        if(mArmorTexture != null)
            mArmorTexture.mainTexture = _texture;   
    }

    /// <summary>
    /// Called whenever the carousel rebinds the cell. Backgrounds and mSelected both follow the
    /// data's Selected flag.
    /// </summary>
    public void SetItem(ArmorListElementData item, bool isOptimizationCall = false)
    {
        // Both fields are overwritten because a reused cell may still hold the previous item's
        // selection.
        ArmorData = item;
        mSelected = item.Selected;

        mArmorName.text = Locale.Instance.GetString(item.mArmorDef.Name);

        ResourceStorage.Instance.Get<Texture>(item.mArmorDef.IconId, this, OnArmorIconLoaded, false, true);

        if (mElementListManager != null)
            mElementListManager.SetElements(item.mArmorDef.Elements, ElementIconType.DragonIcon);

        ToggleEnable();
    }

    /// <summary>
    /// Both backgrounds get the same width, and the collider is refitted so the clickable area
    /// matches the new size.
    /// </summary>
    public void SetWidth(int _width)
    {
        mBackground.width = _width;
        mSelectedBackground.width = _width;
        NGUITools.UpdateWidgetCollider(gameObject);
    }

    public void Clear()
    {
        Disalbe();
    }

    /// <summary>
    /// Always reports the cell as visible, whatever bounds it is given.
    /// </summary>
    public bool IsVisible(Bounds inBounds, Transform relativeTo)
    {
        return true;
    }
}


public class DLFArmorSelectCarousel : MonoBehaviour, IDisposable, ICarouselItemFactory<ArmorListElementData>
{
    [SerializeField] UIGrid mGrid;

    [SerializeField] UIPanel mPanel;
    [SerializeField] GameObject mElementPrefab;

    /// <summary>
    /// Only the x value, 326, is used, as the width given to every created cell.
    /// </summary>
    private Vector2 mSize = new Vector2(326, 480);

    private bool mIsRankLabelVisible;

    private CarouselHandler<ArmorListElementData> mCarousel;
    private ViewBase.Registrator mRegistrator;
    private ArmorListElementData mSelectedArmor;

    /// <summary>
    /// Cache keyed by armor definition Name. It keeps entries across Init calls until Init is
    /// called with needReset set to true.
    /// </summary>
    public Dictionary<string, ArmorListElementData> mTempArmorlist = new Dictionary<string, ArmorListElementData>();

    public event Action<ArmorSelectionListMediator> OnElementSelectChanged;

    public ArmorListElementData mSelectedElement
    {
        get;
        private set;
    }

    private List<ArmorSelectionListElementMediator> mElements = new List<ArmorSelectionListElementMediator>();

    public CarouselHandler<ArmorListElementData> CarouselHandler
    {
        get { return mCarousel; }
    }

    /// <summary>
    /// The carousel is built here, so Init and CarouselHandler depend on Awake having run. This
    /// component is passed in as the factory that creates the cells.
    /// </summary>
    private void Awake()
    {
        mCarousel = new CarouselHandler<ArmorListElementData>(mPanel.GetComponent<UIScrollView>(), mGrid, this, true, true);
        mCarousel.ScrollType = ScrollType.Vertical;
        mCarousel.UsePrefabOptimization = true;
        mCarousel.ReverseDirection = true;
    }

    /// <summary>
    /// Setting the field to null makes a second call a no-op, so Dispose and Unity's own OnDestroy
    /// can both run.
    /// </summary>
    private void OnDestroy()
    {
        if (mCarousel != null)
        {
            mCarousel.Dispose();
            mCarousel = null;
        }
    }

    public void Dispose()
    {
        OnDestroy();
    }

    public void Init(ArmorListElementData[] armors, int showIndex = 0, bool selectFirstAvailable = false, bool needReset = false)
    {
        int i = 0;

        // A reset clears the name cache and the remembered selection. Without it, armors from
        // earlier calls stay in the cache.
        if (needReset)
        {
            mTempArmorlist.Clear();
            mSelectedArmor = null;
        }

        foreach (ArmorListElementData armor in armors)
        {
            // The first armor seen for a name wins, so later duplicates do not replace the cached
            // object.
            if (!mTempArmorlist.ContainsKey(armor.mArmorDef.Name))
                mTempArmorlist.Add(armor.mArmorDef.Name, armor);
        }

        DebugLogs.D.LogWarning("Common", "Armors Count = " + mTempArmorlist.Count);

        var sortedArmors = new ArmorListElementData[armors.Length];

        // Walks the cache and, for each entry, adds a new copy for every passed armor with the
        // same name. Every passed armor has a cached name, so all armors.Length slots are filled.
        // Duplicate names end up next to each other, and cached names missing from armors add
        // nothing. For example, passing A, B, A gives two copies of A and one of B.
        foreach (var localArmor in mTempArmorlist.Values)
        {
            foreach (var armor in armors)
            {
                if (localArmor.mArmorDef.Name == armor.mArmorDef.Name)
                {
                    sortedArmors[i] = new ArmorListElementData(localArmor.mArmorDef);
                    i++;
                }
            }
        }

        if (selectFirstAvailable)
        {
            // Marks the first filled slot as selected and remembers it. The null check only guards
            // unfilled slots.
            foreach (var armor in sortedArmors)
            {
                if (armor != null)
                {
                    armor.Selected = true;
                    mSelectedArmor = armor;
                    break;
                }
            }
        }

        // The fresh copies, not the caller's objects, become the carousel items. The view then
        // jumps to showIndex.
        mCarousel.SetItems(sortedArmors, true);
        mCarousel.GotoElement(showIndex, 0f, 0f);
    }

    public ArmorListElementData GetSelectedItem()
    {
        return mSelectedArmor;
    }

    /// <summary>
    /// Remembers the clicked cell's data, then clears the first other cell still marked selected
    /// and stops. This keeps at most one cell selected.
    /// </summary>
    private void OnItemSelect(ArmorSelectionListElementMediator _item)
    {
        mSelectedArmor = _item.ArmorData;
        foreach (ArmorSelectionListElementMediator item in mElements)
        {
            if (item.ArmorData.Selected && item != _item && item != null)
            {
                item.SetSelected(false);
                break;
            }
        }
    }

    /// <summary>
    /// Each new cell is sized, subscribed to OnItemSelect and tracked in mElements. That list lets
    /// OnItemSelect reach every cell, and it only ever grows.
    /// </summary>
    public ICarouselItem<ArmorListElementData> CreateElementMediator(GameObject parent, ArmorListElementData item, GameObject pref = null)
    {
        GameObject go = NGUITools.AddChild(parent, pref ?? mElementPrefab);
        ArmorSelectionListElementMediator res = go.GetComponent<ArmorSelectionListElementMediator>();
        res.SetWidth((int)mSize.x);
        res.OnSelectChanged += OnItemSelect;
        mElements.Add(res);
        return res;
    }
}
