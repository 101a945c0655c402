/*
 * Dialog that lists stored (deferred) rewards and turns a tap on one into the matching placement
 * or use flow. Init builds one row per item from a prefab and records each item under its
 * definition in _itemsHash; row clicks come back as a definition that is looked up there. Map
 * objects start the placement tool. Dragons go through the move service and the place tool, or
 * through egg placement. Armor and amulets go through the forge check. For buffed dragons the item
 * is held in _dragonItem until the place tool reports done, and then ToolDoneAction uses it with a
 * generated name.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Garsatia.Core.Config;
using Garsatia.Gui;
using DLFUtils;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof (DialogDeferredRewardsMediator), "DialogDefferedRewards")]
public class DialogDeferredRewardsMediator : ViewBaseForViewModel<DialogDeferredRewardsViewModel>
{
    [SerializeField]
    private UILabel mTitleLabel;

    [SerializeField]
    private UIButton mCloseButton;

    [SerializeField]
    private UITable mItems;

    [SerializeField]
    private UIScrollView mScroller;

    [SerializeField]
    private GameObject mItemPrefab;

    private DeferredItem _dragonItem;
    /// <summary>
    /// Keyed by definition, so two items that share a definition share one entry and the later item
    /// wins.
    /// </summary>
    private readonly Dictionary<ObjectDefinition, DeferredItem> _itemsHash = new Dictionary<ObjectDefinition, DeferredItem>();

    public DialogDeferredRewardsMediator()
    {
    }

    public override ViewType ViewType
    {
        get { return ViewType.Dialog; }
    }

    public override void OnCreate()
    {
        mTitleLabel.text = Locale.Instance.GetString("deferred_title");
        Events.Map(mCloseButton.onClick, Close);
    }

    public void Init(ICollection<DeferredItem> dataItems)
    {
        DragonObjectModel dragonModel = null;
        foreach (var dataItem in dataItems)
        {
            if (dataItem.ItemType == DeferredItem.StoredItemType.BuffedDragon)
            {
                // For a buffed dragon, TypeId holds a model id; for example, "42" is converted to
                // 42 and looked up in the models pool. An id that does not resolve to a dragon
                // skips the item, and no row is created for it.
                dragonModel = DataCenter.ModelsPool.GetObjectModel(Convert.ToInt32(dataItem.TypeId)) as DragonObjectModel;
                if (dragonModel == null) continue;
                _itemsHash[dragonModel.Definition] = dataItem;
            }
            else
            {
                _itemsHash[DataCenter.Definitions.GetDefinition<ObjectDefinition>(dataItem.TypeId)] = dataItem;
            }
            var child = NGUITools.AddChild(mItems.gameObject, mItemPrefab);
            var item = child.GetComponent<DeferredRewardItemMediator>();
            if (dataItem.ItemType == DeferredItem.StoredItemType.BuffedDragon && dragonModel != null)
                item.Init(DataCenter, dataItem, dragonModel.TypeId);
            else
                item.Init(DataCenter, dataItem, string.Empty);
            // dragonModel is set only in the buffed-dragon branch and is reset at the end of each
            // pass, so only those rows get a rank and level.
            if (dragonModel != null)
                item.SetRankAndLevel(DLFUtility.CalcRang(dragonModel.VictoryCount), dragonModel.FeedCounter);
            item.OnButtonClick += OnPlaceClick;
            dragonModel = null;
        }
        mItems.Reposition();
        mScroller.MoveRelative(new Vector3(25f, 0f, 0f));
    }

    private void OnPlaceClick(ObjectDefinition definition)
    {
        var deferredItem = _itemsHash[definition];
        if (definition is MapObjectDefinition)
        {
            ToolManager.SwitchTool("deferred_item");
            ToolManager.SetTarget(deferredItem);
            GuiManager.I.ShowScreen<ScreenPlaceMapObjectMediator>(false)
                .Init(ToolButton.CONFIRM | ToolButton.CANCEL | ToolButton.ROTATE, definition);
            Close();
        }
        else if (definition is DragonDefinition)
        {
            if (deferredItem.ItemType == DeferredItem.StoredItemType.BuffedDragon)
            {
                var dragonObjectModel = DataCenter.ModelsPool.GetObjectModel(Convert.ToInt32(deferredItem.TypeId)) as DragonObjectModel;
                if (dragonObjectModel == null) throw new Exception("No such dragon with given id: " + deferredItem.TypeId);
                // Saved for ToolDoneAction, which runs after the place tool finishes and needs
                // this item's ids.
                _dragonItem = deferredItem;
                Use<IMoveDragonService>().Move(
                    dragonObjectModel,
                    () =>
                    {
                        ToolManager.SwitchTool("place");
                        // The handler is attached to the tool that is current right after
                        // switching to "place". ToolDoneAction detaches it again.
                        ToolManager.CurrentTool.OnToolDone += ToolDoneAction;
                        ToolManager.SetTarget(deferredItem.TypeId);
                        Close();
                    });
            }
            else
            {
                ViewModel.PlaceEgg(deferredItem.ItemId);
            }
            Close();
        }
        else if (definition is ArmorDefinition || definition is AmuletDefinition)
        {
            // With zero forge capacity the item is not used. An OK dialog explains why, and its
            // confirm opens the building market with the Other filter and "forge".
            if (SharedLogicQuery.Instance.Armors.GetForgeCapacity() == 0)
            {
                var descript = string.Empty;
                if (definition is ArmorDefinition)
                    descript = Locale.Instance.GetString("no_forge_text");
                else if (definition is AmuletDefinition)
                    descript = Locale.Instance.GetString("no_forge_amulet_text");

                var yesNoDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
                yesNoDialog.InitOK(Locale.Instance.GetString("no_forge_title"),descript, Locale.Instance.GetString("ok_button"), true);

                yesNoDialog.OnConfirm += delegate(bool obj)
                {
                    var gotoMarketButton = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
                    gotoMarketButton.Init(MarketCategories.Buildings, MarketCategoriesFilters.Other, "forge");
                    Close();
                };
            }
            else
            {
                var forgeMapObjectModel = DataCenter.ModelsPool.GetForge();
                if (forgeMapObjectModel == null) return;
                // The item is used only inside the callback passed to ForgeHelper.CheckForUpgrage.
                // The forge item kind is chosen from the definition's type.
                ForgeHelper.CheckForUpgrage(forgeMapObjectModel, () =>
                        {
                            ViewModel.UseItem(deferredItem.ItemId);       
                            Close();
                        },null,
                        definition is ArmorDefinition
                            ? ForgeItemTypes.Armor
                            : ForgeItemTypes.Amulet);
            }
        }
        else
            throw new Exception("Unsupported deferred item def");
    }

    private void ToolDoneAction(bool isDone)
    {
        // Completions from any other tool are ignored; in that case the handler stays subscribed
        // and _dragonItem is kept.
        if ("place" == ToolManager.CurrentToolName)
        {
            if (isDone)
            {
                var dragonModel = DataCenter.ModelsPool.GetObjectModel(Convert.ToInt32(_dragonItem.TypeId));
                var dragonTypeId = dragonModel.DefinitionBase.TypeId;
                // The generated name is Base64-encoded before it is sent with the use action.
                var dragonName = ToolHelper.Base64Encode(ViewModel.GenerateName(dragonTypeId));
                ViewModel.UseItem(_dragonItem.ItemId, dragonName);
            }
            // Cleared whether the placement finished or was cancelled, so the next buffed dragon
            // starts with nothing stored.
            _dragonItem = null;
            ToolManager.CurrentTool.OnToolDone -= ToolDoneAction;
        }
    }
}
