/*
 * Shows the pack offer for the player's level as a tabbed dialog with three product slots. Init
 * picks the pack, builds slots for the opening tab, hooks MarketController's CloseDialog,
 * registers three tabs and selects the opening one. On a tab switch, RecreateElements rebuilds the
 * slots and SelectTab fills them and subscribes the buy and info handlers. Buy clicks go to
 * MarketController, and info clicks go to IInfoDialogService. OnDispose undoes the slot listeners,
 * the tabs and the CloseDialog subscription.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Gui.Dialog;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DialogPacksMediator), "DialogPacks")]
public class DialogPacksMediator : ViewBaseForViewModel<DialogPacksViewModel>
{
    #region Serialized Fields

    [SerializeField]
    private UILabel mHeader1;

    [SerializeField]
    private UILabel mHeader2;

    [SerializeField]
    private TabGroupMediator mTabGroup;

    [SerializeField]
    private UIButton mCloseButton;

    [SerializeField]
    private UIGrid mElementsGrid;
    #endregion

    #region Private Fields

    private  PackDefinition _pack;
    private  PackMediatorBase[] _packElements;

    #endregion

    #region Public Properties

    public MarketItemDefinition SelectedItem { get; private set; }
    #endregion

    #region Public Methods

    public void Init(string tabToOpen = null)
    {
        // With no active pack for this level, the dialog closes at once, so no tabs, slots or
        // subscriptions are set up.
        _pack = DataCenter.Definitions.PacksDefinition.GetActivePack(DataCenter.PlayerModel.Level);

        if (_pack == null)
        {
            Close();
            return;
        }

        // A null tabToOpen opens the Reals tab.
        var currentTabId = (tabToOpen ?? MarketCategoriesFilters.Reals);
        RecreateElements(currentTabId);

        // OnDispose removes this subscription.
        MarketController.I.CloseDialog += Close; 

        // Init Strings
        mHeader1.text = Locale.Instance.GetString("pack_offer_title");
        mHeader2.text = Locale.Instance.GetString("pack_offer_description");

        // Close Button
        Events.Map(mCloseButton.onClick, Close);

        RegisterTab(MarketCategoriesFilters.Reals, "real_balance");
        RegisterTab(MarketCategoriesFilters.Gold, "game_balance");
        RegisterTab(MarketCategoriesFilters.Food, "food");

        // Tabs must be registered before this point, because SetTabSelected looks the tab up in
        // mTabGroup.
        SelectTab(currentTabId);

    }

    private void RecreateElements(string tabId = null)
    {
        if (_packElements != null)
            foreach (var element in _packElements)
            {
                element.ClearListeners();
                DestroyImmediate(element.gameObject);
            }

        var items = GetPackItems(tabId);

        // There are always three slots. A slot whose index passes the tab's item count gets a null
        // item and becomes a plain PackElementMediator.
        _packElements = new PackMediatorBase[3];
        for (var i = 0; i < _packElements.Length; i++)
        {
            // Slots beyond the tab's product count get no item.
            var item = items == null || i >= items.Length ? null : items[i];
            _packElements[i] = CreatePackMediator(mElementsGrid.gameObject, item);

            // Each slot is put one depth step above the dialog's next free depth so that it draws
            // on top.
            NGUITools.AdjustDepth(_packElements[i].gameObject, NGUITools.CalculateNextDepth(gameObject) + 1);
        }

        mElementsGrid.Reposition();
    }

    private  PackDefinition.PackItem[] GetPackItems(string tabId)
    {
        // Null is returned when there is no tab id, no pack or no entry for the tab, and then all
        // three slots are plain.
        if (tabId == null || _pack == null || _pack.IapInfos[tabId] == null)
            return null;

       return _pack.IapInfos[tabId].Values.ToArray();
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// The view is treated as a dialog. Slot views, such as PackAmuletMediator, report
    /// ChildComponent instead.
    /// </summary>
    public override ViewType ViewType { get { return ViewType.Dialog; } }

   

    protected override void OnDispose()
    {
        base.OnDispose();

        // Slot listeners are cleared here. The slot objects themselves are destroyed only in
        // RecreateElements.
        if(_packElements!=null)
            foreach (var element in _packElements)
                element.ClearListeners();

        mTabGroup.Clear();

        // MarketController.I may already be null at dispose time, so it is checked before
        // unsubscribing.
        if(MarketController.I!=null)
            MarketController.I.CloseDialog -= Close;
    }

    /// <summary>
    /// Armor and Amulet items get their own mediators. A null item or any other item type gets the
    /// plain PackElementMediator.
    /// </summary>
    private PackMediatorBase CreatePackMediator(GameObject placeHolder, PackDefinition.PackItem packItem)
    {   
        var parent = placeHolder;

        if (packItem == null)
            return Use<IGuiManager>().CreateView<PackElementMediator>(parent);

        switch (packItem.ItemType)
        {
            case DeferredItem.StoredItemType.Armor:
                return Use<IGuiManager>().CreateView<PackArmorMediator>(parent);

            case DeferredItem.StoredItemType.Amulet:
                return Use<IGuiManager>().CreateView<PackAmuletMediator>(parent);
            default:
                return Use<IGuiManager>().CreateView<PackElementMediator>(parent);
        }
    }

    private void RegisterTab(string id, string tabName)
    {

        if (tabName == null)
            throw new System.ArgumentNullException("tabName");
        // Each tab is built from the "IconTab" prefab as a child of the tab group.
        var tab = mTabGroup.AddTab(CreateTabMediator().Init(id, _name: tabName));
        tab.OnTabSelected += HandleOnTabSelected; 
    }

    private void HandleOnTabSelected(TabMediator tab)
    {
            // The slots are rebuilt first, so that SelectTab fills fresh slot objects and attaches
            // its handlers to them.
            RecreateElements(tab.TabId);
            SelectTab(tab.TabId);  
    }

    private void SelectTab(string id)
    {
        SetTabSelected(id);

        if (_pack == null)
            return;

        var packInfo = _pack.IapInfos[id];
        if (packInfo == null)
        {
            DebugLogs.D.LogError("Common", "packInfo for id='" + id + "' is NULL");
            return;
        }

        // Product ids are copied in key order, and key i goes to slot i. The last flag is true
        // only for the final key: with three keys, only slot 2 gets true.
        var ids = new string[packInfo.Keys.Count];
        packInfo.Keys.CopyTo(ids, 0);
      
        for (var i = 0; i < ids.Length; i++)
        {
            var productId = ids[i];
            _packElements[i].SetItem(id, productId, packInfo[productId], i == ids.Length - 1);
            _packElements[i].OnBuyClick += HandleOnBuyClick;
            _packElements[i].OnInfoClick += HandleOnInfoClick;
        }
    }

    private void HandleOnBuyClick(PackMediatorBase pack)
    {
        var def = DataCenter.Definitions.Market.GetItemDef(pack.ProductId);
        // SelectedItem is stored before the purchase starts, so it holds the definition of the
        // last product clicked.
        SelectedItem = def;
        MarketController.I.BuyItem(def, false);
    }

    private void HandleOnInfoClick(PackMediatorBase pack)
    {
        Use<IInfoDialogService>().ShowInfoDialog(pack.PackItemDef);
    }

    private void SetTabSelected(string tabId)
    {
        // The selection handler is detached around Select in case Select raises OnTabSelected,
        // which would rebuild the slots and call SelectTab again.
        var mediator = mTabGroup.GetTab(tabId);
        mediator.OnTabSelected -= HandleOnTabSelected;
        mediator.Select();
        mediator.OnTabSelected += HandleOnTabSelected;
    }

    private TabMediator CreateTabMediator()
    {
        var prefab = Use<IResourceStorage>().Get<GameObject>("IconTab");
        var child = NGUITools.AddChild(mTabGroup.gameObject, prefab);
        return child.GetComponent<TabMediator>();
    }
    #endregion
}

/// <summary>
/// Carries no state of its own. It only passes the container and the factory to ViewModelBase.
/// </summary>
public class DialogPacksViewModel : ViewModelBase
{
    public DialogPacksViewModel(IServiceContainer container, IViewModelFactory factory): base(container, factory) { }
}
