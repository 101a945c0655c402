/*
 * Dialog where the player picks one perk for a dragon, built on the perk info dialog. After the
 * base Init has listed the perks, the serialized selectors are bound in order to the dragon's
 * PerksAvailable; selectors beyond that count are hidden. Choosing a perk closes the dialog and
 * sends a "select_perk" action with the dragon's item id and the perk id through
 * ISharedController. With more than three perks, a dedicated drag layout is used. After each
 * reposition, anchor updates are deferred to LateUpdate.
 */
using System.Collections.Generic;
using System.Linq;
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

using Assets.Scripts.GameData;
using Assets.Scripts.GameData.Definitions;
using Assets.Scripts.GameData.ViewModels;
using Assets.Scripts.GameData.ViewModels.Base;


[PlatformSpecificView(RunPlatform.All, typeof(DialogPerkSelectionMediator), "DialogPerkSelection")]
public class DialogPerkSelectionMediator : DialogPerkInfoMediator
{
    [SerializeField] private List<PerkInfoElement> mPerkSelectors;
    [SerializeField] private UIStretch mBackgroundStretch;
    [SerializeField] private UIWidget mEmptyObjectForDrag;
    [SerializeField] private GameObject mDragPerksObject;
    [SerializeField] protected Layout mDragPerksLayout;
    [SerializeField] protected List<UIWidget> mListOfWidgetsToUpdate;

    private bool _needUpdateAnchors;

    public override void Init(DragonObjectModel dragon, string perkType = null)
    {
        // The base Init runs first because it sets DragonObjectModel, which is read just below.
        base.Init(dragon, perkType);

        int selectorsCount = mPerkSelectors.Count;
        int perksCount = DragonObjectModel.PerksAvailable.Count;

        // Example: with three selectors and two available perks, selectors 0 and 1 are bound and
        // registered as tutorial objects "Perk_0" and "Perk_1", pointing to their "SelectBtn"
        // child, while selector 2 is hidden and a warning is logged.
        for (int i = 0; i < selectorsCount; i++)
        {
            var elem = mPerkSelectors[i];
            if (i < perksCount)
            {
                var perk = DragonObjectModel.PerksAvailable[i];
                elem.Init(PerkViewInfo.FromPerkDefinition(perk, 1), true);
                // The handler is removed before being added, so a repeated Init leaves a single
                // subscription.
                elem.OnSelect -= OnSelectPerk;
                elem.OnSelect += OnSelectPerk;
                RegisterTutorialObject(string.Format("Perk_{0}", i), elem.transform.FindChild("SelectBtn").gameObject);
            }
            else
            {
                NGUITools.SetActive(elem.gameObject, false);
                DebugLogs.D.LogWarning("Common", "Hide perk selector");
            }
        }

        // This subscribes to the layout the base InitPerks chose, which may be the drag layout.
        mElementsLayout.OnReposition -= OnElementsReposition;
        mElementsLayout.OnReposition += OnElementsReposition;
    }

    private void OnElementsReposition()
    {
        // The background stretch and the jitter targets are refreshed at once, but the widget
        // anchors only set a flag that LateUpdate handles.
        if (mBackgroundStretch != null)
        {
            mBackgroundStretch.SendMessage("Update");
        }
        FixJitter();
        _needUpdateAnchors = true;
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        if (_needUpdateAnchors)
        {
            // Anchors are updated once per reposition, and the flag is then cleared.
            mListOfWidgetsToUpdate.ForEach((widget) => widget.UpdateAnchors());
            _needUpdateAnchors = false;
        }
    }

    protected override Layout DragPerksLayout()
    {
        // The drag layout is used only if all three references are set; the objects for dragging
        // are activated before it is returned. Otherwise the base layout stays.
        if (mDragPerksLayout != null && mEmptyObjectForDrag != null && mDragPerksObject != null)
        {
            NGUITools.SetActive(mEmptyObjectForDrag.gameObject, true);
            NGUITools.SetActive(mDragPerksObject.gameObject, true);
            return mDragPerksLayout;
        }
        return base.DragPerksLayout();
    }

    private void OnSelectPerk(PerkInfoElement perkElement)
    {
        var dragon = DragonObjectModel;
        var perkId = perkElement.PerkType;

        TutorialLogger.Instance.LogEvent(string.Format("select_perk_{0}", perkElement.PerkType));
        // The dialog closes before the server action is sent; the dragon and the perk id are read
        // beforehand.
        Close();

        var serverCommand = new Dictionary<string, object>()
        {
            {"item_id", dragon.ItemId}, {"perk_id", perkId}
        };
        _container.Use<ISharedController>().OnAction("select_perk", serverCommand);
    }

    protected override void OnDispose()
    {
        mElementsLayout.OnReposition -= OnElementsReposition;
        // The handler is removed from every selector, including hidden ones that never subscribed,
        // which in C# has no effect.
        mPerkSelectors.ForEach(elem => elem.OnSelect -= OnSelectPerk);
        base.OnDispose();
    }
}
