/*
 * Builds the game's ToolManager: it creates a dragger GameObject, routes map view clicks and
 * releases to the manager, and registers each tool under one of the string keys declared here. The
 * dragger and the dispatcher are handed to several tools, and PlaceTool and HatchTool share a
 * single dragon placing helper. The click tool is set as the default before the manager is
 * returned.
 */
using System;
using UnityEngine;

public static class ToolBox
{
    public const string CLICK_TOOL = "click";
    public const string MOVE_TOOL = "move";
    public const string UPGRADE_TOOL = "upgrade";
    public const string SELL_TOOL = "sell";
    public const string BUY_TOOL = "buy";
    public const string PLACE_TOOL = "place";
    public const string HATCH_TOOL = "hatch";
    public const string QUEST_REWARD_TOOL = "quest_reward";
    public const string DEFERRED_ITEM_TOOL = "deferred_item";
    public const string BUY_EGG_TOOL = "buy_egg";
    public const string WEB_MOVE_TOOL = "web_move";
    public const string WEB_SELL_TOOL = "web_sell";
    public const string ROTATE_TOOL = "rotate";

    public static ToolManager GetToolManager(MapView mapView, IDataCenter dataCenter, IMapFactory mapFactory, ISharedController actionEventDispatcher, GameCamera camera, IObjectTransferService transfer)
    {
        // Each call creates a new "Dragger" GameObject in the scene.
        MapObjectDragger dragger = new GameObject("Dragger").AddComponent<MapObjectDragger>();
        dragger.Init(dataCenter.MapObstaclesProxy, mapView);

        ToolManager toolManager = new ToolManager(actionEventDispatcher, dragger);
        // The click and release handlers are attached before the tools are registered, so the
        // manager receives clicks from the moment it is built.
        mapView.OnObjectViewClicked += new Action<MouseProxyEvent>(toolManager.OnClick);
        mapView.OnObjectViewReleased += new Action<MouseProxyEvent>(toolManager.OnRelease);

        toolManager.AddTool(CLICK_TOOL, new ClickTool(mapView, actionEventDispatcher, dataCenter.GameObjectsProxy, camera));
        toolManager.AddTool(BUY_TOOL, new BuyTool(mapView, actionEventDispatcher, dragger, dataCenter.Definitions, mapFactory));
        toolManager.AddTool(MOVE_TOOL, new MoveTool(mapView, actionEventDispatcher, dragger, mapFactory, camera, transfer));
        toolManager.AddTool(SELL_TOOL, new SellTool(mapView, actionEventDispatcher));
        toolManager.AddTool(UPGRADE_TOOL, new UpgradeTool(mapView, actionEventDispatcher, dragger));
        toolManager.AddTool(BUY_EGG_TOOL, new BuyEggTool(mapView, actionEventDispatcher, dataCenter.Definitions));

        // One helper instance is shared by PlaceTool and HatchTool.
        var placingHelper = new DragonPlacingToolHelper(mapView, camera);

        toolManager.AddTool(PLACE_TOOL, new PlaceTool(mapView, actionEventDispatcher, dataCenter, placingHelper));
        toolManager.AddTool(HATCH_TOOL, new HatchTool(mapView, actionEventDispatcher, dataCenter, placingHelper));

        toolManager.AddTool(QUEST_REWARD_TOOL, new QuestRewardTool(mapView, actionEventDispatcher, dragger, dataCenter.Definitions, dataCenter.MapObstaclesProxy, mapFactory));
        toolManager.AddTool(DEFERRED_ITEM_TOOL, new DeferredItemTool(mapView, actionEventDispatcher, dragger, dataCenter.Definitions, mapFactory));

        // The default tool must already be registered under CLICK_TOOL when this runs, which the
        // earlier AddTool call ensures.
        toolManager.SetDefaultToolAndInit(CLICK_TOOL);
        return toolManager;
    }
}
