/*
 * Dialog that lists the perks of one dragon. Init stores the dragon, initialises the view model
 * and hands its perk items to InitPerks. InitPerks destroys any elements from an earlier call and,
 * for more than three perks, asks DragPerksLayout which layout to use; subclasses can override it.
 * It then creates one PerkInfoElement per perk, toggles the stretch and the no-perks label, and
 * repositions the layout and scroll view. After every reposition, FixJitter makes the listed
 * objects run their Update.
 */
using System.Linq;

using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;

using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Core;

using Assets.Scripts.GameData;
using Assets.Scripts.GameData.Definitions;
using Assets.Scripts.GameData.ViewModels;
using Assets.Scripts.GameData.ViewModels.Base;

[PlatformSpecificView(RunPlatform.All, typeof(DialogPerkInfoMediator), "DialogPerkInfo")]
public class DialogPerkInfoMediator : ViewBaseForViewModel<DialogPerkInfoViewModel>
{
    /// <summary>
    /// More than this many perks switches to DragPerksLayout; with exactly three perks the default
    /// layout is kept.
    /// </summary>
    private const int MaxItemsWithoutDrag = 3;



    [SerializeField] protected UIScrollView ScrollView;
    [SerializeField] protected Layout mElementsLayout;
    [SerializeField] private GameObject mElementPrefab;
    [SerializeField] private UILabel mNoPerksLabel;
    [SerializeField] private UILimitedStretch uiLimitedStretch;

    [SerializeField] private List<GameObject> mElementsToUpdate;

    private List<PerkInfoElement> _items;
    protected DragonObjectModel DragonObjectModel;

    public virtual void Init(DragonObjectModel dragon, string perkType = null)
    {
        DragonObjectModel = dragon;
        ViewModel.Init(dragon, perkType);
        InitPerks(ViewModel.GetPerkItems());
    }

    protected virtual Layout DragPerksLayout()
    {
        return mElementsLayout;
    }

    protected virtual void InitPerks(List<PerkViewInfo> perks)
    {
        if (_items == null)
        {
            _items = new List<PerkInfoElement>();
        }
        else
        {
            // Old elements are destroyed from the end with DestroyImmediate, so they are gone
            // before new elements are added to the layout.
            var i = _items.Count;
            while (i-- > 0)
            {
                var item = _items[i];
                DestroyImmediate(item.gameObject);
            }
            mElementsLayout.ResetElements();
            _items.Clear();
        }

        // The returned layout replaces mElementsLayout for the rest of the dialog's life, so later
        // calls and OnDispose use it too.
        if (perks.Count > MaxItemsWithoutDrag)
        {
            mElementsLayout = DragPerksLayout();
        }

        foreach (var perk in perks)
        {
            CreateElement(perk);
        }

        if (uiLimitedStretch != null)
        {
            // The stretch is enabled only when there is at least one perk, while the no-perks
            // label is shown only when there are none.
            uiLimitedStretch.enabled = perks.Count > 0;
        }

        if (mNoPerksLabel != null)
        {
            NGUITools.SetActive(mNoPerksLabel.gameObject, perks.Count == 0);
        }

        // Removing and then adding the handler keeps exactly one FixJitter subscription across
        // repeated Init calls.
        mElementsLayout.OnReposition -= FixJitter;
        mElementsLayout.OnReposition += FixJitter;
        mElementsLayout.Reposition(true);

        if (ScrollView != null)
        {
            ScrollView.ResetPosition();
        }
    }

    private void CreateElement(PerkViewInfo perkViewInfo)
    {
        var newElement = NGUITools.AddChild(mElementsLayout.gameObject, mElementPrefab);
        var script = newElement.GetComponent<PerkInfoElement>();

        script.Init(perkViewInfo);

        mElementsLayout.AddLast(newElement.transform);

        _items.Add(script);
    }

    protected void FixJitter()
    {
        // Sends "Update" to each active object in the list so its components refresh right after
        // the layout moved; inactive objects are skipped.
        if (mElementsToUpdate == null) return;
        foreach (var element in mElementsToUpdate)
        {
            if (element.activeInHierarchy == false) continue;
            element.SendMessage("Update");
        }
    }
    
    protected override void OnDispose()
    {
        // Unsubscribes from whichever layout InitPerks used last.
        mElementsLayout.OnReposition -= FixJitter;
        base.OnDispose();
    }

    public override ViewType ViewType { get { return ViewType.Dialog; } }

    private void Update()
    {
        base.Update();
    }
}
