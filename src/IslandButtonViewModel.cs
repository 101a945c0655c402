/*
 * Drives a button for an island that is growing or ready. GetIslandModel supplies that island to
 * every member, and returns null when none qualifies. The button shows only on the local map.
 * While the island grows, the timer shows its remaining time and a click opens the market for that
 * island type. When it is ready, the timer shows the localized summon text and a click buys the
 * item. The icon and layout sprite depend on the build type.
 */
using Garsatia.Core.Config;
using System;
using System.Linq;

public class IslandButtonViewModel : TimeRangedButtonViewModel
{
  public IslandButtonViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) { }

  override protected string IconKey
  {
    get
    {
      // Enum HasFlag is true when every flag set in the config's build type is also set in Mobile;
      // a build type of zero also gives true.
      return BuildType.Mobile.HasFlag(Use<IConfig>().BuildTypeId) ? "icon_island" : "icon_gui_island";
    }
  }

  public override string Title
  {
    get { return string.Empty; }
  }

  public override string TimeLeft
  {
    get
    {
      IslandObjectModel model = GetIslandModel();
      if (model != null)
      {
        if (model.StateId == IslandState.GROWING)
          return ToolHelper.StringifyTime(Convert.ToInt64(model.GetTimeLeft().TotalMilliseconds), ToolHelper.SHORT_TIME_SCHEMA, 2);
        if (model.StateId == IslandState.READY)
          return Locale.Instance.GetString("summon");
      }

      return null;
    }
  }

  public override bool IsVisible
  {
    get
    {
      IslandObjectModel model = GetIslandModel();
      return model != null && SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP;
    }
  }


  public override string LayoutSpriteName
  {
    get
    {
      return BuildType.Mobile.HasFlag(Use<IConfig>().BuildTypeId) ? "icon_gift_lent_blue" : "bg_main_gui_time_counter";
    }
  }

  public override void OnClick()
  {
    IslandObjectModel model = GetIslandModel();
    if (model == null)
      return;
    if (model.StateId == IslandState.GROWING)
    {
      GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init(null, null, model.TypeId, true, true);
    }
    else if (model.StateId == IslandState.READY)
      MarketController.I.BuyItem(model.TypeId);
  }

  IslandObjectModel GetIslandModel()
  {
    IGameObjectsPool pool = Use<IDataCenter>().ModelsPool;

    // Definitions are tried in order, and the first qualifying island wins.
    foreach (IslandDefinition islandDef in Locator.Def.Islands)
    {
      if (pool.HasItemOfType(islandDef.TypeId))
      {
        System.Collections.Generic.List<int> idList = pool.GetItemsIdByType(islandDef.TypeId);
        if (idList.Count > 0)
        {
          // Only the first id of each type is examined; if that island is in another state, the
          // next definition is tried even when other items of the same type exist.
          var model = (IslandObjectModel)pool.GetObjectModel(idList.First());
          if (model != null)
          {
            if (model.StateId == IslandState.GROWING || model.StateId == IslandState.READY)
            {
              return model;
            }
          }
        }
      }
    }

    return null;
  }
}
